/*
 * Copies an object type's id, names and abstract flag into a tree node and keeps its dependent
 * types as children.
 */
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.ObjectType;
using RenreRio.Sync.Model;

namespace RenreRio.Sync.Adapters
{
  public class ObjectTypeTreeItem
  {
    private readonly LpMetadata _metadata;

    public long Id { get; private set; }

    public string Text { get; private set; }

    public string FullName { get; private set; }

    public bool IsAbstract { get; private set; }

    public bool HasSubTypes { get; private set; }

    public List<IObjectType> Childs { get; private set; }

    public ObjectTypeTreeItem(IObjectType item)
    {
      _metadata = new LpMetadata();
      Id = item.Id;
      Text = item.Name;
      FullName = item.FullName;
      IsAbstract = item.IsAbstract;

      // Childs is left null when there are no dependent types, and HasSubTypes distinguishes the
      // two cases.
      HasSubTypes = item.DependedTypes.Any();

      if (HasSubTypes)
        Childs = item.DependedTypes;
    }
  }
}
