/*
 * Maps the Edema record to table AEDM. It holds a whole-body value with integer ControlValue,
 * Grade, GradeLow and GradeTop, a five-part boundary set, and left and right arm, left and right
 * leg, and trunk values without boundaries of their own. Every decimal is stored as decimal(4,3),
 * while the int fields and the inherited STDDATE use EF's default mapping.
 */
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.Model
{
    public class Edema : Entity
    {
        public long Id { get; set; }

        public decimal Value { get; set; }

        public int ControlValue { get; set; }

        public int Grade { get; set; }

        /// <summary>
        /// GradeLow and GradeTop are plain ints beside Grade. No code here relates them to each
        /// other, and they have no explicit column configuration.
        /// </summary>
        public int GradeLow { get; set; }

        public int GradeTop { get; set; }

        public decimal BoundaryMin { get; set; }

        public decimal BoundaryMax { get; set; }

        public decimal BoundaryLow { get; set; }

        public decimal BoundaryTop { get; set; }

        public decimal BoundaryStandard { get; set; }

        public decimal ArmLeftValue { get; set; }

        public decimal ArmRightValue { get; set; }

        public decimal LegLeftValue { get; set; }

        public decimal LegRightValue { get; set; }

        public decimal TrunkValue { get; set; }

    }

    public class EdemaTypeConfiguration : EntityTypeConfiguration<Edema>
    {
        public EdemaTypeConfiguration()
            : base()
        {
            this.ToTable("AEDM");

            this.HasKey(e => e.Id);

            // Identity key assigned by the database at insert.
            this.Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);
            // decimal(4,3) keeps three decimals and one integer digit, so 0.385 fits exactly,
            // while 1.2345 has more decimals than the column's scale.
            this.Property(e => e.Value).HasColumnName("Value").HasPrecision(4, 3);
            this.Property(e => e.BoundaryMin).HasColumnName("BoundaryMin").HasPrecision(4, 3);
            this.Property(e => e.BoundaryMax).HasColumnName("BoundaryMax").HasPrecision(4, 3);
            this.Property(e => e.BoundaryLow).HasColumnName("BoundaryLow").HasPrecision(4, 3);
            this.Property(e => e.BoundaryTop).HasColumnName("BoundaryTop").HasPrecision(4, 3);
            this.Property(e => e.BoundaryStandard).HasColumnName("BoundaryStandard").HasPrecision(4, 3);
            // The limb and trunk values use the same column type as the whole-body value.
            this.Property(e => e.ArmLeftValue).HasColumnName("ArmLeftValue").HasPrecision(4, 3);
            this.Property(e => e.ArmRightValue).HasColumnName("ArmRightValue").HasPrecision(4, 3);
            this.Property(e => e.LegLeftValue).HasColumnName("LegLeftValue").HasPrecision(4, 3);
            this.Property(e => e.LegRightValue).HasColumnName("LegRightValue").HasPrecision(4, 3);
            this.Property(e => e.TrunkValue).HasColumnName("TrunkValue").HasPrecision(4, 3);
            
        }
    }
}
