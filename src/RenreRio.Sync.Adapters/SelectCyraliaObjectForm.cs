/*
 * Modal picker for a single RenreRio object. When the form loads, it fetches the folder tree of
 * the given category. Selecting a folder downloads every page of that folder's objects and lists
 * those whose type is the given type or one of its descendants. The chosen object's id is read
 * from SelectedCyraliaObjectId after the dialog closes with OK, which needs a selected object with
 * a positive id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Sync.Adapters.DtoNew;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Adapters
{
    /// <summary>
    /// Dialog that lists the folders of a category and the objects of the chosen folder
    /// </summary>
    public class SelectCyraliaObjectForm : Form
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IRenreRioFolderAdapter _renreRioFolderAdapter;
        private readonly long _categoryId;
        private readonly long _typeId;
        private readonly TreeView _foldersTree = new TreeView { Dock = DockStyle.Left, Width = 250, HideSelection = false };
        private readonly ListBox _objectsList = new ListBox { Dock = DockStyle.Fill };
        private readonly Button _okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false };
        private readonly Button _cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public bool IgnoreSystemFolders { get; set; }

        /// <summary>
        /// This is 0 when nothing is selected, so 0 means no choice.
        /// </summary>
        public int SelectedCyraliaObjectId => (_objectsList.SelectedItem as RenreRioObjectItem)?.Id ?? 0;

        public SelectCyraliaObjectForm(IRenreRioWorkplaceAdapter workplaceAdapter, IRenreRioFolderAdapter renreRioFolderAdapter,
            IApplication application, long categoryId, string categoryName, long typeId)
        {
            _workplaceAdapter = workplaceAdapter;
            _renreRioFolderAdapter = renreRioFolderAdapter;
            _categoryId = categoryId;
            _typeId = typeId;

            // With no application or brand, the title is just the category name, because the
            // leading space is trimmed away.
            Text = (application?.Brand?.Name + " " + categoryName).Trim();
            Width = 700;
            Height = 450;
            StartPosition = FormStartPosition.CenterScreen;
            AcceptButton = _okButton;
            CancelButton = _cancelButton;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            // With right-to-left flow, Cancel is placed rightmost and OK to its left.
            buttons.Controls.AddRange(new Control[] { _cancelButton, _okButton });
            // The Fill list is added first, so the tree and the button bar claim the left and
            // bottom edges and the list takes the space left over.
            Controls.Add(_objectsList);
            Controls.Add(_foldersTree);
            Controls.Add(buttons);

            _foldersTree.AfterSelect += (sender, e) => LoadObjects((FolderItem)e.Node.Tag);
            // OK is enabled only while an object with a positive id is selected. Double-clicking
            // applies the same check before closing.
            _objectsList.SelectedIndexChanged += (sender, e) => _okButton.Enabled = SelectedCyraliaObjectId > 0;
            _objectsList.DoubleClick += (sender, e) =>
            {
                if (SelectedCyraliaObjectId > 0) DialogResult = DialogResult.OK;
            };
            // Folders load on Load, not in the constructor, so IgnoreSystemFolders can still be
            // set after construction and before the form is shown.
            Load += (sender, e) => LoadFolders();
        }

        private void LoadFolders()
        {
            var folders = _renreRioFolderAdapter.GetObjectPaths(_categoryId).ToObject<FoldersDto>();
            _foldersTree.Nodes.AddRange(CreateNodes(folders.data).ToArray());
            _foldersTree.ExpandAll();
        }

        private IEnumerable<TreeNode> CreateNodes(IEnumerable<FolderDto> folders)
        {
            foreach (var folder in folders ?? Enumerable.Empty<FolderDto>())
            {
                var item = new FolderItem(folder);
                // Skipping a system folder also drops all of its subfolders, since they are never
                // visited.
                if (IgnoreSystemFolders && item.IsSystem) continue;

                var node = new TreeNode(item.Name) { Tag = item };
                // Subfolders become child nodes recursively. ToArray runs the lazy iterator so the
                // nodes are built now.
                if (item.HasSubFolders) node.Nodes.AddRange(CreateNodes(folder.children).ToArray());
                yield return node;
            }
        }

        private void LoadObjects(FolderItem folder)
        {
            var typeIds = GetTypeIds();
            var objects = new List<RenreRioObjectItem>();
            // Fetches pages starting at 1 and stops on an empty page or once the count reaches the
            // reported total. For example, a total of 120 in pages of 50 stops after page 3.
            for (var page = 1; ; page++)
            {
                var objectsInPath = _workplaceAdapter.GetObjectIdsByPathId(folder.Id, page).ToObject<ObjectsInPathDto>();
                objects.AddRange(objectsInPath.data.Select(x => new RenreRioObjectItem(x)));
                if (!objectsInPath.data.Any() || objects.Count >= objectsInPath.total) break;
            }

            _objectsList.Items.Clear();
            // The type filter is applied after all pages are collected. A null set keeps every
            // object.
            _objectsList.Items.AddRange(objects.Where(x => typeIds == null || typeIds.Contains(x.TypeId)).Cast<object>().ToArray());
            // Disabled because the list was just replaced and no object is selected.
            _okButton.Enabled = false;
        }

        private HashSet<long> GetTypeIds()
        {
            // Type id 0 returns null, which the caller treats as no type filter.
            if (_typeId == 0) return null;

            var typeIds = new HashSet<long>();
            // Breadth-first walk over the chosen type and its descendants. The set holds every id
            // in that subtree once.
            var types = new Queue<ObjectTypeTreeItem>(new[] { new ObjectTypeTreeItem(_workplaceAdapter.GetObjectTypes(_typeId)) });
            while (types.Any())
            {
                var type = types.Dequeue();
                typeIds.Add(type.Id);
                type.Childs?.ForEach(x => types.Enqueue(new ObjectTypeTreeItem(x)));
            }

            return typeIds;
        }
    }
}
