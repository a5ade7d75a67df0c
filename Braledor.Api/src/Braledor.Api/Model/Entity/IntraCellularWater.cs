/*
 * Maps the AICW table to IntraCellularWater for Entity Framework 6. Next to the key, the ints
 * ControlValue and Grade and a whole-body Value, the entity repeats one boundary set (Min, Max,
 * Low, Top and Standard) four times: for the whole body, arm, leg and trunk. The configuration
 * names the table and the identity key, then sets precision (4, 3) on every decimal property, one
 * call at a time. A decimal property added to the entity without its own Property call here gets
 * the default decimal(18, 2) mapping instead.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.Model
{
    public class IntraCellularWater : Entity
    {
        /// <summary>
        /// The database fills this in on insert, so a new object reads 0 here until the insert is
        /// saved.
        /// </summary>
        public long    Id                   { get; set; }
        public decimal Value                { get; set; }
        /// <summary>
        /// Both ints have no configuration and map by convention to int columns of the same name.
        /// </summary>
        public int ControlValue { get; set; }
        public int Grade { get; set; }
        public decimal BoundaryMin { get; set; }
        public decimal BoundaryMax { get; set; }
        public decimal BoundaryLow { get; set; }
        public decimal BoundaryTop { get; set; }
        public decimal BoundaryStandard { get; set; }
        /// <summary>
        /// Arm and leg each have a left and a right value but share one boundary set, and no
        /// boundary is kept per side.
        /// </summary>
        public decimal ArmLeftValue { get; set; }
        public decimal ArmRightValue { get; set; }
        public decimal ArmBoundaryMin { get; set; }
        public decimal ArmBoundaryMax { get; set; }
        public decimal ArmBoundaryLow { get; set; }
        public decimal ArmBoundaryTop { get; set; }
        public decimal ArmBoundaryStandard { get; set; }
        public decimal LegLeftValue { get; set; }
        public decimal LegRightValue { get; set; }
        public decimal LegBoundaryMin { get; set; }
        public decimal LegBoundaryMax { get; set; }
        public decimal LegBoundaryLow { get; set; }
        public decimal LegBoundaryTop { get; set; }
        public decimal LegBoundaryStandard { get; set; }
        /// <summary>
        /// Trunk has a single value, so its boundary set belongs to one reading only.
        /// </summary>
        public decimal TrunkValue { get; set; }
        public decimal TrunkBoundaryMin { get; set; }
        public decimal TrunkBoundaryMax { get; set; }
        public decimal TrunkBoundaryLow { get; set; }
        public decimal TrunkBoundaryTop { get; set; }
        public decimal TrunkBoundaryStandard { get; set; }
    }

    public class IntraCellularWaterTypeConfiguration : EntityTypeConfiguration<IntraCellularWater>
    {
        public IntraCellularWaterTypeConfiguration()
        {
            // The table name is set explicitly because convention would otherwise derive it from
            // the class name.
            ToTable("AICW");

            // PK
            this.HasKey(e => e.Id);
            this.Property(e => e.Id)
               .HasColumnName("Id")
               .HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

            // Precision (4, 3) allows one digit before the point and three after it, so 0.875 and
            // 9.999 fit but 10.0 does not.
            this.Property(e => e.Value)
                .HasColumnName("Value")
                .HasPrecision(4, 3);

            this.Property(e => e.BoundaryMin)
                .HasColumnName("BoundaryMin")
                .HasPrecision(4, 3);

            this.Property(e => e.BoundaryMax)
                .HasColumnName("BoundaryMax")
                .HasPrecision(4, 3);

            this.Property(e => e.BoundaryLow)
                .HasColumnName("BoundaryLow")
                .HasPrecision(4, 3);

            this.Property(e => e.BoundaryTop)
                .HasColumnName("BoundaryTop")
                .HasPrecision(4, 3);

            this.Property(e => e.BoundaryStandard)
                .HasColumnName("BoundaryStandard")
                .HasPrecision(4, 3);
            // Each Property call configures one column on its own, so the order of these calls
            // does not change the mapping. They simply follow the declaration order of the entity.
            this.Property(e => e.ArmLeftValue)
                .HasColumnName("ArmLeftValue")
                .HasPrecision(4, 3);

            this.Property(e => e.ArmRightValue)
                .HasColumnName("ArmRightValue")
                .HasPrecision(4, 3);
            this.Property(e => e.ArmBoundaryMin)
                .HasColumnName("ArmBoundaryMin")
                .HasPrecision(4, 3);

            this.Property(e => e.ArmBoundaryMax)
                .HasColumnName("ArmBoundaryMax")
                .HasPrecision(4, 3);

            this.Property(e => e.ArmBoundaryLow)
                .HasColumnName("ArmBoundaryLow")
                .HasPrecision(4, 3);

            this.Property(e => e.ArmBoundaryTop)
                .HasColumnName("ArmBoundaryTop")
                .HasPrecision(4, 3);

            this.Property(e => e.ArmBoundaryStandard)
                .HasColumnName("ArmBoundaryStandard")
                .HasPrecision(4, 3);
            this.Property(e => e.LegLeftValue)
                .HasColumnName("LegLeftValue")
                .HasPrecision(4, 3);

            this.Property(e => e.LegRightValue)
                .HasColumnName("LegRightValue")
                .HasPrecision(4, 3);
            this.Property(e => e.LegBoundaryMin)
                .HasColumnName("LegBoundaryMin")
                .HasPrecision(4, 3);

            this.Property(e => e.LegBoundaryMax)
                .HasColumnName("LegBoundaryMax")
                .HasPrecision(4, 3);

            this.Property(e => e.LegBoundaryLow)
                .HasColumnName("LegBoundaryLow")
                .HasPrecision(4, 3);

            this.Property(e => e.LegBoundaryTop)
                .HasColumnName("LegBoundaryTop")
                .HasPrecision(4, 3);

            this.Property(e => e.LegBoundaryStandard)
                .HasColumnName("LegBoundaryStandard")
                .HasPrecision(4, 3);
            // The trunk reading and its five boundaries get the same (4, 3) limit as the arm and
            // leg groups above.
            this.Property(e => e.TrunkValue)
                .HasColumnName("TrunkValue")
                .HasPrecision(4, 3);

            this.Property(e => e.TrunkBoundaryMin)
                .HasColumnName("TrunkBoundaryMin")
                .HasPrecision(4, 3);

            this.Property(e => e.TrunkBoundaryMax)
                .HasColumnName("TrunkBoundaryMax")
                .HasPrecision(4, 3);

            this.Property(e => e.TrunkBoundaryLow)
                .HasColumnName("TrunkBoundaryLow")
                .HasPrecision(4, 3);

            this.Property(e => e.TrunkBoundaryTop)
                .HasColumnName("TrunkBoundaryTop")
                .HasPrecision(4, 3);

            this.Property(e => e.TrunkBoundaryStandard)
                .HasColumnName("TrunkBoundaryStandard")
                .HasPrecision(4, 3);
        }
    }
}
