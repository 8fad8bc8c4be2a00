/*
 * Stores project link settings for Excel in the active workbook's custom document properties.
 * LoadProject builds a Project once and seeds its LinkSettings with MetaDataSettings defaults. It
 * then reads any matching workbook properties and saves the settings. SaveSettingsDict writes
 * string properties back to the workbook. All workbook reads and writes go through Invoke, so they
 * run on the dispatcher of the thread that constructed the adapter.
 */
using System;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;

using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using System.Windows.Threading;

namespace RenreRio.Plugin.Excel.Adapters
{
    public class ClientProjectAdapter : IClientProjectAdapter
    {
        public ClientProjectAdapter()
        {
            _metaDataSettings = new MetaDataSettings();
            // Captured once here; Invoke later marshals every workbook read and write onto this
            // dispatcher.
            _dispatcher = Dispatcher.CurrentDispatcher;

            HasTasksToSynchronize = false;
        }
        
        private readonly MetaDataSettings _metaDataSettings;
        private readonly Dispatcher _dispatcher;

        public LinkState WorkplaceLinkState { get; set; }

        /// <summary>
        /// Re-read on each access, so it follows whichever workbook the add-in reports at call
        /// time; LoadProjectLinkSettings checks it for null.
        /// </summary>
        private Workbook _activeWorkbook => Globals.ThisAddIn.ActiveWorkbook;
        public ClientProjectState ClientProjectState { get; set; }
        public Project CurrentProject { get; private set; }
        public string Name { get;}

        public bool HasTasksToSynchronize { get; set; }


        public void CreateTask(ProjectTask projectTask)
        {
            throw new NotImplementedException();
        }


        public DateTime GetProjectStart()
        {
            throw new NotImplementedException();
        }

        public List<ProjectTask> GetProjectTasks()
        {
            throw new NotImplementedException();
        }

        public IDictionary<string, IValue> GetSettingsDict()
        {
            // Returns the defaults, not values read from the workbook; LoadProject uses them as
            // starting settings.
            return _metaDataSettings.GetDefaultValues();
        }

        public List<ObjectRelation> GetTaskRelations()
        {
            throw new NotImplementedException();
        }

        public Project LoadProject()
        {
            // Cached after the first call, so later calls return the same instance without
            // rereading workbook properties.
            if (CurrentProject != null)
            {
                return CurrentProject;
            }

            CurrentProject = new Project();
            // Defaults are applied first so that LoadProjectLinkSettings only overrides the keys
            // it finds in the workbook.
            CurrentProject.LinkSettings = new ProjectLinkSettings(this.GetSettingsDict(), this, null);
            Invoke(() =>
            {
                LoadProjectLinkSettings();
            });
            return CurrentProject;
        }


        public void SaveSettingsDict(IDictionary<string, string> settingsDict)
        {
            Invoke(() =>
            {
                foreach (var key in settingsDict.Keys)
                {
                    AddDocumentProperty(key, settingsDict[key]);
                }
            });
        }

        public void SaveTaskRelations(Dictionary<long, ObjectRelation> taskRelationsByLpTaskId)
        {
        }

        public void UpdateTasks (List<ProjectTask> projectTasks, List<string> attributes)
        {

        }

        /// <summary>
        /// Runs the action on the dispatcher the adapter was created on and waits for it
        /// </summary>
        private void Invoke(Action action)
        {
            // Already on the dispatcher thread: run inline, because waiting on a queued call here
            // would block the thread that has to run it.
            if (_dispatcher.CheckAccess())
            {
                action();
                return;
            }

            Exception error = null;
            using (var done = new System.Threading.ManualResetEventSlim())
            {
                // Queued asynchronously, then the wait below makes the call synchronous for the
                // caller.
                _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        // Captured so the failure can be rethrown on the calling thread after the
                        // wait.
                        error = e;
                    }
                    finally
                    {
                        // In finally so the waiting caller is released even when the action
                        // throws.
                        done.Set();
                    }
                }));
                done.Wait();
            }

            if (error != null) throw error;
        }

        private void AddDocumentProperty(string nameProperty, string value)
        {

            var properties = (Office.DocumentProperties)_activeWorkbook.CustomDocumentProperties;
            Office.DocumentProperty wbProperty = GetDocumentProperty(nameProperty);
            // An existing property of that name is deleted first, so the Add always creates a
            // fresh one; saving key X twice leaves one property holding the second value.
            if (wbProperty != null)
                wbProperty.Delete();
            // The false argument stores a literal string value rather than linking the property to
            // workbook content.
            properties.Add(nameProperty, false, Office.MsoDocProperties.msoPropertyTypeString, value);
        }

        private void LoadProjectLinkSettings()
        {

            // Only names known to MetaDataSettings are looked up; other custom properties in the
            // workbook are ignored.
            var propertyNames = _metaDataSettings.GetDefaultValues().Select(p => p.Key).ToList();

            // With no active workbook, LinkSettings keeps the defaults and Save is not called.
            if (_activeWorkbook == null)
                return;

            foreach (var property in propertyNames)
            {
                var wbProperty = GetDocumentProperty(property);
                // Stops at the first missing property, so later names are not read and Save is not
                // called; if the second of three names is absent, only the first value is applied.
                if (wbProperty == null)
                    return;
                var value = wbProperty.Value;
                // Convert.ToString turns whatever type the property holds into the string form
                // LinkSettings takes.
                CurrentProject.LinkSettings.SetValue(property, Convert.ToString(value));

            }

            CurrentProject.LinkSettings.Save();
        }

        private Office.DocumentProperty GetDocumentProperty(string propertyName)
        {
            var customProperties = (Office.DocumentProperties)_activeWorkbook.CustomDocumentProperties;
            // Linear scan with an exact, case-sensitive name match; returns null when nothing
            // matches.
            foreach (Office.DocumentProperty docProp in customProperties)
            {
                if (docProp.Name == propertyName)
                    return docProp;
            }

            return null;
        }
    }
}
