/*
 * Marks a settings property with the name of the entity type it belongs to, such as "Project".
 * Only one tag is allowed per property.
 */
using System;

namespace RenreRio.Sync.Model
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class MetaDataSettingsTypeAttribute : Attribute
    {
        public string PropertyType { get; set; }
        public MetaDataSettingsTypeAttribute(string propertyType)
        {
            PropertyType = propertyType;
        }
    }

}
