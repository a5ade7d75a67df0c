/*
 * Holds the token response; expiration_time stays as unparsed text.
 */
namespace Braledor.eGym20.Model
{
    public class eGym20ModelToken
    {
        public string access_token { get; set; }
        public string expiration_time { get; set; }
        public string token_type { get; set; }
    }
}
