/*
 * Holds an object type's id, names, parent and depended types. The full-name constructor derives
 * CategoryName and Name from a slash-separated path. The other two constructors take the name
 * directly and leave category, full name and parent unset.
 */
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.ObjectType;

namespace RenreRio.Sync.Model;

public class ObjectType : IObjectType
{
    private readonly List<IObjectType> _dependedTypes;
    public long CategoryId { get; set; }
    public long Id { get; }
    public string Name { get; private set; }

    public string CategoryName { get; set; }
    public IObjectType Parent { get; }

    public bool IsAbstract { get; }
    public List<IObjectType> DependedTypes => _dependedTypes;

    /// <summary>Full name with categories where it is stored separated with '/' symbol.</summary>
    public string FullName { get; set; }

    public ObjectType(long id, long categoryId, string fullName, IObjectType parent)
    {
        Id = id;
        CategoryId = categoryId;
        FullName = fullName;
        Parent = parent;
        _dependedTypes = new List<IObjectType>();
        GetNames();
    }

    public ObjectType(long id, string name, bool isAbstract)
    {
        Id = id;
        Name = name;
        _dependedTypes = new List<IObjectType>();
        IsAbstract = isAbstract;
    }

    public ObjectType(long id, string name)
    {
        Id = id;
        Name = name;
        _dependedTypes = new List<IObjectType>();
    }

    /// <summary>
    /// Null or empty input is ignored, and duplicates are not filtered out.
    /// </summary>
    public void AddDependedTypes(IEnumerable<IObjectType> dependedTypes)
    {
        if (dependedTypes != null && dependedTypes.Any())
            _dependedTypes.AddRange(dependedTypes);
    }

    /// <summary>
    /// Takes the first and last path segments, so "Walls/Exterior/Brick" gives category "Walls" and
    /// name "Brick", while "Brick" alone gives "Brick" for both; a null FullName throws
    /// NullReferenceException.
    /// </summary>
    private void GetNames()
    {
        var splits = FullName.Split('/');
        if (splits.Length > 0)
        {
            CategoryName = splits.First();
            Name = splits.Last();
            return;
        }

        CategoryName = string.Empty;
        Name = string.Empty;
    }
}
