/*
 * Dictionary of records of type T, all returned together as a list.
 */
using System.Collections.Generic;

namespace RenreRio.Plugin.Sdk.Abstract.Model
{
    public interface ILpDictionary<T> where T : class, ILpDictionaryRecord
    {
        List<T> GetAllRecords();
    }
}
