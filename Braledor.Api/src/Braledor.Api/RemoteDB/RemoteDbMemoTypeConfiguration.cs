/*
 * Maps RemoteDbMemo to table AMMO. MemberId, StdDate and Content become VARCHAR columns of 50, 14
 * and 255 characters.
 */
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.RemoteDB
{
    public class RemoteDbMemoTypeConfiguration
        :EntityTypeConfiguration<RemoteDbMemo>
    {
        public RemoteDbMemoTypeConfiguration()
        {

            // Primary Key
            this.ToTable("AMMO");
            // A long key gets identity generation by Entity Framework convention, so inserts leave
            // Id to the database.
            this.HasKey(e => e.Id);

            this.Property(e => e.MemberId).HasColumnName("MemberId").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.StdDate).HasColumnName("StdDate").HasColumnType("VARCHAR").HasMaxLength(14);
            this.Property(e => e.Content).HasColumnName("Content").HasColumnType("VARCHAR").HasMaxLength(255);
        }
    }
}
