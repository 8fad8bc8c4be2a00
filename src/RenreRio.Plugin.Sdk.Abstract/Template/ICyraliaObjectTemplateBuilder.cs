/*
 * Builds a template from a type id, from category and type names, or from a type's full name.
 */
namespace RenreRio.Plugin.Sdk.Abstract.Template
{
    public interface ICyraliaObjectTemplateBuilder
    {
        ICyraliaObjectTemplate Build(long typeId);
        ICyraliaObjectTemplate Build(string categoryName, string typeName);
        ICyraliaObjectTemplate Build(string typeFullName);
    }
}
