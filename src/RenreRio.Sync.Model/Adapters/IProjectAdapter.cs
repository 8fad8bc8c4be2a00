/*
 * Defines the shared project operations: current project and name, creating one task, updating a
 * task list with an attribute-name list, listing tasks and reading the project start.
 */
#region

using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

#endregion

namespace RenreRio.Sync.Model.Adapters
{
    public interface IProjectAdapter
    {
        Project CurrentProject { get; }

        string Name { get; }

        void CreateTask(ProjectTask projectTask);
        void UpdateTasks(List<ProjectTask> projectTasks, List<string> attributes);

        List<ProjectTask> GetProjectTasks();

        DateTime GetProjectStart();
    }
}
