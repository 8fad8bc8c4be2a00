/*
 * Plain value type that holds a name and a value for each of two compared objects, plus a
 * separator string between them.
 */
namespace RenreRio.Plugin.Sdk.Compare.Wpf.Views
{
    /// <summary>
    /// Чертова дистинкш айтема
    /// </summary>
    public struct DistinctionViewItem
    {
        public string FirstObjectName { get; set; }
        public string FirstObjectValue { get; set; }
        public string SecondObjectName { get; set; }
        public string SecondObjectValue { get; set; }
        public string Separator { get; set; }
    }
}
