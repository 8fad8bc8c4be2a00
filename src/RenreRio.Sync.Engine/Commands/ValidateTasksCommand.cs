/*
 * Checks that each task of the current project lies within its parent task's dates. Each offending
 * task adds an error message and sets the state to Cancelled. The loop keeps going, so all
 * violations are reported in one run. The command is available only when the project and its task
 * collection exist.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Model.Extensions;
using System;

namespace RenreRio.Sync.Engine.Commands
{
    public class ValidateTasksCommand : BaseSyncOperation
    {
        private readonly IProjectAdapter _projectAdapter;

        public override bool IsAvailable => _projectAdapter.CurrentProject?.Tasks != null;

        public ValidateTasksCommand(IProjectAdapter projectAdapter)
        {
            _projectAdapter = projectAdapter;
            Name = nameof(ValidateTasksCommand);
            DisplayName = "Validate project tasks";
        }

        protected override void Start()
        {
            foreach (var task in _projectAdapter.CurrentProject.Tasks.Items)
            {
                ValidateParentDates(task);
            }
        }

        private void ValidateParentDates(ProjectTask task)
        {
            if (!task.HasParent) return;
            // Tasks without a parent, and tasks whose parent is not a ProjectTask, are skipped.
            if (!(task.Parent is ProjectTask parent)) return;

            // Both bounds are inclusive, so a child that starts on the parent's start or ends on
            // its end passes. A child ending one day after the parent's end fails. Only the direct
            // parent is compared, but every task is visited, so each level is checked against its
            // own parent.
            if(task.StartDate < parent.StartDate || task.EndDate > parent.EndDate)
            {
                var header = $"Задача выходит за сроки родительской задачи";
                var body = $"Задача: {task.Id} - {task.Name}" +
                    $"  Суммарная задача: {parent.Id} - {parent.Name}" + Environment.NewLine
                    + "Пожалуйста, скорректируйте даты и попробуйте снова";
                Messages.Add(new SyncMessage(header, body, SyncMessageLevel.Error));

                State = Plugin.Sdk.Abstract.Commands.SyncOperationState.Cancelled;
            }
        }
    }
}
