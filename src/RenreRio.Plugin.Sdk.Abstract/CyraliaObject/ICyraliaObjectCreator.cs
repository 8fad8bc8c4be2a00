/*
 * Creates an object from a template and a source object and returns its long id; BIM and project
 * linking stay off unless requested.
 */
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Template;

namespace RenreRio.Plugin.Sdk.Abstract.CyraliaObject
{
    public interface ICyraliaObjectCreator
    {
        long Create(ICyraliaObjectTemplate objectTemplate, IBaseObject baseObject, bool linkToBim = false, bool linkToProject = false);
    }
}
