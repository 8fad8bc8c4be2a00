/*
 * Contract for a control that shows links occurring more than once.
 */
namespace RenreRio.Plugin.Sdk.Abstract.Tables
{
    public interface IDuplicatedLinksControl
    {
        void ShowDuplicatedLinks();
    }
}
