/*
 * Shows a modal form for picking a workplace object of a given category, optionally narrowed by a
 * type id where 0 means none, and returns the chosen id.
 */
using System;
using System.Windows.Forms;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Adapters
{
  public class ObjectSelector
  {
    private readonly long _categoryId;
    private readonly long _typeId;
    private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
    private readonly IRenreRioFolderAdapter _renreRioFolderAdapter;
    private readonly IApplication _application;
    private readonly string _categoryName;

    public bool IgnoreSystemFolders { get; set; }

    public ObjectSelector(IRenreRioWorkplaceAdapter workplaceAdapter,
      IRenreRioFolderAdapter renreRioFolderAdapter,
      IApplication application,
      long categoryId, string categoryName, long typeId = 0)
    {
      _categoryId = categoryId;
      _categoryName = categoryName;
      _workplaceAdapter = workplaceAdapter;
      _renreRioFolderAdapter = renreRioFolderAdapter;
      _application = application;
      _typeId = typeId;
    }

    /// <summary>
    /// OK returns the form's selected object id and Cancel throws OperationCanceledException. Any
    /// other dialog result returns 0. The form is disposed when the method exits.
    /// </summary>
    public long Select()
    {
      using var prj = new SelectCyraliaObjectForm(_workplaceAdapter, _renreRioFolderAdapter, _application, _categoryId, _categoryName, _typeId);
      prj.IgnoreSystemFolders = this.IgnoreSystemFolders;
      var projectId = 0;
      // Forces the form visible as soon as it loads.
      prj.Load += (sender, e) => ((Form)sender).Visible = true;
      var dialogResult = prj.ShowDialog();
      switch (dialogResult)
      {
        case DialogResult.OK:
          projectId = prj.SelectedCyraliaObjectId;
          break;
        case DialogResult.Cancel:
          throw new OperationCanceledException();
      }

      return projectId;
    }
  }
}
