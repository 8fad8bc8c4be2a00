/*
 * Toolbar item data with object and category ids, text, icon data, people fields, dates, flags and
 * per-field WPF visibility settings. The only behaviour is the constructor's starting values.
 */
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;
using System;
using System.Windows;

namespace RenreRio.Sync.Model
{
    public class ToolbarItem : IToolbarItem
    {
        /// <summary>
        /// Sets Name, Description and Comments to empty strings and both dates to the same current
        /// local time. CharIcon starts as the null character, and the other strings such as Text
        /// stay null.
        /// </summary>
        public ToolbarItem()
        {
            Name = string.Empty;
            StartDate = DateTime.Now;
            EndDate = DateTime.Now;
            Description = string.Empty;
            Comments = string.Empty;
            CharIcon = '\0';
        }
        public int ObjectTypeId { get; set; }
        public int CategoryId { get; set; }
        public string Text { get; set; }
        public string FullName { get; set; }
        public string BimItegrationHint { get; set; }
        public string BimItegrationIcon { get; set; }
        public bool ShowBimIntegrationCreateBtn { get; set; }
        public char CharIcon { get; set; }

        public int BimElementsState { get; set; }
        public int BimRef { get; set; }
        public string Controllers { get; set; }
        public string Executors { get; set; }
        public string Favorites { get; set; }
        public bool IsExpired { get; set; }
        public bool IsResolution { get; set; }
        public string Members { get; set; }
        public string Name { get; set; }
        public int Qrcode { get; set; }
        public DateTime? StartDate { get; set; }
        public int Type { get; set; }
        public DateTime? EndDate { get; set; }
        public string Comments { get; set; }
        public string Description { get; set; }


        /// <summary>
        /// Visibility is the WPF enumeration, which ties this class to System.Windows.
        /// </summary>
        public Visibility NameVisibility { get; set; }
        public Visibility DescriptionVisibility { get; set; }
        public Visibility StartDateVisibility { get; set; }
        public Visibility EndDateVisibility { get; set; }
        public Visibility CommentVisibility { get; set; }

        
    }
}
