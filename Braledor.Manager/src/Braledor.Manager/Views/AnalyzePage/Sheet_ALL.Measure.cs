/*
 * Adds a way to build a Sheet_ALL that only parses, plus the handlers that draw the impedance,
 * reactance and prediction parts of a result sheet from XML layout nodes. Parser sets only the
 * analysis and the drawing surface, and the handlers here use nothing else from the instance. Each
 * table handler builds a font from the node's attributes. It then passes the whole attribute set
 * to SheetTable.Draw with one value object and a row list. The prediction handler draws its four
 * values itself. A node without attributes draws nothing.
 */
using System.Drawing;
using System.Xml;
using Braledor.Api.Model;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet_ALL
    {
        /// <summary>
        /// Private and empty, so code outside the class gets a parsing instance only through
        /// Parser.
        /// </summary>
        private Sheet_ALL()
        {
        }

        /// <summary>
        /// Sheet2·SheetJP 가 Sheet_ALL 의 파서로 그리도록, 그 결과지의 측정값과 그리는 면만 가진 Sheet_ALL.
        /// (CreateFont, ValueToString, MeasureString 은 세 결과지가 같다)
        /// </summary>
        internal static Sheet_ALL Parser(Analysis analysis, Graphics drawGraphics)
        {
            // Only the analysis and the drawing surface are set; every other field keeps its
            // default value.
            return new Sheet_ALL { _analysis = analysis, _drawGraphics = drawGraphics };
        }

        #region "Impedance / Reactance / Prediction"

        // impedance: 부위별·주파수별 임피던스(Ω) 표
        internal void ParseNodeImpedance(XmlNode impedanceNode)
        {
            XmlAttributeCollection attributes = impedanceNode.Attributes;
            if (attributes == null)
            {
                return;
            }
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            // Segments gives five rows including the trunk; each cell is the value's own ToString,
            // with no rounding and no unit.
            SheetTable.Draw(_drawGraphics, attributes, font, _analysis.Impedance, SheetTable.Segments, value => value.ToString());
        }

        // reactance: 부위별·주파수별 리액턴스(Ω) 표
        internal void ParseNodeReactance(XmlNode reactanceNode)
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
        internal void ParseNodeReactance_BC560M(XmlNode reactanceNode)
        {
            XmlAttributeCollection attributes = reactanceNode.Attributes;
            if (attributes == null)
            {
                return;
            }
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            // Limbs drops the trunk row, so the table has four rows. The vertical line drawn by
            // SheetTable.Draw therefore ends one gap higher than in ParseNodeReactance.
            SheetTable.Draw(_drawGraphics, attributes, font, _analysis.Reactance, SheetTable.Limbs, value => value.ToString());
        }

        // BC560(Md)은 BC560M 과 같은 레이아웃 (ManagerCommon.GetSheetResource: 둘 다 BC510 UI)
        internal void ParseNodeReactance_BC560C(XmlNode reactanceNode)
        {
            // Delegates, so both node names share one drawing path; changing the limb table there
            // changes this one too.
            ParseNodeReactance_BC560M(reactanceNode);
        }

        // prediction: value 가 "Vfa" 면 Vfa05Year, Vfa10Year, Vfa15Year, Vfa20Year (5·10·15·20년 뒤 예측값)를 gap 간격으로 가로로 쓴다
        internal void ParseNodePrediction(XmlNode predictionNode)
        {
            XmlAttributeCollection attributes = predictionNode.Attributes;
            if (attributes == null)
            {
                return;
            }
            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            // gap is required here: a missing attribute throws instead of falling back to 20 as in
            // SheetTable.Draw.
            int gap = int.Parse(attributes["gap"].Value);
            Font font = CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
            SolidBrush brush = new SolidBrush(Color.Black);

            // The two-digit year is appended to the node's value to form the placeholder. For
            // example, value Vfa and 05 give {{Vfa05Year}}. With marginLeft 100 and gap 60, the
            // four texts are anchored at 100, 160, 220 and 280.
            foreach (string years in new[] { "05", "10", "15", "20" })
            {
                string text = ValueToString("{{" + attributes["value"].Value + years + "Year}}");
                // Each anchor goes through MeasureString with the node's textAlignment before
                // drawing, so every value is aligned around its own position.
                PointF pointer = MeasureString(marginLeft, marginTop, text, attributes["textAlignment"].Value, font);
                _drawGraphics.DrawString(text, font, brush, pointer);
                marginLeft += gap;
            }
        }

        #endregion
    }
}
