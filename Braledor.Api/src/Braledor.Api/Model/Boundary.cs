/*
 * Maps a standalone set of Min, Max, Low, Top and Standard decimals to table PBOD. These are the
 * same five values that the measurement records hold as Boundary* columns. Unlike those records,
 * it does not derive from Entity, so it has no STDDATE.
 */
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.Model
{
    public class Boundary
    {
        public long Id { get; set; }

        public decimal Min { get; set; }

        public decimal Max { get; set; }

        public decimal Low { get; set; }

        public decimal Top { get; set; }

        public decimal Standard { get; set; }
    }

    public class BoundaryTypeConfiguration : EntityTypeConfiguration<Boundary>
    {
        public BoundaryTypeConfiguration()
            : base()
        {
            this.ToTable("PBOD");

            this.HasKey(e => e.Id);

            // Identity key. Every other column is decimal(4,3), so each limit must lie between
            // -9.999 and 9.999.
            this.Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);
            this.Property(e => e.Min).HasColumnName("Min").HasPrecision(4, 3);
            this.Property(e => e.Max).HasColumnName("Max").HasPrecision(4, 3);
            this.Property(e => e.Low).HasColumnName("Low").HasPrecision(4, 3);
            this.Property(e => e.Top).HasColumnName("Top").HasPrecision(4, 3);
            this.Property(e => e.Standard).HasColumnName("Standard").HasPrecision(4, 3);
        }
    }
}
