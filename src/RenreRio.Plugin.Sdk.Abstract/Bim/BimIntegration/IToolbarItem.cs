/*
 * Toolbar button configuration: read-only type, category, text, BIM integration hint and icon, and
 * a create-button flag, followed by settable task-style fields and per-field WPF visibility.
 */
using System;
using System.Windows;

namespace RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration
{
    /// <summary>
    /// Интерфейс конфигурации кнопок плагина для приложения
    /// </summary>
    public interface IToolbarItem
    {
        /// <summary>
        /// The first seven members have getters only; every later member is settable.
        /// </summary>
        int ObjectTypeId { get; }

        int CategoryId { get; }

        string Text { get; }

        string FullName { get; }

        string BimItegrationHint { get; }

        string BimItegrationIcon { get; }

        bool ShowBimIntegrationCreateBtn { get; }

        char CharIcon { get; set; }

        int BimElementsState { get; set; }

        int BimRef { get; set; }

        string Controllers { get; set; }

        string Executors { get; set; }

        string Favorites { get; set; }

        bool IsExpired { get; set; }

        bool IsResolution { get; set; }

        string Members { get; set; }

        string Name { get; set; }

        int Qrcode { get; set; }

        /// <summary>
        /// Nullable, so an unset date is null rather than DateTime.MinValue.
        /// </summary>
        DateTime? StartDate { get; set; }

        DateTime? EndDate { get; set; }

        int Type { get; set; }

        string Comments { get; set; }

        string Description { get; set; }

        /// <summary>
        /// System.Windows.Visibility values are Visible, Hidden and Collapsed; there is one flag
        /// per shown field.
        /// </summary>
        Visibility NameVisibility { get; set; }

        Visibility DescriptionVisibility { get; set; }

        Visibility StartDateVisibility { get; set; }

        Visibility EndDateVisibility { get; set; }

        Visibility CommentVisibility { get; set; }
    }
}
