/*
 * Maps FoodKorUserData onto table FoodKorUser for Entity Framework 6. The numeric key u_id is
 * generated by the database. Every other property becomes a non-Unicode VARCHAR column with a
 * fixed maximum length, and each column name matches its property name letter for letter.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.Model
{
    public class FoodKorUserDataTypeConfiguration : EntityTypeConfiguration<FoodKorUserData>
    {
        public FoodKorUserDataTypeConfiguration()
        {
            this.ToTable("FoodKorUser");

            this.HasKey(e => e.u_id);
            // u_id is the identity key; new rows get it from the database on insert, and EF writes
            // it back into the object after SaveChanges.
            this.Property(e => e.u_id).HasColumnName("u_id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

            // HasColumnType("VARCHAR") stores text as non-Unicode characters instead of EF's
            // default nvarchar for strings; HasMaxLength caps each column, here at 50 characters
            // for the member id.
            this.Property(e => e.u_memberid).HasColumnName("u_memberid").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.u_stddate).HasColumnName("u_stddate").HasColumnType("VARCHAR").HasMaxLength(14);
            // u_data allows 5000 characters, u_subCalory 1000 and u_totCalory 500, the widest
            // columns here; u_stddate holds 14, and all the rest hold at most 50.
            this.Property(e => e.u_data).HasColumnName("u_data").HasColumnType("VARCHAR").HasMaxLength(5000);
            this.Property(e => e.u_subCalory).HasColumnName("u_subCalory").HasColumnType("VARCHAR").HasMaxLength(1000);
            this.Property(e => e.u_totCalory).HasColumnName("u_totCalory").HasColumnType("VARCHAR").HasMaxLength(500);
            this.Property(e => e.u_foodCal).HasColumnName("u_foodCal").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.u_actionValue).HasColumnName("u_actionValue").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.u_dayNeedCal).HasColumnName("u_dayNeedCal").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.u_targetCtrl).HasColumnName("u_targetCtrl").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.u_targetTerm).HasColumnName("u_targetTerm").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.u_exercise).HasColumnName("u_exercise").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.u_food).HasColumnName("u_food").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.u_targetCal).HasColumnName("u_targetCal").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.u_action).HasColumnName("u_action").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.u_ctrlCalory).HasColumnName("u_ctrlCalory").HasColumnType("VARCHAR").HasMaxLength(50);
        }
    }
}
