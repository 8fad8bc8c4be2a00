/*
 * Source file formats of a model; Undefined is 0, so a default value means Undefined.
 */
namespace RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration
{
    public enum ModelOriginFormat
    {
        Undefined = 0,
        AutodeskRevit = 111,
        AutodeskNavisworks = 112,
        AutodeskDwf = 113,
        AutodeskDwfx = 114,
        AutodeskDwg = 115,
        Ifc = 211,
    }
}
