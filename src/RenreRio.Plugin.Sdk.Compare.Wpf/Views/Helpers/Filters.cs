using System;
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Model;

namespace RenreRio.Plugin.Sdk.Compare.Wpf.Views
{
    /// <summary>
    /// базовый класс фильтра
    /// </summary>
    public abstract class BaseFilter
    {
        public string DisplayName { get; set; }
        public bool IsSelection { get; set; }
    }

    /// <summary>
    /// фильтр дистинкций
    /// </summary>
    public class DistinctionFilter : BaseFilter
    {
        /// <summary>
        /// One filter entry groups several distinction types under one DisplayName. It stays null
        /// until assigned.
        /// </summary>
        public IEnumerable<DistinctionType> Distinctions { get; set; }
    }

    /// <summary>
    /// фильтр шаблонов/типов
    /// </summary>
    public class TypeFilter : BaseFilter
    {
        public Type Type { get; set; }
    }
}
