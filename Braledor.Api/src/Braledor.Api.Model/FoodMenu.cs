/*
 * Holds one menu row for a member. F_MemberId and F_StdDate give the member and a date string, and
 * F_DayIndex is an integer index. Fifteen string slots, in three groups prefixed m_, l_ and d_,
 * each name a Staple, two side dishes, Milk and Fruit, and F_Comment carries free text.
 */
namespace Braledor.Api.Model
{
    public class FoodMenu
    {
        public long Id { get; set; }

        public string F_MemberId { get; set; }
        public string F_StdDate { get; set; }
        public int F_DayIndex { get; set; }

        public string m_Staple { get; set; }
        public string m_SideDish1 { get; set; }
        public string m_SideDish2 { get; set; }
        public string m_Milk { get; set; }
        public string m_Fruit { get; set; }

        public string l_Staple { get; set; }
        public string l_SideDish1 { get; set; }
        public string l_SideDish2 { get; set; }
        public string l_Milk { get; set; }
        public string l_Fruit { get; set; }

        public string d_Staple { get; set; }
        public string d_SideDish1 { get; set; }
        public string d_SideDish2 { get; set; }
        public string d_Milk { get; set; }
        public string d_Fruit { get; set; }

        public string F_Comment { get; set; }
    }
}
