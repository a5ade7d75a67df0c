/*
 * Draws measurement parts of the Japanese result sheet from layout XML nodes. Most node kinds are
 * forwarded to the parser that Sheet_ALL.Parser builds from this sheet's _analysis and
 * _drawGraphics. Two local handlers mark a table cell. Each reads a measured value, picks one of
 * three column offsets from its thresholds, adds that offset to marginLeft and draws the node's
 * text there in black.
 */
using System.Drawing;
using System.Xml;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class SheetJP
    {
        #region "Sheet_ALL 의 파서"

        // Sheet_ALL 에 있는 파서는 이 결과지의 측정값과 그리는 면으로 그것을 쓴다 (Sheet_ALL.Parser)
        private void ParseNodeImpedance(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeImpedance(node);
        private void ParseNodeReactance_BC560M(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeReactance_BC560M(node);
        private void ParseNodePrediction(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodePrediction(node);
        private void ParseNodePhaseAngle_BC560M(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodePhaseAngle_BC560M(node);
        private void ParseNodeFatGrade(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeFatGrade(node);
        private void ParseNodeBodyBalance(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeBodyBalance(node);
        private void ParseNodeBodyBalanceType2(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeBodyBalanceType2(node);
        private void ParseNodeBodyBalanceTypeEdema(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeBodyBalanceTypeEdema(node);
        private void ParseNodeGraphBalance(XmlNode node) => Sheet_ALL.Parser(_analysis, _drawGraphics).ParseNodeGraphBalance(node);

        #endregion

        #region "Edema / Nutritional assessment"

        // graph_balance_edema: 부종(세포외수분비) 판정 표에 표시(text)를 쓴다. value(Edema.*)가 Edema.GradeLow 미만이면 optimal,
        // GradeTop 이하면 boundary, 그보다 크면 over 열 (GradeLow/GradeTop 은 1000 배 값). 재지 않은 값(0)은 쓰지 않는다.
        private void ParseNodeGraphBalanceEdema(XmlNode edemaNode)
        {
            XmlAttributeCollection attributes = edemaNode.Attributes;
            if (attributes == null)
            {
                return;
            }
            // marginLeft, marginTop and the offset attributes must be integer text, or int.Parse
            // throws FormatException.
            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            decimal value = decimal.Parse(ValueToString("{{" + attributes["value"].Value + "}}"));
            // Negative values are skipped as well, not only 0.
            if (value <= 0)
            {
                return;
            }
            // The grade limits are stored as thousandths: GradeLow 380 becomes 0.380, so a value
            // of 0.379 lands in optimal and 0.380 in boundary.
            decimal gradeLow = _analysis.Edema.GradeLow / 1000m;
            decimal gradeTop = _analysis.Edema.GradeTop / 1000m;
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            string text = attributes["text"].Value;

            // gradeTop itself still counts as boundary; only values strictly above it use the over
            // offset.
            if (value < gradeLow)
            {
                // The attribute holds a horizontal offset that moves the text into that column,
                // e.g. marginLeft 100 with optimal 40 draws at 140.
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
            // Values are resolved through ValueToString with the field name wrapped in {{ }}, then
            // parsed as decimals in the current culture.
            decimal value = decimal.Parse(ValueToString("{{" + attributes["value"].Value + "}}"));
            decimal boundaryLow = decimal.Parse(ValueToString("{{" + attributes["boundary_low"].Value + "}}"));
            decimal boundaryTop = decimal.Parse(ValueToString("{{" + attributes["boundary_top"].Value + "}}"));
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            string text = attributes["text"].Value;

            // Both boundaries count as optimal: with boundary_low 10 and boundary_top 12, 10 and
            // 12 are optimal, 9.9 is under and 12.1 is over.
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

            // A missing attribute such as textAlignment throws NullReferenceException, which
            // nothing in this method catches.
            PointF pointer = MeasureString(marginLeft, marginTop, text, attributes["textAlignment"].Value, font);
            _drawGraphics.DrawString(text, font, new SolidBrush(Color.Black), pointer);
        }

        #endregion
    }
}
