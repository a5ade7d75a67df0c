using RestSharp;

namespace Braledor.Dalrarel.Model
{
    /// <summary>
    /// Sent by UpdateMemberData as one decimal per device and date. Because nulls are included,
    /// unset devicetitle and devicedesc still appear in the body as null.
    /// </summary>
    public class DalrarelModelMemberData
    {
        /// <summary>
        /// Get or Set Device identifier (id as string:)
        /// </summary>
        public string device { get; set; }
        /// <summary>
        /// Optionel: Get or Set Device title (id as string:)
        /// </summary>
        public string devicetitle { get; set; }
        /// <summary>
        /// Optionel: Get or Set Device description (id as string:)
        /// </summary>
        public string devicedesc { get; set; }
        /// <summary>
        /// Get or Set date as UNIX timestamp (id as decimal:)
        /// </summary>
        public decimal date { get; set; }
        /// <summary>
        /// Get or Set data (id as decimal:)
        /// </summary>
        public decimal data { get; set; }
    }
}
