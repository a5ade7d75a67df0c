/*
 * Carries one row of the FoodKorUser table, keyed by u_id and linked to a member through
 * u_memberid. Every other value, calorie figures included, is held as a string, so callers parse
 * and format them themselves.
 */
namespace Braledor.Api.Model
{
    public class FoodKorUserData
    {
        public long u_id { get; set; }
        public string u_memberid { get; set; }
        public string u_stddate { get; set; }
        public string u_data { get; set; }
        public string u_subCalory { get; set; }
        public string u_totCalory { get; set; }
        public string u_foodCal { get; set; }
        public string u_actionValue { get; set; }
        public string u_dayNeedCal { get; set; }
        public string u_targetCtrl { get; set; }
        public string u_targetTerm { get; set; }
        public string u_exercise { get; set; }
        public string u_food { get; set; }
        public string u_targetCal { get; set; }
        public string u_action { get; set; }
        public string u_ctrlCalory { get; set; }
    }
}
