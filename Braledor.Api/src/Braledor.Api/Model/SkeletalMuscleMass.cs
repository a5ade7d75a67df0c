/*
 * Stores a skeletal muscle mass result: an overall decimal value with its grade, control value and
 * five boundary figures, plus left and right arm, left and right leg and trunk values. Entity
 * Framework 6 maps it to its table, generates the Id in the database and sets precision 4, scale 3
 * on all eleven decimals.
 */
namespace Braledor.Api.Model
{
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.ModelConfiguration;

    //
    // 골격 근육량
    //
    public class SkeletalMuscleMass : Entity
    {
        public long Id { get; set; }
        public decimal Value { get; set; }
        /// <summary>
        /// ControlValue and Grade are ints with no explicit mapping, so each takes a column of its
        /// own name by convention.
        /// </summary>
        public int ControlValue { get; set; }
        public int Grade { get; set; }
        public decimal BoundaryMin { get; set; }
        public decimal BoundaryMax { get; set; }
        public decimal BoundaryLow { get; set; }
        public decimal BoundaryTop { get; set; }
        public decimal BoundaryStandard { get; set; }
        /// <summary>
        /// The five segment values have no boundaries of their own, unlike the body water record,
        /// which keeps separate arm, leg and trunk limits.
        /// </summary>
        public decimal ArmLeftValue { get; set; }
        public decimal ArmRightValue { get; set; }
        public decimal LegLeftValue { get; set; }
        public decimal LegRightValue { get; set; }
        public decimal TrunkValue { get; set; }
    }

    public class SkeletalMuscleMassTypeConfiguration : EntityTypeConfiguration<SkeletalMuscleMass>
    {
        public SkeletalMuscleMassTypeConfiguration()
        {
            ToTable("ASMM");

            HasKey(e => e.Id);
            Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            // Precision 4, scale 3 holds -9.999 to 9.999.
            Property(e => e.Value).HasColumnName("Value").HasPrecision(4, 3);
            Property(e => e.BoundaryMin).HasColumnName("BoundaryMin").HasPrecision(4, 3);
            Property(e => e.BoundaryMax).HasColumnName("BoundaryMax").HasPrecision(4, 3);
            Property(e => e.BoundaryLow).HasColumnName("BoundaryLow").HasPrecision(4, 3);
            Property(e => e.BoundaryTop).HasColumnName("BoundaryTop").HasPrecision(4, 3);
            Property(e => e.BoundaryStandard).HasColumnName("BoundaryStandard").HasPrecision(4, 3);
            Property(e => e.ArmLeftValue).HasColumnName("ArmLeftValue").HasPrecision(4, 3);
            Property(e => e.ArmRightValue).HasColumnName("ArmRightValue").HasPrecision(4, 3);
            Property(e => e.LegLeftValue).HasColumnName("LegLeftValue").HasPrecision(4, 3);
            Property(e => e.LegRightValue).HasColumnName("LegRightValue").HasPrecision(4, 3);
            Property(e => e.TrunkValue).HasColumnName("TrunkValue").HasPrecision(4, 3);

        }
    }
}
