using System.Drawing;
using System.Xml;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class SheetJP
    {
        #region "Impedance / Reactance / Prediction"

        // impedance: 부위별·주파수별 임피던스(Ω) 표
        private void ParseNodeImpedance(XmlNode impedanceNode)
        {
            XmlAttributeCollection attributes = impedanceNode.Attributes;
            if (attributes == null)
            {
                return;
            }
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            SheetTable.Draw(_drawGraphics, attributes, font, _analysis.Impedance, SheetTable.Segments, value => value.ToString());
        }

        // BC560M(Mc): 몸통 없이 팔다리 리액턴스 표
        private void ParseNodeReactance_BC560M(XmlNode reactanceNode)
        {
            XmlAttributeCollection attributes = reactanceNode.Attributes;
            if (attributes == null)
            {
                return;
            }
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            SheetTable.Draw(_drawGraphics, attributes, font, _analysis.Reactance, SheetTable.Limbs, value => value.ToString());
        }

        // prediction: value 가 "Vfa" 면 Vfa05Year, Vfa10Year, Vfa15Year, Vfa20Year (5·10·15·20년 뒤 예측값)를 gap 간격으로 가로로 쓴다
        private void ParseNodePrediction(XmlNode predictionNode)
        {
            XmlAttributeCollection attributes = predictionNode.Attributes;
            if (attributes == null)
            {
                return;
            }
            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            int gap = int.Parse(attributes["gap"].Value);
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            SolidBrush brush = new SolidBrush(Color.Black);

            foreach (string years in new[] { "05", "10", "15", "20" })
            {
                string text = ValueToString("{{" + attributes["value"].Value + years + "Year}}");
                PointF pointer = MeasureString(marginLeft, marginTop, text, attributes["textAlignment"].Value, font);
                _drawGraphics.DrawString(text, font, brush, pointer);
                marginLeft += gap;
            }
        }

        // graph_balance_edema: 부종(세포외수분비) 판정 표에 표시(text)를 쓴다. value(Edema.*)가 Edema.GradeLow 미만이면 optimal,
        // GradeTop 이하면 boundary, 그보다 크면 over 열 (GradeLow/GradeTop 은 1000 배 값). 재지 않은 값(0)은 쓰지 않는다.
        private void ParseNodeGraphBalanceEdema(XmlNode edemaNode)
        {
            XmlAttributeCollection attributes = edemaNode.Attributes;
            if (attributes == null)
            {
                return;
            }
            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            decimal value = decimal.Parse(ValueToString("{{" + attributes["value"].Value + "}}"));
            if (value <= 0)
            {
                return;
            }
            decimal gradeLow = _analysis.Edema.GradeLow / 1000m;
            decimal gradeTop = _analysis.Edema.GradeTop / 1000m;
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            string text = attributes["text"].Value;

            if (value < gradeLow)
            {
                marginLeft += int.Parse(attributes["optimal"].Value);
            }
            else if (value <= gradeTop)
            {
                marginLeft += int.Parse(attributes["boundary"].Value);
            }
            else
            {
                marginLeft += int.Parse(attributes["over"].Value);
            }

            PointF pointer = MeasureString(marginLeft, marginTop, text, attributes["textAlignment"].Value, font);
            _drawGraphics.DrawString(text, font, new SolidBrush(Color.Black), pointer);
        }

        // Nutritional_Assessment: 영양 평가(단백질·무기질·체지방) 표에 표시(text)를 쓴다. value 가 boundary_low 미만이면 under,
        // boundary_top 초과면 over, 그 사이면 optimal 열.
        private void ParseNodeNutritionalAssessment(XmlNode assessmentNode)
        {
            XmlAttributeCollection attributes = assessmentNode.Attributes;
            if (attributes == null)
            {
                return;
            }
            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            decimal value = decimal.Parse(ValueToString("{{" + attributes["value"].Value + "}}"));
            decimal boundaryLow = decimal.Parse(ValueToString("{{" + attributes["boundary_low"].Value + "}}"));
            decimal boundaryTop = decimal.Parse(ValueToString("{{" + attributes["boundary_top"].Value + "}}"));
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            string text = attributes["text"].Value;

            if (value < boundaryLow)
            {
                marginLeft += int.Parse(attributes["under"].Value);
            }
            else if (value > boundaryTop)
            {
                marginLeft += int.Parse(attributes["over"].Value);
            }
            else
            {
                marginLeft += int.Parse(attributes["optimal"].Value);
            }

            PointF pointer = MeasureString(marginLeft, marginTop, text, attributes["textAlignment"].Value, font);
            _drawGraphics.DrawString(text, font, new SolidBrush(Color.Black), pointer);
        }

        #endregion
    }
}
