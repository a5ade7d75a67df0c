/*
 * Tells Entity Framework 6 how ExtraCellularWater is stored in table AECW: an identity key, plus
 * fixed column names and decimal(4,3) precision for every decimal property. The regional
 * boundaries follow the same pattern as the overall ones, so each region adds five columns. The
 * properties not listed here, ControlValue and Grade, fall back to EF's conventions for name and
 * type.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.Model
{
    public class ExtraCellularWaterTypeConfiguration : EntityTypeConfiguration<ExtraCellularWater>
    {
        public ExtraCellularWaterTypeConfiguration()
        {
            this.ToTable("AECW");

            this.HasKey(e => e.Id);
            // The database generates Id on insert; EF writes it back into the object after
            // SaveChanges, so it must not be set by hand on new rows.
            this.Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

            // HasPrecision(4, 3) allows four digits in total with three after the point, so 1.234
            // fits while 12.34, which needs two integer digits, does not; keep new decimal columns
            // on the same shape unless the table changes too.
            this.Property(e => e.Value).HasColumnName("Value").HasPrecision(4, 3);

            this.Property(e => e.BoundaryMin).HasColumnName("BoundaryMin").HasPrecision(4, 3);
            this.Property(e => e.BoundaryMax).HasColumnName("BoundaryMax").HasPrecision(4, 3);
            this.Property(e => e.BoundaryLow).HasColumnName("BoundaryLow").HasPrecision(4, 3);
            this.Property(e => e.BoundaryTop).HasColumnName("BoundaryTop").HasPrecision(4, 3);
            this.Property(e => e.BoundaryStandard).HasColumnName("BoundaryStandard").HasPrecision(4, 3);

            this.Property(e => e.ArmLeftValue).HasColumnName("ArmLeftValue").HasPrecision(4, 3);
            this.Property(e => e.ArmRightValue).HasColumnName("ArmRightValue").HasPrecision(4, 3);

            // Column names repeat the property names exactly. Renaming a property keeps the old
            // column as long as HasColumnName is unchanged, while changing HasColumnName alone
            // renames the column and must be matched in the database.
            this.Property(e => e.ArmBoundaryMin).HasColumnName("ArmBoundaryMin").HasPrecision(4, 3);
            this.Property(e => e.ArmBoundaryMax).HasColumnName("ArmBoundaryMax").HasPrecision(4, 3);
            this.Property(e => e.ArmBoundaryLow).HasColumnName("ArmBoundaryLow").HasPrecision(4, 3);
            this.Property(e => e.ArmBoundaryTop).HasColumnName("ArmBoundaryTop").HasPrecision(4, 3);
            this.Property(e => e.ArmBoundaryStandard).HasColumnName("ArmBoundaryStandard").HasPrecision(4, 3);

            this.Property(e => e.LegLeftValue).HasColumnName("LegLeftValue").HasPrecision(4, 3);
            this.Property(e => e.LegRightValue).HasColumnName("LegRightValue").HasPrecision(4, 3);

            this.Property(e => e.LegBoundaryMin).HasColumnName("LegBoundaryMin").HasPrecision(4, 3);
            this.Property(e => e.LegBoundaryMax).HasColumnName("LegBoundaryMax").HasPrecision(4, 3);
            this.Property(e => e.LegBoundaryLow).HasColumnName("LegBoundaryLow").HasPrecision(4, 3);
            this.Property(e => e.LegBoundaryTop).HasColumnName("LegBoundaryTop").HasPrecision(4, 3);
            this.Property(e => e.LegBoundaryStandard).HasColumnName("LegBoundaryStandard").HasPrecision(4, 3);

            this.Property(e => e.TrunkValue).HasColumnName("TrunkValue").HasPrecision(4, 3);

            this.Property(e => e.TrunkBoundaryMin).HasColumnName("TrunkBoundaryMin").HasPrecision(4, 3);
            this.Property(e => e.TrunkBoundaryMax).HasColumnName("TrunkBoundaryMax").HasPrecision(4, 3);
            this.Property(e => e.TrunkBoundaryLow).HasColumnName("TrunkBoundaryLow").HasPrecision(4, 3);
            this.Property(e => e.TrunkBoundaryTop).HasColumnName("TrunkBoundaryTop").HasPrecision(4, 3);
            this.Property(e => e.TrunkBoundaryStandard).HasColumnName("TrunkBoundaryStandard").HasPrecision(4, 3);
        }
    }
}
