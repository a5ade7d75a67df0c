/*
 * Draws parts of the Sheet2 result sheet from layout XML nodes onto _drawGraphics. Most node kinds
 * are forwarded to the parser that Sheet_ALL.Parser returns for this sheet's _analysis and
 * _drawGraphics, so both fields must be set before any parse call. The two local handlers read
 * position, font and value attributes from the node. One hands the segmental phase-angle table to
 * SheetTable.Draw; the other compares a measured value with two boundaries to pick a judgement
 * text, then draws it.
 */
using System.Drawing;
using System.Xml;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet2
    {
        #region "Sheet_ALL 의 파서"

        // Sheet_ALL 에 있는 파서는 이 결과지의 측정값과 그리는 면으로 그것을 쓴다 (Sheet_ALL.Parser)
        private void ParseNodeImpedance(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeImpedance(node);
        private void ParseNodeReactance(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeReactance(node);
        private void ParseNodeReactance_BC560M(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeReactance_BC560M(node);
        private void ParseNodeReactance_BC560C(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeReactance_BC560C(node);
        private void ParseNodePrediction(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodePrediction(node);
        private void ParseNodeSpiderSLMType(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeSpiderSLMType(node);
        private void ParseNodeSpiderSLMTypeDetail(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeSpiderSLMTypeDetail(node);
        private void ParseNodeAdominalFatType(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeAdominalFatType(node);
        private void ParseNodePhaseAngle_BC560M(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodePhaseAngle_BC560M(node);
        private void ParseNodeFatGrade(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeFatGrade(node);
        private void ParseNodeBodyBalance(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeBodyBalance(node);
        private void ParseNodeBodyBalanceType2(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeBodyBalanceType2(node);

        #endregion

        #region "Phase angle / Judge"

        // BC560(Md)은 BC560M 과 같은 레이아웃 (ManagerCommon.GetSheetResource: 둘 다 BC510 UI)
        private void ParseNodePhaseAngle_BC560C(XmlNode phaseAngleNode)
        {
            // Delegating keeps BC560C phase-angle nodes on the same drawing path as BC560M, so a
            // change to the BC560M parser affects both.
            ParseNodePhaseAngle_BC560M(phaseAngleNode);
        }

        // segmental_phase_angle: 부위별(RA, LA, TR, RL, LL)·주파수별 위상각(°) 표
        private void ParseNodeSegmentalPhaseAngle(XmlNode phaseAngleNode)
        {
            XmlAttributeCollection attributes = phaseAngleNode.Attributes;
            // A node without attributes, such as a text or comment node, is skipped. After this
            // point every attribute read assumes the attribute exists, and a missing one makes
            // .Value throw NullReferenceException.
            if (attributes == null)
            {
                return;
            }
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            // Each table value is written with one decimal place in the current culture, e.g. 5.46
            // becomes "5.5".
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
            // The attribute text is wrapped in {{ }} before it goes to ValueToString, and the
            // string it returns is parsed as a decimal in the current culture.
            decimal value = decimal.Parse(ValueToString("{{" + attributes["value"].Value + "}}"));
            decimal boundaryLow = decimal.Parse(ValueToString("{{" + attributes["boundary_low"].Value + "}}"));
            decimal boundaryTop = decimal.Parse(ValueToString("{{" + attributes["boundary_top"].Value + "}}"));
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);

            string judge;
            // Both boundaries count as optimal: with boundary_low 18.5 and boundary_top 24.9, a
            // value of 18.5 or 24.9 is optimal, 18.4 is under and 25.0 is over.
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

            // The chosen attribute holds only an index, e.g. "2", so the text comes from the
            // resource key "BodyJudge_index2".
            string text = Properties.Resources.ResourceManager.GetString("BodyJudge_index" + judge);
            PointF pointer = MeasureString(marginLeft, marginTop, text, attributes["textAlignment"].Value, font);
            _drawGraphics.DrawString(text, font, new SolidBrush(Color.Black), pointer);
        }

        #endregion
    }
}
