/*
 * Carries a software name, version and version text; Newtonsoft.Json reads and writes them under
 * the snake_case keys given.
 */
namespace Braledor.Api.Model
{
    using Newtonsoft.Json;

    public class SoftwareVersion
    {
        [JsonProperty("software_name")]
        public string SoftwareName { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("version_text")]
        public string VersionText { get; set; }

    }
}
