using RestSharp;
namespace Braledor.Dalrarel.Model
{
    /// <summary>
    /// Filled from the Find response, so the lower-case names must mirror the JSON keys. weight,
    /// height and max_pulse are non-nullable decimals, so a missing key leaves 0. birthday stays a
    /// string in YYYY-MM-DD form.
    /// </summary>
    public class DalrarelModelMember
    {
        /// <summary>
        /// Get or Set card id (id as string:)
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// Get or Set firstname (id as string:)
        /// </summary>
        public string firstname { get; set; }
        /// <summary>
        /// Get or Set lastname (id as string:)
        /// </summary>
        public string lastname { get; set; }
        /// <summary>
        /// Get or Set email (id as string:)
        /// </summary>
        public string email { get; set; }
        /// <summary>
        /// Get or Set gender (id as string:) Possible values are: m or f
        /// </summary>
        public string gender { get; set; }
        /// <summary>
        /// Get or Set weight (id as decimal:)
        /// </summary>
        public decimal weight { get; set; }
        /// <summary>
        /// Get or Set height (id as decimal:)
        /// </summary>
        public decimal height { get; set; }
        /// <summary>
        /// Get or Set max_pulse (id as decimal:)
        /// </summary>
        public decimal max_pulse { get; set; }
        /// <summary>
        /// Get or Set birthday (id as string:) YYYY-MM-DD (2014-12-31)
        /// </summary>
        public string birthday { get; set; }

    }
}
