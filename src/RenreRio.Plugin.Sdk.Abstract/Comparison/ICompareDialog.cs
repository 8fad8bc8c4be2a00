/*
 * Contract with a single method that shows the comparison dialog.
 */
namespace RenreRio.Plugin.Sdk.Abstract.Comparison
{
    public interface ICompareDialog
    {
        void ShowCompareDialog();
    }
}
