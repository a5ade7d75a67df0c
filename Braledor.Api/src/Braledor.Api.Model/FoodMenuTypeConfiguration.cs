/*
 * Maps FoodMenu onto table FoodMenu for Entity Framework 6, with a database-generated Id and every
 * string property stored as a non-Unicode VARCHAR column of the same name. The fifteen slot
 * columns share one shape, VARCHAR(50), in three prefix groups. F_DayIndex is the one property not
 * listed, so EF's conventions map it as an int column of the same name.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.Model
{
    public class FoodMenuTypeConfiguration : EntityTypeConfiguration<FoodMenu>
    {
        public FoodMenuTypeConfiguration()
        {
            this.ToTable("FoodMenu");

            this.HasKey(e => e.Id);
            // The database assigns Id on insert, and EF fills it into the object once SaveChanges
            // completes.
            this.Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

            this.Property(e => e.F_MemberId).HasColumnName("F_MemberId").HasColumnType("VARCHAR").HasMaxLength(50);
            // F_StdDate holds at most 14 characters, the same limit as u_stddate in FoodKorUser,
            // so a value copied between the two tables fits either column.
            this.Property(e => e.F_StdDate).HasColumnName("F_StdDate").HasColumnType("VARCHAR").HasMaxLength(14);

            this.Property(e => e.m_Staple).HasColumnName("m_Staple").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.m_SideDish1).HasColumnName("m_SideDish1").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.m_SideDish2).HasColumnName("m_SideDish2").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.m_Milk).HasColumnName("m_Milk").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.m_Fruit).HasColumnName("m_Fruit").HasColumnType("VARCHAR").HasMaxLength(50);

            this.Property(e => e.l_Staple).HasColumnName("l_Staple").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.l_SideDish1).HasColumnName("l_SideDish1").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.l_SideDish2).HasColumnName("l_SideDish2").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.l_Milk).HasColumnName("l_Milk").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.l_Fruit).HasColumnName("l_Fruit").HasColumnType("VARCHAR").HasMaxLength(50);

            this.Property(e => e.d_Staple).HasColumnName("d_Staple").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.d_SideDish1).HasColumnName("d_SideDish1").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.d_SideDish2).HasColumnName("d_SideDish2").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.d_Milk).HasColumnName("d_Milk").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.d_Fruit).HasColumnName("d_Fruit").HasColumnType("VARCHAR").HasMaxLength(50);

            // F_Comment is the widest column, capped at 255 characters; with EF6's default
            // validation on, a longer string makes SaveChanges throw a validation error instead of
            // writing the row.
            this.Property(e => e.F_Comment).HasColumnName("F_Comment").HasColumnType("VARCHAR").HasMaxLength(255);
        }
    }
}
