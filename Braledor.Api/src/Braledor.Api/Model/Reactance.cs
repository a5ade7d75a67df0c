/*
 * Stores reactance readings as thirty integers, one for each of the five sites LeftHand,
 * RightHand, LeftFoot, RightFoot and Trunk crossed with six suffixes, and maps them to one table
 * keyed by a database-generated Id.
 */
namespace Braledor.Api.Model
{
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.ModelConfiguration;

    //
    // 리액턴스
    //
    public class Reactance : Entity
    {
        public long Id { get; set; }
        /// <summary>
        /// Each site has the same six suffixes in the same order: 1k, 5k, 50k, 250k, 550k and 1m.
        /// </summary>
        public int LeftHand1k { get; set; }
        public int LeftHand5k { get; set; }
        public int LeftHand50k { get; set; }
        public int LeftHand250k { get; set; }
        public int LeftHand550k { get; set; }
        public int LeftHand1m { get; set; }
        public int RightHand1k { get; set; }
        public int RightHand5k { get; set; }
        public int RightHand50k { get; set; }
        public int RightHand250k { get; set; }
        public int RightHand550k { get; set; }
        public int RightHand1m { get; set; }
        public int LeftFoot1k { get; set; }
        public int LeftFoot5k { get; set; }
        public int LeftFoot50k { get; set; }
        public int LeftFoot250k { get; set; }
        public int LeftFoot550k { get; set; }
        public int LeftFoot1m { get; set; }
        public int RightFoot1k { get; set; }
        public int RightFoot5k { get; set; }
        public int RightFoot50k { get; set; }
        public int RightFoot250k { get; set; }
        public int RightFoot550k { get; set; }
        public int RightFoot1m { get; set; }
        public int Trunk1k { get; set; }
        public int Trunk5k { get; set; }
        public int Trunk50k { get; set; }
        public int Trunk250k { get; set; }
        public int Trunk550k { get; set; }
        public int Trunk1m { get; set; }

    }

    public class ReactanceTypeConfiguration : EntityTypeConfiguration<Reactance>
    {
        public ReactanceTypeConfiguration()
        {
            // Only the table name and key are set; all thirty readings map by convention to int
            // columns that share their property names, so those names must match the table's
            // columns.
            ToTable("ARCT");

            HasKey(e => e.Id);
            Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

        }
    }
}
