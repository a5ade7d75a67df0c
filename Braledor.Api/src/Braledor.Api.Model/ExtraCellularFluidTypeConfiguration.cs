/*
 * Maps the ExtraCellularFluid entity onto table AECF for Entity Framework 6's code-first model. It
 * fixes the key, the column names and the decimal precision. EF runs this constructor once, while
 * building the model, after the configuration is added to the model builder's configurations;
 * nothing here reads or writes data at runtime.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.Model
{
    public class ExtraCellularFluidTypeConfiguration : EntityTypeConfiguration<ExtraCellularFluid>
    {
        public ExtraCellularFluidTypeConfiguration()
        {
            this.ToTable("AECF");

            this.HasKey(e => e.Id);
            // Id is the key and is filled by the database on insert, so a new entity's Id keeps
            // its default until SaveChanges reads the generated value back.
            this.Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

            // decimal(4,3) keeps three digits after the point and one before, so a stored value
            // ranges from -9.999 to 9.999; every decimal column mapped here uses that same shape.
            this.Property(e => e.Value).HasColumnName("Value").HasPrecision(4, 3);

            this.Property(e => e.BoundaryMin).HasColumnName("BoundaryMin").HasPrecision(4, 3);
            this.Property(e => e.BoundaryMax).HasColumnName("BoundaryMax").HasPrecision(4, 3);
            this.Property(e => e.BoundaryLow).HasColumnName("BoundaryLow").HasPrecision(4, 3);
            this.Property(e => e.BoundaryTop).HasColumnName("BoundaryTop").HasPrecision(4, 3);
            this.Property(e => e.BoundaryStandard).HasColumnName("BoundaryStandard").HasPrecision(4, 3);

            this.Property(e => e.ArmLeftValue).HasColumnName("ArmLeftValue").HasPrecision(4, 3);
            this.Property(e => e.ArmRightValue).HasColumnName("ArmRightValue").HasPrecision(4, 3);

            this.Property(e => e.LegLeftValue).HasColumnName("LegLeftValue").HasPrecision(4, 3);
            this.Property(e => e.LegRightValue).HasColumnName("LegRightValue").HasPrecision(4, 3);

            this.Property(e => e.TrunkValue).HasColumnName("TrunkValue").HasPrecision(4, 3);
        }
    }
}
