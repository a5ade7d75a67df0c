/*
 * Entity Framework fluent mapping of RemoteDbMember onto table RMEM, keyed on MemberId. Each text
 * property becomes a VARCHAR column with a fixed maximum length, and each decimal gets precision 4
 * and scale 3. Column names repeat the property names exactly. Properties not listed here, such as
 * user_activity, IsDel and RecentActivity, fall back to Entity Framework conventions.
 */
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.RemoteDB
{
    public class RemoteDbMemberTypeConfiguration
        :EntityTypeConfiguration<RemoteDbMember>
    {
        /// <summary>
        /// All mapping happens in the constructor, so the rules apply once an instance is added to
        /// a model builder's configurations.
        /// </summary>
        public RemoteDbMemberTypeConfiguration()
        {

            // Primary Key
            this.ToTable("RMEM");
            // The key is a string, so every row needs a distinct, non-null MemberId of at most 50
            // characters.
            this.HasKey(e => e.MemberId);

            // Properties
            this.Property(e => e.MemberId).HasColumnName("MemberId").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.IdNumber).HasColumnName("IdNumber").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.Name).HasColumnName("Name").HasColumnType("VARCHAR").HasMaxLength(50);
            // Birthday is limited to 10 characters, while GoalDate, JoinDate, UpdateDate and
            // SDATE_VALUE below each allow 14.
            this.Property(e => e.Birthday).HasColumnName("Birthday").HasColumnType("VARCHAR").HasMaxLength(10);
            // Sex and Priority are single characters; a longer string breaks the column length
            // when saved.
            this.Property(e => e.Sex).HasColumnName("Sex").HasColumnType("VARCHAR").HasMaxLength(1);
            // Precision 4 with scale 3 leaves one digit before the point, so the column holds
            // values from -9.999 to 9.999: 1.755 fits, but 17.5 exceeds the column. The same bound
            // applies to every decimal mapped here.
            this.Property(e => e.Height).HasColumnName("Height").HasPrecision(4, 3);
            this.Property(e => e.GroupName).HasColumnName("GroupName").HasColumnType("VARCHAR").HasMaxLength(50);
            // Email allows 320 characters, the widest text column in this table.
            this.Property(e => e.Email).HasColumnName("Email").HasColumnType("VARCHAR").HasMaxLength(320);
            this.Property(e => e.Phone).HasColumnName("Phone").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.StandardWeight).HasColumnName("StandardWeight").HasPrecision(4, 3);
            this.Property(e => e.Weight).HasColumnName("Weight").HasPrecision(4, 3);
            this.Property(e => e.GoalWeight).HasColumnName("GoalWeight").HasPrecision(4, 3);
            this.Property(e => e.GoalDate).HasColumnName("GoalDate").HasColumnType("VARCHAR").HasMaxLength(14);
            this.Property(e => e.Priority).HasColumnName("Priority").HasColumnType("VARCHAR").HasMaxLength(1);
            this.Property(e => e.JoinDate).HasColumnName("JoinDate").HasColumnType("VARCHAR").HasMaxLength(14);
            this.Property(e => e.UpdateDate).HasColumnName("UpdateDate").HasColumnType("VARCHAR").HasMaxLength(14);
            this.Property(e => e.PlayerGroup).HasColumnName("PlayerGroup").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.PlayerNumber).HasColumnName("PlayerNumber").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.PlayerPosition).HasColumnName("PlayerPosition").HasColumnType("VARCHAR").HasMaxLength(50);

            // All eight neis_ columns share one shape, VARCHAR of 50 characters with the property
            // name as column name.
            this.Property(e => e.neis_hakyunyear).HasColumnName("neis_hakyunyear").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.neis_gwajungname).HasColumnName("neis_gwajungname").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.neis_gyeyualname).HasColumnName("neis_gyeyualname").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.neis_hakyun).HasColumnName("neis_hakyun").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.neis_hakgwaname).HasColumnName("neis_hakgwaname").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.neis_banname).HasColumnName("neis_banname").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.neis_bancode).HasColumnName("neis_bancode").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.neis_hakbunnumber).HasColumnName("neis_hakbunnumber").HasColumnType("VARCHAR").HasMaxLength(50);

            // ACCESSIONNUMBER is capped at 16 characters.
            this.Property(e => e.ACCESSIONNUMBER).HasColumnName("ACCESSIONNUMBER").HasColumnType("VARCHAR").HasMaxLength(16);
            this.Property(e => e.SDATE_VALUE).HasColumnName("SDATE_VALUE").HasColumnType("VARCHAR").HasMaxLength(14);
            // These measurement columns reuse precision 4 and scale 3, so each is bounded to
            // ±9.999 like Height and Weight.
            this.Property(e => e.SMM_VALUE).HasColumnName("SMM_VALUE").HasPrecision(4, 3);
            this.Property(e => e.SLM_VALUE).HasColumnName("SLM_VALUE").HasPrecision(4, 3);
            this.Property(e => e.LBM_VALUE).HasColumnName("LBM_VALUE").HasPrecision(4, 3);
            this.Property(e => e.TBW_VALUE).HasColumnName("TBW_VALUE").HasPrecision(4, 3);
            this.Property(e => e.WGT_VALUE).HasColumnName("WGT_VALUE").HasPrecision(4, 3);
            this.Property(e => e.WEIGHT_RECOM).HasColumnName("WEIGHT_RECOM").HasPrecision(4, 3);

            // CONTENT allows 255 characters, the same width as the memo table's Content column.
            this.Property(e => e.CONTENT).HasColumnName("CONTENT").HasColumnType("VARCHAR").HasMaxLength(255);

            // Entity Framework reads the value through the getter, so a member whose IsKgLb was
            // never set is saved as "0". Values longer than one character exceed the column.
            this.Property(e => e.IsKgLb).HasColumnName("IsKgLb").HasColumnType("VARCHAR").HasMaxLength(1);
        }
    }
}
