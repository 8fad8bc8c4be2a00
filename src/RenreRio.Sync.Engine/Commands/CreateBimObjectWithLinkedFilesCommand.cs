/*
 * Exports the open client BIM model and its linked models to the workplace as one zip archive,
 * then creates a workplace object and a version for each eligible model. Start loads the client
 * model tree and its workplace counterpart, drops linked models whose files are missing if the
 * user agrees, copies the model files into a temp folder and zips them. That single archive is
 * renamed to each model's export name, uploaded and renamed back, so models are handled one at a
 * time. Linked models are then attached to the root, and the temp folder is deleted at the end
 * even if a step failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.IO.Compression;
using System.Text;
using System.Threading;
using RenreRio.Plugin.Sdk.Abstract.Bim;
using RenreRio.Plugin.Sdk.Abstract.Builders;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Adapters;
using Message = RenreRio.Sync.Model.SyncMessage;


namespace RenreRio.Sync.Engine.Commands
{
    public partial class CreateBimObjectWithLinkedFilesCommand : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRioBimAdapter _renreRioBimAdapter;
        private readonly ICyraliaObjectTemplateBuilder _templateBuilder;
        private readonly IClientBimBuilder _clientBimBuilder;
        private readonly ILpBimBuilder _lpBimBuilder;
        private readonly IClientBimAdapter _clientBimAdapter;
        private readonly IRenreRioBimAdapter _lpBimAdapter;
        private readonly Sync.Adapters.ILpObjectsEditor _lpObjectsEditor;
        /// <summary>
        /// The root and linked client models and the temp paths below are set by Start and read by
        /// the helpers, so no private method may run before Start has filled them.
        /// </summary>
        private IBim _rootBim;
        private List<IBim> _linkedBimModels;
        private string _cyraliaTempDirectory;
        private string _modelsToExportDirectory;
        private string _exportFilenameWithoutExtention;
        private string _exportFilePath;

        public CreateBimObjectWithLinkedFilesCommand(IRenreRioWorkplaceAdapter workplaceAdapter,
            IClientProjectAdapter clientProjectAdapter,
            IRenreRioBimAdapter renreRioBimAdapter,
            ICyraliaObjectTemplateBuilder templateBuilder,
            IClientBimBuilder clientBimBuilder,
            ILpBimBuilder lpBimBuilder,
            IClientBimAdapter clientBimAdapter, IRenreRioBimAdapter lpBimAdapter,
            Sync.Adapters.ILpObjectsEditor lpObjectsEditor)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _renreRioBimAdapter = renreRioBimAdapter;
            _templateBuilder = templateBuilder;
            _clientBimBuilder = clientBimBuilder;
            _lpBimBuilder = lpBimBuilder;
            _clientBimAdapter = clientBimAdapter;
            _lpBimAdapter = lpBimAdapter;
            _lpObjectsEditor = lpObjectsEditor;
            DisplayName = "Create Bim object with linked models";
        }

        public override bool IsAvailable => _workplaceAdapter.IsSignedIn;

        protected override void Start()
        {
            // Path.GetTempPath ends with a separator, so the folder name can be appended directly;
            // a new GUID per run keeps runs from sharing a folder.
            _cyraliaTempDirectory = $@"{Path.GetTempPath()}Cyralia_{Guid.NewGuid()}";
            _modelsToExportDirectory = _cyraliaTempDirectory + @"\ModelsToExport";
            _exportFilenameWithoutExtention = Guid.NewGuid().ToString();
            // A GUID string has no dot, so GetFileNameWithoutExtension returns it unchanged and
            // the archive path becomes the temp folder plus the GUID plus ".zip".
            _exportFilePath = _cyraliaTempDirectory + @"\" + Path.GetFileNameWithoutExtension(_exportFilenameWithoutExtention) + @".zip";

            // The client tree, linked models and root node must be loaded before CurrentBimModel
            // is read on the next line.
            _clientBimBuilder.Build().LoadLinkedModels().LoadRootBimNode();
            _rootBim = _clientBimAdapter.CurrentBimModel;
            _linkedBimModels = _rootBim.LinkedModels;
            // Builds the workplace-side BIM from the project's linked BIM reference; the helpers
            // later read CurrentBimModel on the workplace adapters to choose between a new object
            // and a new version.
            _lpBimBuilder.Build(_clientProjectAdapter.CurrentProject.LinkSettings.BimRef.Value);

            // Runs before the try, so a cancel from the dialog happens before CreateExportFile has
            // created the temp folder.
            CheckLinkedModelPaths();
            try
            {
                CreateExportFile();

                // The root is processed first so it has its workplace object before linked models
                // are attached to it.
                CreateBimObject(_rootBim);
                CreateLinkedModels();
            }
            finally
            {
                // The recursive delete removes the copied models and the archive under whatever
                // name it has at that moment.
                Directory.Delete(_cyraliaTempDirectory, true);
            }
        }

        /// <summary>
        /// Создает объекты связанных моделей и привязывает их к рут-модели
        /// </summary>
        private void CreateLinkedModels()
        {
            foreach (var linkedModel in _linkedBimModels)
            {
                CreateBimObject(linkedModel);
                // A linked model skipped for having no sheets gets no new id here; attachment runs
                // only when its CyraliaObjectId is positive.
                if (linkedModel.CyraliaObjectId > 0) AttachLinkedModelToRootModel(_rootBim, linkedModel);
            }
        }

        /// <summary>
        /// Copies three Revit identifier values from the client object onto the workplace object in
        /// one editor call, keyed by the workplace object.
        /// </summary>
        private void SetBimIdentifiers(IBaseObject clientModel, IBaseObject lpModel)
        {
            var editInfo = new Dictionary<IBaseObject, List<IValue>>
            {
                { lpModel, new List<IValue>
                {
                    clientModel.GetValue(_knownIds.BuildingElementRevitId),
                    clientModel.GetValue(_knownIds.BuildingElementRevitUniqueId),
                    clientModel.GetValue(_knownIds.BuildingElementRevitExportId)
                }}
            };

            _lpObjectsEditor.Edit(editInfo);
        }

        private void AttachLinkedModelToRootModel(IBaseObject rootModel, IBaseObject childModel)
        {
            var lpRootModel = _lpBimAdapter.CurrentBimModel;
            // Skips the attach when the workplace root already lists a linked model with the same
            // SyncId, so repeated exports do not attach it twice.
            if (lpRootModel != null && lpRootModel.LinkedModels.Any(x => x.SyncId == childModel.SyncId)) return;
            // Blocks the calling thread for 15 seconds before each attach that goes ahead.
            Wait();
            _lpObjectsEditor.AttachObjects(rootModel, _knownIds.BimLinkedModels, new List<IBaseObject> { childModel });
        }

        /// <summary>
        /// Создает объект Дерева спецификации Бима на Рабочем месте
        /// </summary>
        /// <param name="model">Бим-модель</param>
        private void CreateBimObject(IBim model)
        {
            // Non-root models without sheets are skipped entirely, with no upload, object or
            // version; the root is always processed.
            if (!model.HasSheets && !model.IsRoot) return;

            var exportPath = GetExportPath(model.ExportFileName);
            // The one shared archive is renamed, not copied, to the model's name, e.g.
            // ExportFileName "Tower.model" gives "Tower.zip" in the temp folder, so the upload
            // carries that name.
            File.Move(_exportFilePath, exportPath);
            // file.Result, read below, supplies the uploaded file id passed to CreateBimVersion.
            var file = _workplaceAdapter.UploadFile(exportPath);
            try
            {
                // For the root, a workplace object is created only when the workplace has no
                // current BIM model; otherwise only a new version is added to the existing one.
                if (model.IsRoot)
                {
                    var bimOb = _renreRioBimAdapter.CurrentBimModel;
                    if (bimOb == null)
                    {
                        CreateBimObject(model, exportPath);
                        CreateBimVersion(model, file.Result);
                    }
                    else
                    {
                        CreateBimVersion(model, file.Result);
                    }
                }
                else
                {
                    // For a linked model, a match by SyncId among the workplace root's linked
                    // models gets only a new version; otherwise a new object is created first,
                    // then a version.
                    var lpRootModel = _lpBimAdapter.CurrentBimModel;
                    if (lpRootModel != null && lpRootModel.LinkedModels.Any(x => x.SyncId == model.SyncId))
                    {
                        CreateBimVersion(model, file.Result);
                    }
                    else
                    {
                        CreateBimObject(model, exportPath);
                        CreateBimVersion(model, file.Result);

                    }
                }

            }
            catch (Exception)
            {
                // On any failure the uploaded file is removed from the workplace before the
                // exception is rethrown.
                _workplaceAdapter.RemoveFile(file.Result);
                throw;
            }

            // Renames the archive back to the shared path so the next model's File.Move finds it;
            // this is reached only when no exception occurred.
            File.Move(exportPath, _exportFilePath);
        }

        private void Wait()
        {
            Thread.Sleep(15000);
        }

        /// <summary>
        /// Создает объект Дерева Спецификации Бим на Рабочем месте и записывает его Id
        /// </summary>
        /// <param name="model">Бим-модель</param>
        /// <param name="targetFilePath">Путь к zip-файлу экспорта</param>
        private void CreateBimObject(IBaseObject model, string targetFilePath)
        {
            //Создание объекта Дерева спецификации Бима
            var loId = _renreRioBimAdapter.CreateBimObject(Path.GetFileNameWithoutExtension(targetFilePath));

            // The workplace object is named after the archive's file stem, which is the model's
            // export name; the returned id stored on the model is what CreateBimVersion and the
            // attach step use.
            model.SetCyraliaObjectId(loId);
        }

        private void CreateBimVersion(IBaseObject model, long fileId)
        {
            // Uses the id set by CreateBimObject or already on the model, and links that object to
            // the uploaded file id.
            _renreRioBimAdapter.CreateBimVersionObject(model.CyraliaObjectId, fileId);
        }


        /// <summary>
        /// Возвращает путь к Zip-файлу для загрузки на сервер
        /// </summary>
        /// <param name="path">Путь к zip-файлу</param>
        private string GetExportPath(string path)
        {
            // Keeps only the stem of the given name and places it in the temp folder with ".zip",
            // e.g. "C:\x\Tower.model" becomes the temp folder plus "\Tower.zip".
            return _cyraliaTempDirectory + @"\" + Path.GetFileNameWithoutExtension(path) + ".zip";
        }

        /// <summary>
        /// Создает zip-файл для выгрузки на сервер
        /// </summary>
        private void CreateExportFile()
        {
            Directory.CreateDirectory(_cyraliaTempDirectory);
            Directory.CreateDirectory(_modelsToExportDirectory);

            // The copies must be in place before zipping; the archive stores them without
            // compression, at the archive root (base folder excluded), with UTF-8 entry names.
            CopyModels();

            //Создание zip-файла для отправки на сервер
            ZipFile.CreateFromDirectory(_modelsToExportDirectory, _exportFilePath, CompressionLevel.NoCompression, false, Encoding.UTF8);
        }

        private void CheckLinkedModelPaths()
        {
            // Only linked model files are checked; a missing root file shows up later as a copy
            // failure in CopyModel.
            var filesNotExisted = _linkedBimModels.Where(x => !File.Exists(x.ModelPath)).ToList();
            if (filesNotExisted.Any())
            {
                const string Header = "Some linked model files are not found";
                // The message lists the missing paths one per line.
                var modelTitlesNotExisted = string.Join(Environment.NewLine, filesNotExisted.Select(x => x.ModelPath));

                Messages.Add(new Message(Header, modelTitlesNotExisted, RenreRio.Plugin.Sdk.Abstract.SyncMessageLevel.Warning));

                // The default button is No, so pressing Enter cancels; any answer other than Yes
                // throws OperationCanceledException and stops the command.
                var result = MessageBox.Show(Header + Environment.NewLine + modelTitlesNotExisted + Environment.NewLine + Environment.NewLine + "Continue export without this files?",
                    RenreRio.Plugin.Sdk.Abstract.SyncMessageLevel.Warning.ToString(),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2);
                if (result != DialogResult.Yes) throw new OperationCanceledException();

                // Removing missing models from the list means they are not copied, uploaded or
                // attached.
                filesNotExisted.ForEach(x=>_linkedBimModels.Remove(x));
            }
        }

        /// <summary>
        /// Копирует Рут-модель и Связанные модели в папку для экспорта
        /// </summary>
        private void CopyModels()
        {
            string GetTargetPath(string path)
            {
                return _modelsToExportDirectory + @"\" + Path.GetFileName(path);
            }

            // The root is copied under its export file name and linked models under their original
            // file names; two linked files with the same name collide, and File.Copy without
            // overwrite then throws, which CopyModel wraps.
            var rootModelTargetPath = _modelsToExportDirectory + @"\" + _rootBim.ExportFileName;
            CopyModel(_rootBim.ModelPath, rootModelTargetPath);

            var linkedModelOriginPath = _linkedBimModels.Select(x => x.ModelPath);
            foreach (var linkedModelOriginPathItem in linkedModelOriginPath)
            {
                var targetPath = GetTargetPath(linkedModelOriginPathItem);
                CopyModel(linkedModelOriginPathItem, targetPath);
            }
        }

        private void CopyModel(string originPath, string targetPath)
        {
            try
            {
                File.Copy(originPath, targetPath);
                var fileInfo = new FileInfo(targetPath);
                // Resets the copy's attributes, clearing read-only, so the recursive delete in
                // Start can remove it.
                fileInfo.Attributes = FileAttributes.Normal;
            }
            catch (Exception e)
            {
                // Wraps any copy error with both paths and keeps the original as the inner
                // exception.
                throw new Exception("Failed to export file. Origin path: " + originPath + ", target path: " + targetPath, e);
            }
        }
    }
}
