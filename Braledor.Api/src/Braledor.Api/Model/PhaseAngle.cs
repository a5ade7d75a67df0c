/*
 * Defines the phase angle record as twelve integer readings plus a key, and maps it to its table
 * for Entity Framework 6.
 */
namespace Braledor.Api.Model
{
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.ModelConfiguration;

    //
    // 위상각
    //
    public class PhaseAngle : Entity
    {
        /// <summary>
        /// Key column; on insert the database fills it in as an identity, so a value set here
        /// beforehand is not the one stored.
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// The readings form a grid of four pairs, such as RightHandLeftHand, by the suffixes 5K,
        /// 50K and 250K. None is configured below, so each maps by convention to an int column of
        /// the same name.
        /// </summary>
        public int RightHandLeftHand5K { get; set; }
        public int RightHandLeftHand50K { get; set; }
        public int RightHandLeftHand250K { get; set; }
        public int LeftHandLeftFoot5K { get; set; }
        public int LeftHandLeftFoot50K { get; set; }
        public int LeftHandLeftFoot250K { get; set; }
        public int RightHandRightFoot5K { get; set; }
        public int RightHandRightFoot50K { get; set; }
        public int RightHandRightFoot250K { get; set; }
        public int RightFootLeftFoot5K { get; set; }
        public int RightFootLeftFoot50K { get; set; }
        public int RightFootLeftFoot250K { get; set; }

    }

    public class PhaseAngleTypeConfiguration : EntityTypeConfiguration<PhaseAngle>
    {
        public PhaseAngleTypeConfiguration()
        {
            ToTable("APA");

            HasKey(e => e.Id);
            Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

        }
    }
}
