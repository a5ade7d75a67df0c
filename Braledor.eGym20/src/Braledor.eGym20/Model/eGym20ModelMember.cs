using System;
using System.Collections.Generic;

namespace Braledor.eGym20.Model
{
    public class eGym20ModelMember
    {
        public string userId { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }

        public string gender { get; set; }          // male, female, neutral
        public string dateOfBirth { get; set; }     // yyyy-mm-dd
        /// <summary>
        /// Height and weight are non-nullable, so an unset value serializes as 0 rather than being
        /// left out.
        /// </summary>
        public Decimal height { get; set; }

        public Decimal weight { get; set; }         // target weight
        public string locale { get; set; }          // ISO-639-1 (en, de, it, fr) .ISO 3166-1 alpha-2 (us, de, it, fr)

        public string unitSystem { get; set; }       // imperial / metric
        public string email { get; set; }           // Email address (optional)

        /// <summary>
        /// A null list is written as JSON null under the default serializer settings.
        /// </summary>
        public List<eGym20ModelRfidList> rfidList { get; set; }
    }

    public class eGym20ModelRfidList
    {
        public string rfidFormat { get; set; }        // z.b  "card8ByteIdWithCheckSum",
        public string rfid { get; set; }              // z.b  "0123456789"
    }
}
