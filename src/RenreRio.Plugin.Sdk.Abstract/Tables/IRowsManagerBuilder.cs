/*
 * Builder with one method, Build, that produces an IRowsManager.
 */
namespace RenreRio.Plugin.Sdk.Abstract.Tables
{
    public interface IRowsManagerBuilder
    {
        IRowsManager Build(); 
    }
}
