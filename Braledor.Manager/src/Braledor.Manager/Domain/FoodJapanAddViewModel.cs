/*
 * Holds the state of the food add popup: the three pick lists for class, kind and name, the chosen
 * codes, and one text value per nutrient. Each list and text property raises a change notification
 * when it is assigned, so bound controls refresh whenever a new value is set. The class list comes
 * from SearchFoodClass; the other lists and the nutrient texts are assigned from outside.
 */
using System.Collections.Generic;
using Braledor.Api.Model;
using GalaSoft.MvvmLight;

namespace Braledor.Manager.Domain
{
    /// <summary>
    /// 음식 추가 팝업(JapanFoodAdd)의 뷰 모델: 식품군/종류/이름 목록과 고른 음식의 영양 성분 (입력란과 묶인다).
    /// 종류·이름 목록과 영양 성분은 팝업이 Food API(GetFoodKindList, GetFoodNameList, GetFoodTotal)로 읽어 넣는다.
    /// </summary>
    public class FoodJapanAddViewModel : ViewModelBase
    {
        /// <summary>
        /// The lists start empty rather than null, so bound list controls show no items until a new
        /// list is assigned.
        /// </summary>
        private List<string> _foodClassList = new List<string>();
        private List<string> _foodKindList = new List<string>();
        private List<string> _foodNameList = new List<string>();
        private string _foodKind, _foodName, _foodStuff;
        /// <summary>
        /// Nutrient values are kept as text exactly as shown in the input boxes; no numeric
        /// conversion happens here.
        /// </summary>
        private string _staple, _sideDish1, _sideDish2, _milk, _fruit, _calory, _protein, _fat, _carbohydrate;
        private string _cholesterol, _calcium, _iron, _kalium, _vitaminsA, _vitaminsB1, _vitaminsB2, _vitaminsC, _salt, _vegetableFiber;

        /// <summary>식품군 목록 ("번호. 이름", 번호 1~5 는 JapanFoodList 의 요리 구분과 같다)을 만든다.</summary>
        public void SearchFoodClass()
        {
            // Assigning a new list through the property, rather than adding to the existing one,
            // is what raises the notification the bound control needs.
            FoodClassList = new List<string> { "1. 主食", "2. 副菜", "3. 主菜", "4. 牛乳/乳製品", "5. 果物" };
        }

        /// <summary>
        /// Only assigning a new list notifies; adding to or clearing the current list in place
        /// changes nothing on screen.
        /// </summary>
        public List<string> FoodClassList { get { return _foodClassList; } set { _foodClassList = value; RaisePropertyChanged(nameof(FoodClassList)); } }
        public List<string> FoodKindList { get { return _foodKindList; } set { _foodKindList = value; RaisePropertyChanged(nameof(FoodKindList)); } }
        public List<string> FoodNameList { get { return _foodNameList; } set { _foodNameList = value; RaisePropertyChanged(nameof(FoodNameList)); } }

        /// <summary>고른 음식의 저장된 값 (없으면 null)</summary>
        public FoodList FoodListTotal { get; set; }
        /// <summary>
        /// These three selections are plain properties with no change notification, so setting them
        /// from code does not update bound controls.
        /// </summary>
        public string FoodClass { get; set; }
        public string FoodKindNo { get; set; }
        public string FoodNameNo { get; set; }

        /// <summary>
        /// FoodKind, FoodName and FoodStuff notify on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public string FoodKind { get { return _foodKind; } set { _foodKind = value; RaisePropertyChanged(nameof(FoodKind)); } }
        public string FoodName { get { return _foodName; } set { _foodName = value; RaisePropertyChanged(nameof(FoodName)); } }
        public string FoodStuff { get { return _foodStuff; } set { _foodStuff = value; RaisePropertyChanged(nameof(FoodStuff)); } }
        public string Staple { get { return _staple; } set { _staple = value; RaisePropertyChanged(nameof(Staple)); } }
        public string SideDish1 { get { return _sideDish1; } set { _sideDish1 = value; RaisePropertyChanged(nameof(SideDish1)); } }
        public string SideDish2 { get { return _sideDish2; } set { _sideDish2 = value; RaisePropertyChanged(nameof(SideDish2)); } }
        public string Milk { get { return _milk; } set { _milk = value; RaisePropertyChanged(nameof(Milk)); } }
        public string Fruit { get { return _fruit; } set { _fruit = value; RaisePropertyChanged(nameof(Fruit)); } }
        /// <summary>
        /// Each nutrient property stores whatever string is assigned, null and empty included, and
        /// notifies under its own name.
        /// </summary>
        public string Calory { get { return _calory; } set { _calory = value; RaisePropertyChanged(nameof(Calory)); } }
        public string Protein { get { return _protein; } set { _protein = value; RaisePropertyChanged(nameof(Protein)); } }
        public string Fat { get { return _fat; } set { _fat = value; RaisePropertyChanged(nameof(Fat)); } }
        public string Carbohydrate { get { return _carbohydrate; } set { _carbohydrate = value; RaisePropertyChanged(nameof(Carbohydrate)); } }
        public string Cholesterol { get { return _cholesterol; } set { _cholesterol = value; RaisePropertyChanged(nameof(Cholesterol)); } }
        public string Calcium { get { return _calcium; } set { _calcium = value; RaisePropertyChanged(nameof(Calcium)); } }
        public string Iron { get { return _iron; } set { _iron = value; RaisePropertyChanged(nameof(Iron)); } }
        public string Kalium { get { return _kalium; } set { _kalium = value; RaisePropertyChanged(nameof(Kalium)); } }
        public string VitaminsA { get { return _vitaminsA; } set { _vitaminsA = value; RaisePropertyChanged(nameof(VitaminsA)); } }
        public string VitaminsB1 { get { return _vitaminsB1; } set { _vitaminsB1 = value; RaisePropertyChanged(nameof(VitaminsB1)); } }
        public string VitaminsB2 { get { return _vitaminsB2; } set { _vitaminsB2 = value; RaisePropertyChanged(nameof(VitaminsB2)); } }
        public string VitaminsC { get { return _vitaminsC; } set { _vitaminsC = value; RaisePropertyChanged(nameof(VitaminsC)); } }
        public string Salt { get { return _salt; } set { _salt = value; RaisePropertyChanged(nameof(Salt)); } }
        public string VegetableFiber { get { return _vegetableFiber; } set { _vegetableFiber = value; RaisePropertyChanged(nameof(VegetableFiber)); } }
    }
}
