/*
 * Maps the EdemaFluid record to table AEDMF. It holds a value, integer ControlValue and Grade, and
 * left and right arm, left and right leg, and trunk values, with no boundary columns. The layout
 * matches BodyFatMassPercent.
 */
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.Model
{
    public class EdemaFluid : Entity
    {
        public long Id { get; set; }

        public decimal Value { get; set; }

        public int ControlValue { get; set; }

        public int Grade { get; set; }

        public decimal ArmLeftValue { get; set; }

        public decimal ArmRightValue { get; set; }

        public decimal LegLeftValue { get; set; }

        public decimal LegRightValue { get; set; }

        public decimal TrunkValue { get; set; }
    }

    public class EdemaFluidTypeConfiguration : EntityTypeConfiguration<EdemaFluid>
    {
        public EdemaFluidTypeConfiguration()
            : base()
        {
            this.ToTable("AEDMF");

            this.HasKey(e => e.Id);

            // Identity key generated on insert; EF fills in Id after saving.
            this.Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);
            // All six decimals are decimal(4,3), with a range of -9.999 to 9.999, so 10.0 would
            // not fit. ControlValue, Grade and STDDATE use default mapping.
            this.Property(e => e.Value).HasColumnName("Value").HasPrecision(4, 3);
            this.Property(e => e.ArmLeftValue).HasColumnName("ArmLeftValue").HasPrecision(4, 3);
            this.Property(e => e.ArmRightValue).HasColumnName("ArmRightValue").HasPrecision(4, 3);
            this.Property(e => e.LegLeftValue).HasColumnName("LegLeftValue").HasPrecision(4, 3);
            this.Property(e => e.LegRightValue).HasColumnName("LegRightValue").HasPrecision(4, 3);
            this.Property(e => e.TrunkValue).HasColumnName("TrunkValue").HasPrecision(4, 3);
        }
    }
}
