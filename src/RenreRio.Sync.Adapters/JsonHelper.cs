/*
 * Wraps DataContractJsonSerializer: DeSerialize reads a JSON string into a T, and Serialize writes
 * a T to a file, with dictionaries written as plain JSON objects.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace RenreRio.Sync.Adapters
{
    public class JsonHelper
    {
        public T DeSerialize<T>(string json)
        {
            T instance;
            // The string is given to the serializer as UTF-16 bytes in a memory stream.
            using (var ms = new MemoryStream(Encoding.Unicode.GetBytes(json)))
            {
                var serializer = new DataContractJsonSerializer(typeof(T));
                instance = (T)serializer.ReadObject(ms);
            }
            return instance;
        }

        public void Serialize<T>(T t, string fileName)
        {
            // FileMode.Create overwrites any existing file.
            using (var fs = new FileStream(fileName, FileMode.Create))
            {
                var json = new DataContractJsonSerializer(typeof(T), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
                json.WriteObject(fs, t);
            }
        }
    }

    
}
