/*
 * Declares three Entity Framework 6 entities for visceral-fat readings that share one shape: a
 * decimal value, an integer control value and grade, and five decimal boundaries. Each entity is
 * paired with a configuration class that maps it to its own table, so a row saved through one type
 * lives only in that type's table. Each configuration marks Id as an identity key and gives every
 * decimal column precision 4 and scale 3. The int properties keep EF conventions.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.Model
{
    public class VisceralFat : Entity
    {
        /// <summary>
        /// Id need not be set before adding: with the identity option the database assigns it on
        /// insert, and EF copies it back after SaveChanges.
        /// </summary>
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

    public class VisceralFatTypeConfiguration : EntityTypeConfiguration<VisceralFat>
    {
        public VisceralFatTypeConfiguration()
        {
            // The table name is what separates this entity from the two below, since their column
            // mappings are identical.
            ToTable("AMVF");
            HasKey(e => e.Id);
            Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            // Scale 3 keeps three decimals, so 0.125 fits, while 10.5 needs two integer digits and
            // exceeds precision 4.
            Property(e => e.Value).HasColumnName("Value").HasPrecision(4, 3);            
            Property(e => e.BoundaryMin).HasColumnName("BoundaryMin").HasPrecision(4, 3);
            Property(e => e.BoundaryMax).HasColumnName("BoundaryMax").HasPrecision(4, 3);
            Property(e => e.BoundaryLow).HasColumnName("BoundaryLow").HasPrecision(4, 3);
            Property(e => e.BoundaryTop).HasColumnName("BoundaryTop").HasPrecision(4, 3);
            Property(e => e.BoundaryStandard).HasColumnName("BoundaryStandard").HasPrecision(4, 3);
        }
    }

    // 内脂面积
    public class VisceralFatArea : Entity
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

    public class VisceralFatAreaTypeConfiguration : EntityTypeConfiguration<VisceralFatArea>
    {
        public VisceralFatAreaTypeConfiguration()
        {
            // This is a separate table for the area reading, with the same column layout as AMVF.
            ToTable("AVFA");
            HasKey(e => e.Id);
            Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(e => e.Value).HasColumnName("Value").HasPrecision(4, 3);            
            Property(e => e.BoundaryMin).HasColumnName("BoundaryMin").HasPrecision(4, 3);
            Property(e => e.BoundaryMax).HasColumnName("BoundaryMax").HasPrecision(4, 3);
            Property(e => e.BoundaryLow).HasColumnName("BoundaryLow").HasPrecision(4, 3);
            Property(e => e.BoundaryTop).HasColumnName("BoundaryTop").HasPrecision(4, 3);
            Property(e => e.BoundaryStandard).HasColumnName("BoundaryStandard").HasPrecision(4, 3);
        }
    }

    // 内脂水平
    public class VisceralFatRatio : Entity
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

    public class VisceralFatRatioTypeConfiguration : EntityTypeConfiguration<VisceralFatRatio>
    {
        public VisceralFatRatioTypeConfiguration()
        {
            // This is a separate table for the ratio reading. These configuration classes take
            // effect only once they are registered with the model builder.
            ToTable("AVSR");
            HasKey(e => e.Id);
            Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(e => e.Value).HasColumnName("Value").HasPrecision(4, 3);            
            Property(e => e.BoundaryMin).HasColumnName("BoundaryMin").HasPrecision(4, 3);
            Property(e => e.BoundaryMax).HasColumnName("BoundaryMax").HasPrecision(4, 3);
            Property(e => e.BoundaryLow).HasColumnName("BoundaryLow").HasPrecision(4, 3);
            Property(e => e.BoundaryTop).HasColumnName("BoundaryTop").HasPrecision(4, 3);
            Property(e => e.BoundaryStandard).HasColumnName("BoundaryStandard").HasPrecision(4, 3);
        }
    }
}
