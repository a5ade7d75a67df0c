/*
 * Maps the BodyFatRate record to table APBF. It holds a value, integer ControlValue and Grade, a
 * TopmaxLimit, and the Min/Max/Low/Top/Standard boundary set, with every decimal stored as
 * decimal(4,3).
 */
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.Model
{
    public class BodyFatRate : Entity
    {
        public long Id { get; set; }

        public decimal Value { get; set; }

        public int ControlValue { get; set; }

        public int Grade { get; set; }

        /// <summary>
        /// TopmaxLimit is a separate decimal kept beside the five boundary values and mapped with
        /// the same precision.
        /// </summary>
        public decimal TopmaxLimit { get; set; }

        public decimal BoundaryMin { get; set; }

        public decimal BoundaryMax { get; set; }

        public decimal BoundaryLow { get; set; }

        public decimal BoundaryTop { get; set; }

        public decimal BoundaryStandard { get; set; }
    }

    public class BodyFatRateTypeConfiguration : EntityTypeConfiguration<BodyFatRate>
    {
        public BodyFatRateTypeConfiguration()
            : base()
        {
            this.ToTable("APBF");

            this.HasKey(e => e.Id);

            // Identity key generated by the database; EF sets Id after SaveChanges.
            this.Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);
            // With decimal(4,3) only one digit fits before the point, so 9.999 is the largest
            // value that can be stored and 10.0 would not fit.
            this.Property(e => e.Value).HasColumnName("Value").HasPrecision(4, 3);
            this.Property(e => e.TopmaxLimit).HasColumnName("TopmaxLimit").HasPrecision(4, 3);
            this.Property(e => e.BoundaryMin).HasColumnName("BoundaryMin").HasPrecision(4, 3);
            this.Property(e => e.BoundaryMax).HasColumnName("BoundaryMax").HasPrecision(4, 3);
            this.Property(e => e.BoundaryLow).HasColumnName("BoundaryLow").HasPrecision(4, 3);
            this.Property(e => e.BoundaryTop).HasColumnName("BoundaryTop").HasPrecision(4, 3);
            this.Property(e => e.BoundaryStandard).HasColumnName("BoundaryStandard").HasPrecision(4, 3);
        }
    }
}
