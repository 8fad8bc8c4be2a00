/*
 * Links a client project to the workplace. It lets a user pick a project through ObjectSelector
 * and then loads it with LpProjectBuilder. It creates projects and tasks from type templates
 * through the object creator. It also fetches Gantt-chart tasks whose values are simplified
 * against their type's template attributes. LoadProject sets CurrentProject and
 * DetachFromRenreRioProject clears it. CreateTask and CreateProject read link settings, so the
 * client project and its task or project type must already be set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Builders;
using RenreRio.Plugin.Sdk.Abstract.CyraliaObject;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.ObjectType;
using IObjectType = RenreRio.Plugin.Sdk.Abstract.ObjectType.IObjectType;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Model.Extensions;
using Newtonsoft.Json.Linq;

namespace RenreRio.Sync.Adapters
{
  public class LpProjectAdapter : IRenreRioProjectAdapter
  {
    private IRenreRioWorkplaceAdapter _workplaceAdapter;
    private readonly IRenreRioFolderAdapter _renreRioFolderAdapter;
    private IClientProjectAdapter _clientProjectAdapter;
    private readonly IApplication _application;
    /// <summary>
    /// Supplies the JSON field names (Id, Values, Type) used to read Gantt items.
    /// </summary>
    private readonly LpMetadata _metadata;
    /// <summary>
    /// Rewrites each task's values object in place against its type's template attributes.
    /// </summary>
    private readonly JsonSimplifier _jsonSimplifier;
    private readonly ICyraliaObjectCreator _creator;
    private readonly ICyraliaObjectTemplateBuilder _templateBuilder;
    private readonly ILpObjectBuilder _lpObjectBuilder;

    public string Name { get; }

    public Project CurrentProject { get; private set; }

    public LpProjectAdapter(IRenreRioWorkplaceAdapter workplaceAdapter,
      IRenreRioFolderAdapter renreRioFolderAdapter,
      IClientProjectAdapter clientProjectAdapter,
      IApplication application,
      ICyraliaObjectCreator cyraliaObjectCreator,
      ICyraliaObjectTemplateBuilder cyraliaObjectTemplateBuilder,
      ILpObjectBuilder lpObjectBuilder)
    {
      _jsonSimplifier = new JsonSimplifier();
      _workplaceAdapter = workplaceAdapter;
      _renreRioFolderAdapter = renreRioFolderAdapter;
      _clientProjectAdapter = clientProjectAdapter;
      _creator = cyraliaObjectCreator;
      _templateBuilder = cyraliaObjectTemplateBuilder;
      _lpObjectBuilder = lpObjectBuilder;
      _metadata = new LpMetadata();
      _application = application;
      Name = application.Brand.Name + " project adapter";
    }

    /// <summary>
    /// Requests page 1 of the project's Gantt chart without checkpoints or closed tasks and
    /// flattens the nested items. It returns each selected task's simplified values keyed by task
    /// id. If the response is not a JSON object it returns null. Any exception, including a
    /// duplicate task id or a missing template, is replaced by a plain Exception whose Russian user
    /// message embeds only the original message text.
    /// </summary>
    public Dictionary<long, JObject> GetTasksToEdit(long projectId, List<long> taskIds)
    {
      try
      {
        JObject returnedValue = this._workplaceAdapter.ExecuteMethod("Project", "GetGanttChart", new JObject()
        {
          {
            "id",
            projectId
          },
          {
            "page",
            1
          },
          {
            "includeCheckpoints",
            false
          },
          {
            "includeClosed",
            false
          }
        }, 0L, "POST") as JObject;
        if (returnedValue == null)
          return null;
        JArray result = new JArray();
        // Nested tasks sit under "childs", so the tree is flattened first to let one loop handle
        // every level.
        this.FlatTaskHierarchy(result, returnedValue["items"] as JArray);
        Dictionary<long, JArray> dictionary = new Dictionary<long, JArray>();
        Dictionary<long, JObject> taskInfos = new Dictionary<long, JObject>();
        foreach (JObject jtoken in result)
        {
          long taskId = jtoken[this._metadata.Fields.Id].Value<long>();
          // An empty taskIds list selects every task, and a non-empty one selects only the listed
          // ids.
          if (!taskIds.Any() || taskIds.Any(x => x == taskId))
          {
            JObject values = jtoken[this._metadata.Fields.Values] as JObject;
            long typeId = values[this._metadata.Fields.Type][this._metadata.Fields.Id].Value<long>();
            JArray attributes;
            // Templates are cached by type id for this call only. For example, ten tasks of two
            // types cost two GetDefaultTemplate requests.
            if (dictionary.ContainsKey(typeId))
            {
              attributes = dictionary[typeId];
            }
            else
            {
              JObject taskTemplate = this.GetTaskTemplate(typeId, Enumerable.Empty<long>());
              attributes = taskTemplate["attributes"] as JArray;
              dictionary.Add(typeId, attributes);
            }
            // The values object is changed in place, and that same object is what gets stored in
            // the result.
            this._jsonSimplifier.SimplifyJson(values, attributes);
            taskInfos.Add(taskId, values);
          }
        }
        return taskInfos;
      }
      catch (Exception ex)
      {
        string text = "При выполнении запроса на получение задач произошла непредвиденная ошибка:\n " + ex.Message + " \n";
        string str = text + "Проверьте наличие проекта в " + this._application.Brand.Name + ". Если проект присутствует, то попробуйте выполнить экспорт позже.Если ошибка повторится снова, то обратитесь в службу поддержки " + this._application.Brand.Name;
        throw new Exception(str);
      }
    }

    /// <summary>
    /// Depth-first pre-order: each item is appended before its "childs". For example, A(B(C)), D
    /// yields A, B, C, D. A null level ends that branch.
    /// </summary>
    private void FlatTaskHierarchy(JArray result, JArray level)
    {
      if (level == null)
        return;
      foreach (JToken jtoken in level)
      {
        result.Add(jtoken);
        this.FlatTaskHierarchy(result, jtoken["childs"] as JArray);
      }
    }

    /// <summary>
    /// Picks the first system category that is abstract and named "project", ignoring case and
    /// surrounding whitespace. First throws if no category matches.
    /// </summary>
    private int GetProjectCategoryId()
    {
      List<IObjectType> systemCategories = this._workplaceAdapter.GetSystemCategories();
      return (int) systemCategories.First(x => x.IsAbstract && x.Name.ToLower().Trim() == "project").Id;
    }

    /// <summary>
    /// Builds the template from the client project's task type and creates the object. It stores
    /// the new id on the task and records a relation from that id to the task's MS Project unique
    /// id and unique id.
    /// </summary>
    public void CreateTask(ProjectTask task)
    {
      ICyraliaObjectTemplate template = this._templateBuilder.Build(this._clientProjectAdapter.CurrentProject.LinkSettings.TaskType.Id);
      long cyraliaObjectId = this._creator.Create(template, task, false, false);
      task.SetCyraliaId(cyraliaObjectId);
      this._clientProjectAdapter.CurrentProject.LinkSettings.TaskRelations.SetTaskRelation(cyraliaObjectId, task.MsProjectUniqueId, task.UniqueId);
    }

    /// <summary>
    /// Asks for the default template of a type with category 0 and the given parent object ids.
    /// </summary>
    private JObject GetTaskTemplate(long typeId, IEnumerable<long> parentIds)
    {
      return this._workplaceAdapter.ExecuteMethod("ObjectsBase/Template", "GetDefaultTemplate", new JObject()
      {
        {
          "typeId",
          typeId
        },
        {
          "categoryId",
          0
        },
        {
          "parentObjectIds",
          new JArray(parentIds)
        }
      }, 0L, "POST") as JObject;
    }

    [Obsolete("Use LpObjectsEditor")]
    public void UpdateTasks(List<ProjectTask> projectTasks, List<string> attributes)
    {
    }

    public List<ProjectTask> GetProjectTasks()
    {
      throw new NotImplementedException();
    }

    public void LoadLpProjectBySelect()
    {
      this.LoadProject(this.GetProjectIdBySelect());
    }

    /// <summary>
    /// Cancelling the dialog throws OperationCanceledException, which also propagates out of
    /// LoadLpProjectBySelect.
    /// </summary>
    public long GetProjectIdBySelect()
    {
      int projectCategoryId = this.GetProjectCategoryId();
      ObjectSelector objectSelector = new ObjectSelector(this._workplaceAdapter, this._renreRioFolderAdapter, this._application, projectCategoryId, "Project");
      return objectSelector.Select();
    }

    public void DetachFromRenreRioProject()
    {
      this.CurrentProject = null;
    }

    /// <summary>
    /// A new builder is made for each call, and the built project replaces CurrentProject before
    /// being returned.
    /// </summary>
    public Project LoadProject(long lpProjectId)
    {
      LpProjectBuilder projectBuilder = new LpProjectBuilder(this._workplaceAdapter, this._clientProjectAdapter, this._application, this._lpObjectBuilder, lpProjectId);
      return this.CurrentProject = projectBuilder.Build();
    }

    public void DetachFromProject(ProjectTask projectTask)
    {
      throw new NotImplementedException();
    }

    public void DetachFromParent(ProjectTask projectTask)
    {
      throw new NotImplementedException();
    }

    public DateTime GetProjectStart()
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Workplace info is stored and the link settings saved only after creation succeeds. On
    /// failure the exception text includes the project name, id and inner exception messages.
    /// </summary>
    public long CreateProject(Project clientProject)
    {
      if (clientProject == null)
        throw new ArgumentNullException();
      ICyraliaObjectTemplate template = this._templateBuilder.Build(clientProject.LinkSettings.ProjectType.Id);
      long renreRioProjectId;
      try
      {
        renreRioProjectId = this._creator.Create(template, clientProject, false, false);
        clientProject.SetCyraliaId(renreRioProjectId);
      }
      catch (Exception ex)
      {
        // -1 records in the link settings that no workplace project exists for this client
        // project.
        clientProject.LinkSettings.SetProjectId(-1L);
        string str = "Не удалось создать проект в " + this._application.Brand.Name + string.Format("{0}Имя проекта: {1} Id проекта: {2}", Environment.NewLine, clientProject.Name, clientProject.Id) + Environment.NewLine + "Ошибка: " + ex.GetInnerExceptions();
        throw new Exception(str);
      }
      clientProject.LinkSettings.SetWorkplaceInfo(this._workplaceAdapter);
      clientProject.LinkSettings.Save();
      return renreRioProjectId;
    }
  }
}
