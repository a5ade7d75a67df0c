/*
 * Maps the AMAC table to Machine. The entity has a long identity key, a group of string settings
 * stored as length-limited VARCHAR columns, and int settings and flags left to conventional
 * mapping. The configuration sets the table and key, and gives each string a column type and a
 * maximum length.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.Model
{
    public class Machine : Entity
    {
        public long    Id         { get; set; }

        public string MachineCode { get; set; }
        public string ApVersion { get; set; }
        public string Mode { get; set; }
        public string BcaMainSet { get; set; }
        public int DexMode { get; set; }
        public int BmrMode { get; set; }
        /// <summary>
        /// IsKgLb is an int here, while Member declares its IsKgLb as a string.
        /// </summary>
        public int IsKgLb { get; set; }
        public int IsQrcode { get; set; }
        public int IsPa { get; set; }

        public int IsTotalScore { get; set; }

        public int Jnc7Who { get; set; }
        public int IsSecondPage { get; set; }

        public string REGIONCODE { get; set; }
    }

    public class MachineTypeConfiguration : EntityTypeConfiguration<Machine>
    {
        public MachineTypeConfiguration()
        {
            ToTable("AMAC");

            // PK
            this.HasKey(e => e.Id);
            this.Property(e => e.Id)
               .HasColumnName("Id")
               .HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

            // VARCHAR stores non-Unicode text, and the maximum length of 2 means a three-character
            // MachineCode does not fit.
            this.Property(e => e.MachineCode)
                .HasColumnName("MachineCode")
                .HasColumnType("VARCHAR")
                .HasMaxLength(2);

            this.Property(e => e.ApVersion)
                .HasColumnName("ApVersion")
                .HasColumnType("VARCHAR")
                .HasMaxLength(10);

            this.Property(e => e.Mode)
                .HasColumnName("Mode")
                .HasColumnType("VARCHAR")
                .HasMaxLength(20);

            this.Property(e => e.BcaMainSet)
                .HasColumnName("BcaMainSet")
                .HasColumnType("VARCHAR")
                .HasMaxLength(9);
            // REGIONCODE keeps its upper-case name as the column name and is also a VARCHAR
            // limited to 2 characters.
            this.Property(e => e.REGIONCODE)
                .HasColumnName("REGIONCODE")
                .HasColumnType("VARCHAR")
                .HasMaxLength(2);
          
        }
    }
}
