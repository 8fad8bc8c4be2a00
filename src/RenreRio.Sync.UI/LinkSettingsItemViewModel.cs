/*
 * Copies a value's name and its string form into read-only properties when constructed.
 */
using RenreRio.Plugin.Sdk.Abstract.Value;

namespace RenreRio.Sync.UI
{
    public class LinkSettingsItemViewModel
    {
        public string Name { get; }

        public string Value { get; }

        public LinkSettingsItemViewModel(IValue value)
        {
            Name = value.Name;
            // Read once here, so later changes to the source value do not show.
            Value = value.ValueAsString();
        }
    }
}
