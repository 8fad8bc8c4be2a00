/*
 * Supplies fixed brand values: a display name, company names in English and Russian, and a help
 * site address.
 */
using RenreRio.Plugin.Sdk.Abstract;

namespace RenreRio.Sync.Engine.Branding
{
    public class SyreRixBrand : IBrand
    {
        public string Name => "VALREDOR Building";
        public string CompanyNameEng => "VALREDOR LAB LLC";
        public string CompanyNameRu => "ООО Пример Софт";
        public string HelpSiteUrl => "https://help.vendor.example/";
    }
}
