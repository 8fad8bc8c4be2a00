/*
 * Holds a category name and a type name as settable strings.
 */
namespace RenreRio.Sync.Engine.Tables
{
    public class CyraliaObjectType
    {
        public string CategoryName { get; set; }

        public string TypeName { get; set; }
    }
}
