/*
 * Builds a Project from a workplace project id by filling BaseProjectBuilder's hooks. The blank
 * project comes from the object builder. SetTasks loads the objects referenced by the
 * project-tasks attribute, attaches children to parents, orders the task tree and links neighbours
 * through Previous and Next. The property, relation and start hooks do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Builders;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Model.Comparers;

namespace RenreRio.Sync.Adapters
{
  public class LpProjectBuilder : BaseProjectBuilder, IProjectBuilder
  {
    private IRenreRioWorkplaceAdapter _workplaceAdapter;
    private readonly IClientProjectAdapter _clientProjectAdapter;
    private readonly ILpObjectBuilder _objectBuilder;
    private MetadataProjectTask _projectTaskMetadata;
    private long _lpProjectId;
    private readonly LpMetadata.LpMetadataAttributesKnownIds _knownIds;

    public LpProjectBuilder(IRenreRioWorkplaceAdapter workplaceAdapter,
      IClientProjectAdapter clientProjectAdapter,
      IApplication application,
      ILpObjectBuilder objectBuilder,
      long lpProjectId)
    {
      _workplaceAdapter = workplaceAdapter;
      _clientProjectAdapter = clientProjectAdapter;
      _objectBuilder = objectBuilder;
      _lpProjectId = lpProjectId;
      _projectTaskMetadata = new MetadataProjectTask();
      _knownIds = new LpMetadata().AttributesKnownIds;
    }

    protected override void CreateBlankProject()
    {
      _project = _objectBuilder.BuildObject<Project>(_lpProjectId);
    }

    protected override void SetTasks()
    {
      var tasks = _objectBuilder.BuildObjectsByAttribute<ProjectTask>(_project, _knownIds.ProjectTasks);

      // A null or empty list, or one whose first element is null, leaves the project without
      // tasks.
      if (tasks?.FirstOrDefault() == null)
        return;

      tasks.ForEach(x => x.SetProject(_project));

      // Parents must be attached before ordering, because Order keeps only root tasks and reaches
      // children through Children.
      SetParent(tasks);

      tasks = Order(tasks);

      _project.Tasks.Add(tasks);
    }

    /// <summary>
    /// Only roots are kept. Roots whose MsProjectId parses as an int go into emptyMsProjectIds, and
    /// blank or non-numeric ones go into processed. Numeric ones come first in natural string
    /// order, then by object id, followed by the rest by object id. For example, roots with "10",
    /// "2" and "" give "2", "10", then the blank one.
    /// </summary>
    private static List<ProjectTask> Order(List<ProjectTask> projectTasks)
    {
      List<ProjectTask> ordered = projectTasks
        .Where(x => !x.HasParent) // Только корневые задачи
        .OrderBy(x => int.TryParse(x.MsProjectId, out var id) ? id : x.CyraliaObjectId)
        .ToList();

      List<ProjectTask> processed = new List<ProjectTask>(ordered.Count);
      List<ProjectTask> emptyMsProjectIds = new List<ProjectTask>();

      foreach (var task in ordered)
      {
        if (string.IsNullOrWhiteSpace(task.MsProjectId) || !int.TryParse(task.MsProjectId, out var _))
          processed.Add(task);
        else
          emptyMsProjectIds.Add(task);
      }
      var appendProcessed = emptyMsProjectIds
        .OrderBy(x => x.MsProjectId, new NaturalStringComparer())
        .ThenBy(x => x.CyraliaObjectId)
        .ToList();

      appendProcessed.AddRange(processed.OrderBy(x => x.CyraliaObjectId));

      List<ProjectTask> flattened = FlattenTasks(appendProcessed);

      return flattened;
    }

    /// <summary>
    /// An iterative pre-order walk: roots and children are pushed in reverse so that they pop in
    /// their list order. For example, A(B, C), D gives A, B, C, D. The first task's Previous is
    /// null, and the last task's Next is not set here.
    /// </summary>
    public static List<ProjectTask> FlattenTasks(List<ProjectTask> rootTasks)
    {
      var result = new List<ProjectTask>();
      var stack = new Stack<ProjectTask>();

      for (int i = rootTasks.Count - 1; i >= 0; i--)
        stack.Push(rootTasks[i]);

      while (stack.Count > 0)
      {
        var current = stack.Pop();
        result.Add(current);

        for (int i = current.Children.Count - 1; i >= 0; i--)
          stack.Push(current.Children[i]);
      }

      ProjectTask prev = null;
      foreach (var task in result)
      {
        if (prev != null)
          prev.Next = task;
        task.Previous = prev;
        prev = task;
      }

      return result;
    }

    /// <summary>
    /// ToDictionary throws on a duplicate CyraliaObjectId. Tasks without a parent value are
    /// skipped. Groups whose parent id is not among these tasks are left unattached.
    /// </summary>
    private void SetParent(List<ProjectTask> projectTasks)
    {
      var tasksById = projectTasks.ToDictionary(x => x.CyraliaObjectId, y => y);

      var parentGroupedTasks = new Dictionary<long, List<ProjectTask>>();
      foreach (var projectTask in projectTasks)
      {
        var parentTaskId = projectTask.GetValue(_knownIds.ParentTask)?.ValueAsLong();
        if (parentTaskId == null)
          continue;
        if (!parentGroupedTasks.TryGetValue(parentTaskId.Value, out var groupedTasks))
          parentGroupedTasks[parentTaskId.Value] = new List<ProjectTask>() { projectTask };
        else
          groupedTasks.Add(projectTask);
      }

      foreach (var keyValuePair in parentGroupedTasks)
      {
        if (!tasksById.TryGetValue(keyValuePair.Key, out var parent))
          continue;

        parent?.AddChildren(keyValuePair.Value);
      }
    }

    protected override void SetProjectProperties()
    {

    }

    protected override void SetTaskRelations()
    {

    }

    protected override void SetProjectStart()
    {

    }
  }
}
