/*
 * Maps the Member entity to the AMEM table, naming each column after its property and fixing
 * column types and lengths. Text fields become VARCHAR columns with a maximum length. Height and
 * the three weight figures become decimals of precision 4, scale 3.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.Model
{
    // 측정 당시의 회원정보 (AMEM)
    public class MemberTypeConfiguration : EntityTypeConfiguration<Member>
    {
        public MemberTypeConfiguration()
        {
            ToTable("AMEM");

            HasKey(e => e.Id);
            // Id is filled by the database on insert through the identity option.
            Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(e => e.MemberId).HasColumnName("MemberId").HasColumnType("VARCHAR").HasMaxLength(50);
            Property(e => e.IdNumber).HasColumnName("IdNumber").HasColumnType("VARCHAR").HasMaxLength(50);
            Property(e => e.Name).HasColumnName("Name").HasColumnType("VARCHAR").HasMaxLength(50);
            Property(e => e.Birthday).HasColumnName("Birthday").HasColumnType("VARCHAR").HasMaxLength(10);
            // Sex, and later Priority and IsKgLb, are single-character columns, so a longer string
            // does not fit.
            Property(e => e.Sex).HasColumnName("Sex").HasColumnType("VARCHAR").HasMaxLength(1);
            Property(e => e.Height).HasColumnName("Height").HasPrecision(4, 3);
            Property(e => e.GroupName).HasColumnName("GroupName").HasColumnType("VARCHAR").HasMaxLength(50);
            // Email allows 320 characters, while the other free-text columns allow 50.
            Property(e => e.Email).HasColumnName("Email").HasColumnType("VARCHAR").HasMaxLength(320);
            Property(e => e.Phone).HasColumnName("Phone").HasColumnType("VARCHAR").HasMaxLength(50);
            Property(e => e.StandardWeight).HasColumnName("StandardWeight").HasPrecision(4, 3);
            Property(e => e.Weight).HasColumnName("Weight").HasPrecision(4, 3);
            Property(e => e.GoalWeight).HasColumnName("GoalWeight").HasPrecision(4, 3);
            // GoalDate, JoinDate and UpdateDate allow 14 characters, the length of the
            // yyyyMMddHHmmss stamps CenterRemoteDbApi writes.
            Property(e => e.GoalDate).HasColumnName("GoalDate").HasColumnType("VARCHAR").HasMaxLength(14);
            Property(e => e.Priority).HasColumnName("Priority").HasColumnType("VARCHAR").HasMaxLength(1);
            Property(e => e.JoinDate).HasColumnName("JoinDate").HasColumnType("VARCHAR").HasMaxLength(14);
            Property(e => e.UpdateDate).HasColumnName("UpdateDate").HasColumnType("VARCHAR").HasMaxLength(14);
            Property(e => e.PlayerGroup).HasColumnName("PlayerGroup").HasColumnType("VARCHAR").HasMaxLength(50);
            Property(e => e.PlayerNumber).HasColumnName("PlayerNumber").HasColumnType("VARCHAR").HasMaxLength(50);
            Property(e => e.PlayerPosition).HasColumnName("PlayerPosition").HasColumnType("VARCHAR").HasMaxLength(50);
            Property(e => e.ACCESSIONNUMBER).HasColumnName("ACCESSIONNUMBER").HasColumnType("VARCHAR").HasMaxLength(50);
            Property(e => e.IsKgLb).HasColumnName("IsKgLb").HasColumnType("VARCHAR").HasMaxLength(1);
        }
    }
}
