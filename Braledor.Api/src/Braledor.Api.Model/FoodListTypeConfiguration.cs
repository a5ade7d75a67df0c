/*
 * Maps FoodList onto table FoodList for Entity Framework 6. It sets a database-generated Id key,
 * six VARCHAR(50) text columns and nineteen decimal columns, all named after their properties.
 * Each decimal is declared with HasPrecision(4, 3), the same shape used by the AECF and AECW
 * mappings.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace Braledor.Api.Model
{
    public class FoodListTypeConfiguration : EntityTypeConfiguration<FoodList>
    {
        public FoodListTypeConfiguration()
        {
            this.ToTable("FoodList");

            this.HasKey(e => e.Id);
            // Id comes from the database on insert and is copied into the entity by EF after
            // SaveChanges.
            this.Property(e => e.Id).HasColumnName("Id").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

            // FoodKindNo and FoodNameNo are strings capped at 50 characters like the names, so any
            // numbering in them sorts and compares as text, where "10" comes before "9".
            this.Property(e => e.FoodClass).HasColumnName("FoodClass").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.FoodKindNo).HasColumnName("FoodKindNo").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.FoodKind).HasColumnName("FoodKind").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.FoodNameNo).HasColumnName("FoodNameNo").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.FoodName).HasColumnName("FoodName").HasColumnType("VARCHAR").HasMaxLength(50);
            this.Property(e => e.FoodStuff).HasColumnName("FoodStuff").HasColumnType("VARCHAR").HasMaxLength(50);

            // decimal(4,3) allows one digit before the point and three after, so the largest
            // magnitude any column below can hold is 9.999; widening a column's range means
            // changing both the precision here and the table itself.
            this.Property(e => e.Staple).HasColumnName("Staple").HasPrecision(4, 3);
            this.Property(e => e.SideDish1).HasColumnName("SideDish1").HasPrecision(4, 3);
            this.Property(e => e.SideDish2).HasColumnName("SideDish2").HasPrecision(4, 3);
            this.Property(e => e.Milk).HasColumnName("Milk").HasPrecision(4, 3);
            this.Property(e => e.Fruit).HasColumnName("Fruit").HasPrecision(4, 3);
            this.Property(e => e.Calory).HasColumnName("Calory").HasPrecision(4, 3);
            this.Property(e => e.Protein).HasColumnName("Protein").HasPrecision(4, 3);
            this.Property(e => e.Fat).HasColumnName("Fat").HasPrecision(4, 3);
            this.Property(e => e.Carbohydrate).HasColumnName("Carbohydrate").HasPrecision(4, 3);
            this.Property(e => e.Cholesterol).HasColumnName("Cholesterol").HasPrecision(4, 3);
            this.Property(e => e.Calcium).HasColumnName("Calcium").HasPrecision(4, 3);
            this.Property(e => e.Iron).HasColumnName("Iron").HasPrecision(4, 3);
            this.Property(e => e.Kalium).HasColumnName("Kalium").HasPrecision(4, 3);
            this.Property(e => e.VitaminsA).HasColumnName("VitaminsA").HasPrecision(4, 3);
            this.Property(e => e.VitaminsB1).HasColumnName("VitaminsB1").HasPrecision(4, 3);
            this.Property(e => e.VitaminsB2).HasColumnName("VitaminsB2").HasPrecision(4, 3);
            this.Property(e => e.VitaminsC).HasColumnName("VitaminsC").HasPrecision(4, 3);
            this.Property(e => e.Salt).HasColumnName("Salt").HasPrecision(4, 3);
            this.Property(e => e.VegetableFiber).HasColumnName("VegetableFiber").HasPrecision(4, 3);
        }
    }
}
