/*
 * Adapts Newtonsoft.Json to the object serializer interface, reading and writing UTF-8 JSON on a
 * stream the caller owns without closing it.
 */
using Newtonsoft.Json;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace AMSApp.Helpers
{
    public class JsonSerializer : DalneTor.Utilities.IObjectSerializer
    {
        public Task<T> ReadAsync<T>(Stream stream)
        {
            // The encoding writes no BOM, detectEncoding true lets a BOM in the input choose the
            // encoding, and leaveOpen true keeps the caller's stream open.
            using (var sr = new StreamReader(stream, new UTF8Encoding(false), true, 1024, true))
            using (var jsonTextReader = new JsonTextReader(sr))
            {
                var serializer = new Newtonsoft.Json.JsonSerializer();
                // Deserialization runs synchronously, and the returned task is already complete.
                return Task.FromResult(serializer.Deserialize<T>(jsonTextReader));
            }
        }

        public Task WriteAsync(Stream stream, object value)
        {
            using (var sw = new StreamWriter(stream, new UTF8Encoding(false), 1024, true))
            {
                // The object is serialized to a whole string first. Disposing the writer flushes
                // it but leaves the stream open.
                sw.Write(JsonConvert.SerializeObject(value));
            }
            return Task.CompletedTask;
        }

    }
}
