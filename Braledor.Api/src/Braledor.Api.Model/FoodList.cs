/*
 * Describes one food in a reference list. Text fields group and name it, followed by decimal
 * figures for Staple, SideDish1, SideDish2, Milk and Fruit, then calories and individual
 * nutrients. FoodListTypeConfiguration maps it to table FoodList.
 */
namespace Braledor.Api.Model
{
    public class FoodList
    {
        public long Id { get; set; }

        public string FoodClass { get; set; }
        public string FoodKindNo { get; set; }
        public string FoodKind { get; set; }
        public string FoodNameNo { get; set; }
        public string FoodName { get; set; }
        public string FoodStuff { get; set; }

        /// <summary>
        /// The first five decimals share their names with the slot suffixes in FoodMenu, where the
        /// same words appear as string columns.
        /// </summary>
        public decimal Staple { get; set; }
        public decimal SideDish1 { get; set; }
        public decimal SideDish2 { get; set; }
        public decimal Milk { get; set; }
        public decimal Fruit { get; set; }
        public decimal Calory { get; set; }
        public decimal Protein { get; set; }
        public decimal Fat { get; set; }
        public decimal Carbohydrate { get; set; }
        public decimal Cholesterol { get; set; }
        public decimal Calcium { get; set; }
        public decimal Iron { get; set; }
        public decimal Kalium { get; set; }
        public decimal VitaminsA { get; set; }
        public decimal VitaminsB1 { get; set; }
        public decimal VitaminsB2 { get; set; }
        public decimal VitaminsC { get; set; }
        public decimal Salt { get; set; }
        public decimal VegetableFiber { get; set; }
    }
}
