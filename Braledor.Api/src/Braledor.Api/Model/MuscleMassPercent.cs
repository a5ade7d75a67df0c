/*
 * Maps the muscle mass percent entity onto its table for Entity Framework 6, giving each of its
 * six decimals a fixed precision and letting the database create the key.
 */
namespace Braledor.Api.Model
{
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.ModelConfiguration;

    //
    // 근육 질량 퍼센트
    //
    public class MuscleMassPercentTypeConfiguration : EntityTypeConfiguration<MuscleMassPercent>
    {
        public MuscleMassPercentTypeConfiguration()
        {
            ToTable("ASLMP");

            HasKey(e => e.Id);
            Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            // HasPrecision(4, 3) allows four digits with three after the point, so values run from
            // -9.999 to 9.999; 0.457 fits and 12.5 does not. The five segment columns below follow
            // the same rule.
            Property(e => e.Value).HasColumnName("Value").HasPrecision(4, 3);
            Property(e => e.ArmLeftValue).HasColumnName("ArmLeftValue").HasPrecision(4, 3);
            Property(e => e.ArmRightValue).HasColumnName("ArmRightValue").HasPrecision(4, 3);
            Property(e => e.LegLeftValue).HasColumnName("LegLeftValue").HasPrecision(4, 3);
            Property(e => e.LegRightValue).HasColumnName("LegRightValue").HasPrecision(4, 3);
            Property(e => e.TrunkValue).HasColumnName("TrunkValue").HasPrecision(4, 3);

        }
    }
}
