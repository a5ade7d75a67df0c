/*
 * Holds a member record and its RFID entries. It is read back by the member lookup and posted as
 * the JSON body of a member update, with rfidList holding the data-carrier identifiers and their
 * formats.
 */
using Newtonsoft.Json;
using RestSharp;
using System.Collections.Generic;

namespace Braledor.eGym.Model
{
    public class eGymModelMember
    {
        //eGymUserRequired
        public string userId { get; set; }
        //Gender = Male, Female
        public string gender { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string email { get; set; }
        public string dateOfBirth { get; set; }
        /// <summary>
        /// Height and weight are non-nullable decimals, so if a response leaves them out they stay
        /// 0.
        /// </summary>
        public decimal height { get; set; }
        public decimal weight { get; set; }
        //eGymListRequired
        public List<eGymModelRfidList> rfidList { get; set; }    
    }

    public class eGymModelRfidList
    {
        //eGymRfidListFormatRequired
        /// rfid, fingerPrint
        public string rfidFormat { get; set; }
        public string rfid { get; set; }

    }
}
