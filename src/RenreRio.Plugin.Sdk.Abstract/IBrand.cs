namespace RenreRio.Plugin.Sdk.Abstract
{
    /// <summary>
    /// Интерфейс, света для брендирования надстройки и её настроек
    /// </summary>
    public interface IBrand
    {
        string Name { get; }

        /// <summary>
        /// The company name is kept in separate English and Russian forms.
        /// </summary>
        string CompanyNameEng { get; }

        string CompanyNameRu { get; }

        string HelpSiteUrl { get; }
    }
}
