/*
 * Links a sync project to the active Excel workbook and keeps its link settings as string custom
 * document properties. LoadProject builds the Project once, seeds its settings from
 * MetaDataSettings defaults, then overlays stored property values on the dispatcher thread and
 * saves them. SaveSettingsDict writes each key back through the same dispatcher, so both
 * directions touch the workbook on one thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using RenreRio.Plugin.Excel;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;

namespace SyreRix.Plugin.Excel.Adapters
{
    public class ClientProjectAdapter : IClientProjectAdapter
    {
        private readonly MetaDataSettings _metaDataSettings;
        /// <summary>
        /// Captured from the constructing thread (Dispatcher.CurrentDispatcher creates one if that
        /// thread has none), so the adapter should be built on Excel's UI thread for the Invoke
        /// calls to reach the workbook there.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        
        /// <summary>
        /// Read anew on every use, so it follows whichever workbook is active at call time and is
        /// null when none is open.
        /// </summary>
        private Workbook _activeWorkbook => Globals.ThisAddIn.ActiveWorkbook;
        
        public ClientProjectAdapter()
        {
            _metaDataSettings = new MetaDataSettings();
            _dispatcher = Dispatcher.CurrentDispatcher;
            
            HasTasksToSynchronize = false;
        }
        
        public LinkState WorkplaceLinkState { get; set; }
        public ClientProjectState ClientProjectState { get; set; }
        public Project CurrentProject { get; private set; }
        public string Name { get; }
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
            return _metaDataSettings.GetDefaultValues();
        }

        public List<ObjectRelation> GetTaskRelations()
        {
            throw new NotImplementedException();
        }

        public Project LoadProject()
        {
            // The cached project is returned as is; a second call does not re-read the workbook
            // properties.
            if (CurrentProject != null)
                return CurrentProject;

            CurrentProject = new Project();
            // Defaults are applied first, so any key the workbook lacks keeps its default value.
            CurrentProject.LinkSettings = new ProjectLinkSettings(GetSettingsDict(), this);

            // Invoke blocks until the settings are read, so the returned project already carries
            // them.
            _dispatcher.Invoke(() => { LoadProjectLinkSettings(); });
            return CurrentProject;
        }

        public void SaveSettingsDict(IDictionary<string, string> settingsDict)
        {
            _dispatcher.Invoke(() =>
            {
                foreach (var settingKey in settingsDict.Keys)
                {
                    AddDocumentProperty(settingKey, settingsDict[settingKey]);
                }
            });
        }

        public void SaveTaskRelations(Dictionary<long, ObjectRelation> taskRelationsByLpTaskId)
        {
        }

        public void UpdateTasks(List<ProjectTask> projectTasks, List<string> attributes)
        {
        }

        private void AddDocumentProperty(string nameProperty, string value)
        {
            var documentProperties = (DocumentProperties)_activeWorkbook.CustomDocumentProperties;
            
            var documentProperty = GetDocumentProperty(nameProperty);
            // Removing a same-named property first leaves one entry per key, so the new value
            // replaces the old instead of sitting beside it.
            documentProperty?.Delete();
        
            documentProperties.Add(nameProperty, false, MsoDocProperties.msoPropertyTypeString, value);
        }

        private void LoadProjectLinkSettings()
        {
            // Only keys known to the defaults are looked up; other workbook properties are
            // ignored.
            var settingsKeys = _metaDataSettings.GetDefaultValues().Select(p => p.Key).ToList();

            // With no workbook open this returns before Save, leaving the defaults unsaved.
            if (_activeWorkbook == null)
                return;
        
            foreach (var settingKey in settingsKeys)
            {
                var documentProperty = GetDocumentProperty(settingKey);
                if (documentProperty == null)
                    return;
            
                var value = documentProperty.Value;
                // The property value is converted with Convert.ToString so every setting is passed
                // on as a string.
                CurrentProject.LinkSettings.SetValue(settingKey, Convert.ToString(value));
            }
            // ReSharper disable once PossibleNullReferenceException
            CurrentProject.LinkSettings.Save();
        }
    
        private DocumentProperty GetDocumentProperty(string propertyName)
        {
            // Linear scan with exact, case-sensitive name comparison; yields null when no property
            // matches.
            var documentProperties = (DocumentProperties)_activeWorkbook.CustomDocumentProperties;
            foreach (DocumentProperty property in documentProperties)
            {
                if (property.Name == propertyName)
                    return property;
            }

            return null;
        }
    }
}
