/*
 * Dictionary record contract that exposes only a string key.
 */
namespace RenreRio.Plugin.Sdk.Abstract.Model
{
    public interface ILpDictionaryRecord
    {
        string Key { get; }
    }
}
