/*
 * Holds a TOTP value together with its secret, timestamp and time counter, all as strings.
 */
using Newtonsoft.Json;
using RestSharp;

namespace Braledor.eGym.Model
{
    public class eGymModelTotp
    {
        public string base32secret { get; set; }
        public string timestamp { get; set; }
        public string timeCounter { get; set; }
        public string totp { get; set; }

    }
}
