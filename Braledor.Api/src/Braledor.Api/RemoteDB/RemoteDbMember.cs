/*
 * Entity for one member row, mapped to table RMEM by RemoteDbMemberTypeConfiguration. Identity and
 * contact details, body measurements as decimals and dates as strings sit beside the neis_ fields
 * and the upper-case measurement fields, all as plain auto-properties. IsKgLb is the only property
 * with logic, substituting a default when unset.
 */
namespace Braledor.Api.RemoteDB
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.ModelConfiguration;
    
    public class RemoteDbMember
    {
        /// <summary>
        /// Backing field for IsKgLb; stays null until a value is assigned.
        /// </summary>
        private string _isKgLb;

        public string MemberId { get; set; }
        public string IdNumber { get; set; }
        public string Name { get; set; }
        public string Birthday { get; set; }
        public string Sex { get; set; }
        public decimal Height { get; set; }
        public string GroupName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public decimal StandardWeight { get; set; }
        public decimal Weight { get; set; }
        public decimal GoalWeight { get; set; }
        public string GoalDate { get; set; }
        public string Priority { get; set; }
        public string JoinDate { get; set; }
        public string UpdateDate { get; set; }
        /// <summary>
        /// Virtual so Entity Framework can override it for lazy loading when proxies are enabled.
        /// </summary>
        public virtual Model.RecentActivity RecentActivity { get; set; }

        public string PlayerGroup { get; set; }
        public string PlayerNumber { get; set; }
        public string PlayerPosition { get; set; }

        public string neis_hakyunyear { get; set; }
        public string neis_gwajungname { get; set; }
        public string neis_gyeyualname { get; set; }
        public string neis_hakyun { get; set; }
        public string neis_hakgwaname { get; set; }
        public string neis_banname { get; set; }
        public string neis_bancode { get; set; }
        public string neis_hakbunnumber { get; set; }

        /// <summary>
        /// Not listed in the type configuration, so Entity Framework maps it by convention under
        /// its own name.
        /// </summary>
        public int user_activity { get; set; }


        public string ACCESSIONNUMBER { get; set; }
        public string SDATE_VALUE { get; set; }
        public decimal SMM_VALUE { get; set; }
        public decimal SLM_VALUE { get; set; }
        public decimal LBM_VALUE { get; set; }
        public decimal TBW_VALUE { get; set; }
        public decimal WGT_VALUE { get; set; }
        public decimal WEIGHT_RECOM { get; set; }

        public string CONTENT { get; set; }

        /// <summary>
        /// Also unconfigured, so it is mapped by convention as a bit column named IsDel.
        /// </summary>
        public bool IsDel { get; set; }

        /// <summary>
        /// Reading a null field returns "0": a new member, or one set to null, reads "0" until
        /// another value is assigned.
        /// </summary>
        public string IsKgLb
        {
            get { return _isKgLb ?? "0"; }
            set
            {
                if (_isKgLb != value)
                {
                    _isKgLb = value;
                }
            }
        }
    }
}
