/*
 * Entity for a dated text memo linked to a member ID, stored in table AMMO.
 */
namespace Braledor.Api.RemoteDB
{
    public class RemoteDbMemo
    {
        public long Id { get; set; }
        public string MemberId { get; set; }
        public string StdDate { get; set; }
        public string Content { get; set; }
    }
}
