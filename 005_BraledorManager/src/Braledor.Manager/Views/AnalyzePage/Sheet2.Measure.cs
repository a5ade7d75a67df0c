using System.Drawing;
using System.Xml;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet2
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

        // reactance: 부위별·주파수별 리액턴스(Ω) 표
        private void ParseNodeReactance(XmlNode reactanceNode)
        {
            XmlAttributeCollection attributes = reactanceNode.Attributes;
            if (attributes == null)
            {
                return;
            }
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            SheetTable.Draw(_drawGraphics, attributes, font, _analysis.Reactance, SheetTable.Segments, value => value.ToString());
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

        // BC560(Md)은 BC560M 과 같은 레이아웃 (ManagerCommon.GetSheetResource: 둘 다 BC510 UI)
        private void ParseNodeReactance_BC560C(XmlNode reactanceNode)
        {
            ParseNodeReactance_BC560M(reactanceNode);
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


        // BC560(Md)은 BC560M 과 같은 레이아웃 (ManagerCommon.GetSheetResource: 둘 다 BC510 UI)
        private void ParseNodePhaseAngle_BC560C(XmlNode phaseAngleNode)
        {
            ParseNodePhaseAngle_BC560M(phaseAngleNode);
        }

        // segmental_phase_angle: 부위별(RA, LA, TR, RL, LL)·주파수별 위상각(°) 표
        private void ParseNodeSegmentalPhaseAngle(XmlNode phaseAngleNode)
        {
            XmlAttributeCollection attributes = phaseAngleNode.Attributes;
            if (attributes == null)
            {
                return;
            }
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            SheetTable.Draw(_drawGraphics, attributes, font, _analysis, SheetTable.PhaseAngleSegments, value => string.Format("{0:0.0}", value));
        }

        // body_low_top_judge: value 가 boundary_low 미만이면 under, boundary_top 초과면 over, 그 사이면 optimal 속성의
        // 번호 N 으로 판정 문구 BodyJudge_indexN 을 쓴다
        private void ParseNodeBodyJudge(XmlNode judgeNode)
        {
            XmlAttributeCollection attributes = judgeNode.Attributes;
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

            string judge;
            if (value < boundaryLow)
            {
                judge = attributes["under"].Value;
            }
            else if (value > boundaryTop)
            {
                judge = attributes["over"].Value;
            }
            else
            {
                judge = attributes["optimal"].Value;
            }

            string text = Properties.Resources.ResourceManager.GetString("BodyJudge_index" + judge);
            PointF pointer = MeasureString(marginLeft, marginTop, text, attributes["textAlignment"].Value, font);
            _drawGraphics.DrawString(text, font, new SolidBrush(Color.Black), pointer);
        }

        #endregion
    }
}
