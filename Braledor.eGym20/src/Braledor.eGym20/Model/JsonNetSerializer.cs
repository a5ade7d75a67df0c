/*
 * Adapts Json.NET to RestSharp's ISerializer so request bodies come out as indented JSON text. The
 * parameterless constructor builds a serializer that ignores unknown members and writes null and
 * default values, while the other constructor takes a caller-supplied serializer.
 */
using Newtonsoft.Json;
using RestSharp.Serializers;
using System.IO;

namespace Braledor.eGym20.Model
{
    public class JsonNetSerializer : ISerializer
    {
        private readonly JsonSerializer _serializer;

        public JsonNetSerializer()
        {
            ContentType = "application/json";
            _serializer = new JsonSerializer
            {
                MissingMemberHandling = MissingMemberHandling.Ignore,
                NullValueHandling = NullValueHandling.Include,
                DefaultValueHandling = DefaultValueHandling.Include
            };
        }

        public JsonNetSerializer(JsonSerializer serializer)
        {
            ContentType = "application/json";
            // The supplied serializer is stored as given, so its own settings apply instead of the
            // defaults in the other constructor.
            _serializer = serializer;
        }

        public string Serialize(object obj)
        {
            using (var stringWriter = new StringWriter())
            {
                using (var jsonTextWriter = new JsonTextWriter(stringWriter))
                {
                    // Indentation and double quotes apply per call, because they are set on this
                    // writer and not on the shared serializer.
                    jsonTextWriter.Formatting = Formatting.Indented;
                    jsonTextWriter.QuoteChar = '"';

                    _serializer.Serialize(jsonTextWriter, obj);

                    var result = stringWriter.ToString();
                    return result;
                }
            }
        }

        public string DateFormat { get; set; }
        public string RootElement { get; set; }
        public string Namespace { get; set; }
        public string ContentType { get; set; }
    }
}
