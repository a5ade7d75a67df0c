/*
 * Describes one stored upper-body balance reading for Entity Framework 6. The entity carries a
 * measured value, an integer control value and grade, and five decimal boundaries. The
 * configuration class maps it to table "AUBB" with a database-generated key.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.Model
{
    public class UpperBodyBalance : Entity
    {
        public long Id { get; set; }
        public decimal Value { get; set; }
        public int ControlValue { get; set; }
        public int Grade { get; set; }
        public decimal BoundaryMin { get; set; }
        public decimal BoundaryMax { get; set; }
        public decimal BoundaryLow { get; set; }
        public decimal BoundaryTop { get; set; }
        public decimal BoundaryStandard { get; set; }
    }

    public class UpperBodyBalanceTypeConfiguration : EntityTypeConfiguration<UpperBodyBalance>
    {
        public UpperBodyBalanceTypeConfiguration()
        {
            ToTable("AUBB");
            HasKey(e => e.Id);
            Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            // Precision 4 with scale 3 allows one digit before the point and three after, so the
            // range is -9.999 to 9.999. The unconfigured int properties take EF's default mapping.
            Property(e => e.Value).HasColumnName("Value").HasPrecision(4, 3);            
            Property(e => e.BoundaryMin).HasColumnName("BoundaryMin").HasPrecision(4, 3);
            Property(e => e.BoundaryMax).HasColumnName("BoundaryMax").HasPrecision(4, 3);
            Property(e => e.BoundaryLow).HasColumnName("BoundaryLow").HasPrecision(4, 3);
            Property(e => e.BoundaryTop).HasColumnName("BoundaryTop").HasPrecision(4, 3);
            Property(e => e.BoundaryStandard).HasColumnName("BoundaryStandard").HasPrecision(4, 3);
        }
    }
}
