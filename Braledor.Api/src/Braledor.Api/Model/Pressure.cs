/*
 * Defines a pressure record of eight integer readings and a key, mapped to its own table with a
 * database-generated identity Id.
 */
namespace Braledor.Api.Model
{
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.ModelConfiguration;

    //
    // 압력
    //
    public class Pressure : Entity
    {
        public long Id { get; set; }
        /// <summary>
        /// No column settings are given for these ints, so Entity Framework names each column after
        /// its property; renaming a property here renames the column it expects.
        /// </summary>
        public int Pulse { get; set; }
        public int PressureRateProduct { get; set; }
        public int LeftSystolicPressure { get; set; }
        public int LeftDiastolicPressure { get; set; }
        public int LeftMeanPressure { get; set; }
        public int RightSystolicPressure { get; set; }
        public int RightDiastolicPressure { get; set; }
        public int RightMeanPressure { get; set; }
    }

    public class PressureTypeConfiguration : EntityTypeConfiguration<Pressure>
    {
        public PressureTypeConfiguration()
        {
            ToTable("APRS");

            HasKey(e => e.Id);
            Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

        }
    }

}
