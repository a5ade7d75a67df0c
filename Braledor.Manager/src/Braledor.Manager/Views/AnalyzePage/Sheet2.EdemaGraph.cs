/*
 * Draws a horizontal range bar for one measured value, and places a square marker on a body-type
 * image, on an analysis sheet; both are driven by the attributes of XML layout nodes.
 * ParseNodeGraph_Edema resolves the value and its boundary values through ValueToString and builds
 * a ten-row table that pairs value breakpoints with pixel positions. It interpolates the value
 * into a bar length, then paints ruler labels, colored bar segments, white ticks and the value
 * text on the shared _drawGraphics surface. GraphBoundary gathers the same kind of boundary data
 * into one object, either from a twelve-number list or from a node's attributes. Image_Draw turns
 * a type code into one of three image files and one cell of a 3-by-3 marker grid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Drawing;
using Braledor.Api.Model;
using Braledor.Api.GLOBAL_VAR;
using Braledor.Util;
using Braledor.Manager.Properties;
using Braledor.Resources;
using Braledor.Api;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet2
    {
        #region Nested types
        /// <summary>
        /// Holder for one horizontal graph band: its pixel start, top and height, its decimal Min
        /// and Max, and a list of labelled values.
        /// </summary>
        private class Accumulate
        {
            public int StartPosition { get; set; }
            public int TopPosition { get; set; }
            public int Height { get; set; }
            public decimal Min { get; set; }
            public decimal Max { get; set; }

            /// <summary>
            /// The property is get-only and the constructor creates the list, so it is never null
            /// and callers add to it instead of replacing it.
            /// </summary>
            public List<Tuple<decimal, string>> Values { get; }

            public Accumulate()
            {
                Values = new List<Tuple<decimal, string>>();
            }
        }

        /// <summary>
        /// Holder for a vertical graph: start coordinates, the pixel positions of the Min, Low, Top
        /// and Max marks, their decimal values, and a MaxValue.
        /// </summary>
        private class AccumulateVer
        {
            public int StartXPosition { get; set; }
            public int StartYPosition { get; set; }
            public int MinPosition { get; set; }
            public int LowPosition { get; set; }
            public int TopPosition { get; set; }
            public int MaxPosition { get; set; }
            public decimal Min { get; set; }
            public decimal Low { get; set; }
            public decimal Top { get; set; }
            public decimal Max { get; set; }
            public decimal MaxValue { get; set; }
            /// <summary>
            /// Each entry pairs a decimal with three strings and is created empty in the
            /// constructor.
            /// </summary>
            public List<Tuple<decimal, string, string, string>> Values { get; }

            public AccumulateVer()
            {
                Values = new List<Tuple<decimal, string, string, string>>();
            }
        }

        private partial class GraphBoundary
        {
            /// <summary>
            /// Builds a boundary from a flat list in a fixed order: value, min, low, standard, top
            /// and max, then the start, min, low, standard, top and max pixel positions. Any list
            /// whose count is not exactly 12 yields null, so callers must check for null.
            /// </summary>
            public static GraphBoundary CreateGraphBoundary(IReadOnlyList<float> args)
            {
                if (args.Count != 12)
                {
                    return null;
                }

                // The float-to-decimal casts throw OverflowException for NaN, infinity or values
                // out of decimal range. The int casts drop the fraction, so a position of 12.7
                // becomes 12.
                var boundary = new GraphBoundary
                {
                    Value = (decimal)args[0],
                    Min = (decimal)args[1],
                    Low = (decimal)args[2],
                    Standard = (decimal)args[3],
                    Top = (decimal)args[4],
                    Max = (decimal)args[5],
                    StartPosition = (int)args[6],
                    MinPosition = (int)args[7],
                    LowPosition = (int)args[8],
                    StandardPosition = (int)args[9],
                    TopPosition = (int)args[10],
                    MaxPosition = (int)args[11]
                };

                return boundary;
            }

            /// <summary>
            /// Builds a boundary from a graph node's attributes. Pixel positions are parsed
            /// directly, while the value and the limits are named tokens that the sheet resolves.
            /// The limits come from whichever of three sources is present: a comma list, separate
            /// boundary_* attributes, or a name prefix.
            /// </summary>
            public static GraphBoundary CreateGraphBoundary(Sheet2 sheet, XmlAttributeCollection attr)
            {
                // The "value" attribute is required: the collection's indexer returns null for a
                // missing name, so reading .Value then throws.
                string value = attr["value"].Value;
                string boundary = string.Empty;

                if (attr["boundary"] != null)
                {
                    boundary = attr["boundary"].Value;

                }

                // Margin takes the "min" attribute and MinPosition takes "start", and
                // StartPosition is fixed at 0. The value name is wrapped as "{{name}}" because the
                // doubled braces in the format string each yield one brace, and ValueToString
                // resolves that token to a number string.
                var b = new GraphBoundary
                {
                    Margin = int.Parse(attr["min"].Value),
                    StartPosition = 0,
                    MinPosition = int.Parse(attr["start"].Value),
                    LowPosition = int.Parse(attr["low"].Value),
                    TopPosition = int.Parse(attr["top"].Value),
                    MaxPosition = int.Parse(attr["max"].Value),
                    StandardPosition = int.Parse(attr["standard"].Value),

                    Value = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", value))),
                    sGraphType = value
                };

                // A comma in "boundary" means the five limits are written inline, in the order the
                // next comment gives.
                if (boundary.Contains(","))
                {
                    //min, low, std, top, max
                    string[] s = boundary.Split(',');
                    // These are literal numbers parsed with the current culture, not tokens. Fewer
                    // than five entries throws IndexOutOfRangeException.
                    b.Min = decimal.Parse(s[0]);
                    b.Low = decimal.Parse(s[1]);
                    b.Standard = decimal.Parse(s[2]);
                    b.Top = decimal.Parse(s[3]);
                    b.Max = decimal.Parse(s[4]);
                }
                else if (attr["boundary_low"] != null)
                {
                    // Once boundary_low exists, the other four boundary_* attributes are required,
                    // and each one names a value token.
                    string min = attr["boundary_min"].Value;
                    string low = attr["boundary_low"].Value;
                    string std = attr["boundary_std"].Value;
                    string top = attr["boundary_top"].Value;
                    string max = attr["boundary_max"].Value;

                    b.Min = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", min)));
                    b.Low = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", low)));
                    b.Top = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", top)));
                    b.Max = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", max)));
                    // An empty boundary_std leaves Standard at 0, so the midpoint rule further
                    // down fills it in.
                    if (!std.Equals(""))
                    {
                        b.Standard = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", std)));
                    }

                    // Only the exact token names Edema.GradeLow and Edema.GradeTop are divided by
                    // 1000, for example 360 becomes 0.36; every other token is used as resolved.
                    if (low.Equals("Edema.GradeLow"))
                    {
                        b.Low /= 1000;
                    }

                    if (top.Equals("Edema.GradeTop"))
                    {
                        b.Top /= 1000;
                    }
                }
                else
                {
                    // In this last form, "boundary" is a prefix: a prefix P resolves "{{P.Min}}",
                    // "{{P.Low}}" and so on for each of the five limits.
                    b.Min = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", boundary + ".Min")));
                    b.Low = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", boundary + ".Low")));
                    b.Standard = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", boundary + ".Standard")));
                    b.Top = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", boundary + ".Top")));
                    b.Max = decimal.Parse(sheet.ValueToString(string.Format("{{{{{0}}}}}", boundary + ".Max")));
                }

                // A missing or non-positive Standard becomes the midpoint of Low and Top, for
                // example Low 0.36 and Top 0.39 give 0.375.
                if (b.Standard <= 0.0m)
                {
                    b.Standard = (b.Top + b.Low) / 2;
                }

                return b;
            }

            /// <summary>
            /// The private constructor forces every instance through one of the two factories.
            /// </summary>
            private GraphBoundary() { }

            public decimal Min
            { get; set; }

            public decimal Max
            { get; set; }

            public decimal Low
            { get; set; }

            public decimal Top
            { get; set; }

            public decimal Standard
            { get; set; }

            public decimal Value
            { get; set; }

            /// <summary>
            /// Filled from the node's "min" attribute, a pixel value kept apart from the decimal
            /// Min limit.
            /// </summary>
            public int Margin
            { get; set; }

            public int StartPosition
            { get; set; }

            public int MinPosition
            { get; set; }

            public int MaxPosition
            { get; set; }

            public int LowPosition
            { get; set; }

            public int TopPosition
            { get; set; }

            public int StandardPosition
            { get; set; }

            /// <summary>
            /// Keeps the unresolved value name from the "value" attribute, so later code can tell
            /// which measurement this boundary belongs to.
            /// </summary>
            public string sGraphType
            { get; set; }

            /// <summary>
            /// Passes the Min and Max pixel positions and the graph width to GraphWidthToRate and
            /// returns its rate as an int.
            /// </summary>
            public int GraphPercent()
            {
                return GraphWidthToRate(MinPosition, MaxPosition, GraphWidth());
            }

            /// <summary>
            /// Returns GraphWidth with the fraction dropped.
            /// </summary>
            public int GetGraphWidth()
            {
                return (int)GraphWidth();
            }
        }

        #endregion
      
        /// <summary>
        /// Draws one range bar from a graph node and its first child (the ruler). nDivideCount sets
        /// how many of the ten table rows are used, and it must not exceed 10. Any exception that
        /// is not caught locally ends up in the outer handler, which stops drawing and leaves
        /// whatever was already painted.
        /// </summary>
        private void ParseNodeGraph_Edema(XmlNode graphNode, int nDivideCount)
        {
            XmlAttributeCollection graphAttr = graphNode.Attributes;
            // A node without attributes draws nothing.
            if (graphAttr == null) { return; }

            try
            {
                // These four layout attributes are required; a missing one throws straight to the
                // outer handler before anything is drawn.
                int MarginLeft = int.Parse(graphAttr["marginLeft"].Value);
                int MarginTop = int.Parse(graphAttr["marginTop"].Value);
                int GraphTop = int.Parse(graphAttr["graphTop"].Value);
                int Height = int.Parse(graphAttr["height"].Value);
                
                // A value of 1 means the numeric value text is drawn after the bar. Only a missing
                // attribute falls back to this default, because a present but non-numeric one
                // throws FormatException, which escapes to the outer handler.
                int nValueIsDrawText = 1;/* 기본 값 */
                try
                {
                    nValueIsDrawText = (int)int.Parse(graphAttr["IsValueDrawText"].Value);
                }
                catch (NullReferenceException) { };

                Font fnt;

                // Ruler settings (labels, range, fonts, flags) are read from the first child node.
                // A node without children throws here and draws nothing.
                XmlAttributeCollection rulerAttr = graphNode.FirstChild.Attributes;

                string EndText = string.Empty;

                try
                {
                    // Suffix text drawn after the last ruler label; it stays empty when absent.
                    EndText = rulerAttr["end"].Value;
                }
                catch (Exception) { }
                string value = graphAttr["value"].Value;
                string[] arrRange = new string[] { };
                // An optional comma list of percentage labels. When it is present, the ruler shows
                // these labels and the value breakpoints are rescaled from the standard value.
                try { arrRange = rulerAttr["range"].Value.Split(','); } catch (Exception) { }

                bool bIsDisplay = true;
                // With rangeDisplay true, every ruler label is drawn; with it false, only the low,
                // top and topmax labels whose flags below are set are drawn.
                try { bIsDisplay = bool.Parse(rulerAttr["rangeDisplay"].Value); }
                catch (NullReferenceException) { }

                bool bIsValueLowDisplay = false;
                try { bIsValueLowDisplay = bool.Parse(rulerAttr["lowDisplay"].Value); }
                catch (NullReferenceException) { }

                bool bIsValueTopDisplay = false;
                try { bIsValueTopDisplay = bool.Parse(rulerAttr["topDisplay"].Value); }
                catch (NullReferenceException) { }

                bool bIsValueTopMaxDisplay = false;
                try { bIsValueTopMaxDisplay = bool.Parse(rulerAttr["topmaxDisplay"].Value); }
                catch (NullReferenceException) { }

                // The measured value is resolved the same way as the boundaries, and sValue keeps
                // its text in the current culture for the final label.
                float fValue = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", value)));
                string sValue = fValue.ToString(CultureInfo.CurrentCulture);

                SizeF size = new SizeF(0, Height);

                Color clrRectBrush = Color.Empty;
                // A value of exactly zero draws nothing at all, neither ruler nor bar.
                if (fValue == 0)
                {
                    return;
                }

                bool bOver = false;

                string _language = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);

                try
                {
                    // A recognised color name paints every segment in that one color. An unknown
                    // name or a missing attribute leaves Color.Empty, which selects the default
                    // multi-color scheme further down.
                    switch (graphAttr["color"].Value)
                    {
                        case "black":
                            clrRectBrush = Color.Black;
                            break;
                        case "gray":
                            clrRectBrush = Color.Gray;
                            break;
                        case "darkgray":
                            clrRectBrush = Color.DarkGray;
                            break;
                        case "white":
                            clrRectBrush = Color.White;
                            break;
                    }
                }
                catch (NullReferenceException) { }

                string StrImage = string.Empty;

                // The text "▼" switches to marker mode: no filled bar is drawn, only a marker and
                // the value above the bar end.
                try { StrImage = graphAttr["text"].Value; }
                catch (NullReferenceException) { }

                int minBound = int.Parse(graphAttr["min"].Value);

                string bound_min = string.Empty;
                string bound_low = string.Empty;
                string bound_std = string.Empty;
                string bound_top = string.Empty;
                string bound_topmax = string.Empty;
                string bound_max = string.Empty;

                // The f* variables are pixel positions along the bar, and the fB* variables are
                // the matching limits in the value's own units.
                float fMin = 0, fLow = 0, fTop = 0, fTopMax = 0, fMax = 0;

                float fBMin = 0, fBLow = 0, fBStd = 0, fBTop = 0, fBTopMax = 0, fBMax = 0;

                float accu1 = 0.0f;

                // Each row is one breakpoint: column 0 holds the value-domain limit, column 1
                // holds its pixel offset from MarginLeft, and column 2 holds the text drawn on the
                // ruler.
                float[,] Grp = new float[10, 3];

                // The five limits share one try block, so a missing attribute or a failed parse
                // stops reading at that point: limits already read keep their values and the rest
                // stay 0.
                try
                {
                    bound_min = graphAttr["boundary_min"].Value;
                    bound_low = graphAttr["boundary_low"].Value;
                    bound_top = graphAttr["boundary_top"].Value;
                    bound_topmax = graphAttr["boundary_topmax"].Value;
                    bound_max = graphAttr["boundary_max"].Value;

                    fBMin = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", bound_min)));
                    fBLow = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", bound_low)));
                    fBTop = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", bound_top)));
                    fBTopMax = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", bound_topmax)));
                    fBMax = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", bound_max)));
                    // For these edema value names, a limit above 100 is taken as scaled by 1000
                    // and divided back, so 390 becomes 0.39, while limits of 100 or less stay as
                    // they are.
                    if (value.ToUpper().Equals("EDEMA.VALUE") || value.ToUpper().Equals("EDEMA.ARMRIGHTVALUE") || value.ToUpper().Equals("EDEMA.ARMLEFTVALUE") || value.ToUpper().Equals("EDEMA.LEGRIGHTVALUE") || value.ToUpper().Equals("EDEMA.LEGLEFTVALUE") || value.ToUpper().Equals("EDEMA.TRUNKVALUE"))
                    {
                        if (fBMin > 100)
                        {
                            fBMin = fBMin / 1000;
                        }

                        if (fBLow > 100)
                        {
                            fBLow = fBLow / 1000;
                        }

                        if (fBTop > 100)
                        {
                            fBTop = fBTop / 1000;
                        }

                        if (fBTopMax > 100)
                        {
                            fBTopMax = fBTopMax / 1000;
                        }

                        if (fBMax > 100)
                        {
                            fBMax = fBMax / 1000;
                        }
                    }
                }
                catch (Exception) { }

                // The pixel positions min, low, top, topmax and max are required; a missing one
                // ends drawing through the outer handler.
                fMin = float.Parse(graphAttr["min"].Value);
                fLow = float.Parse(graphAttr["low"].Value);
                fTop = float.Parse(graphAttr["top"].Value);
                fTopMax = float.Parse(graphAttr["topmax"].Value);
                fMax = float.Parse(graphAttr["max"].Value);
                try
                {
                    // A missing or unresolvable boundary_std is treated as 0 and replaced just
                    // below.
                    bound_std = graphAttr["boundary_std"].Value;

                    fBStd = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", bound_std)));
                }
                catch (Exception)
                {
                    fBStd = 0;
                }

                // A zero standard becomes 22 for BodyMassIdx.Value, or otherwise the midpoint of
                // the low and top limits, for example 0.36 and 0.39 give 0.375.
                if (fBStd == 0)
                {
                    if (value.Equals("BodyMassIdx.Value"))
                    {
                        fBStd = 22;
                    }
                    else
                    {
                        fBStd = (fBLow + fBTop) / 2;
                    }

                }

                // In program zone 3, except for ApVersion CN0112, the low, top and topmax limits
                // are forced to 0.36, 0.39 and 0.4, and min and max get floors only when they are
                // not positive. fBStd was already computed from the earlier limits and is not
                // recomputed here.
                if (Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3) && !_analysis.Machine.ApVersion.Equals("CN0112"))
                {
                    if (fBMin <= 0)
                    {
                        fBMin = 0.1f;
                    }
                    fBLow = 0.36f;
                    fBTop = 0.39f;
                    fBTopMax = 0.4f;
                    if (fBMax <= 0)
                    {
                        fBMax = 0.999f;
                    }
                }

                // Fills the ten rows in order from the min limit through low, top and topmax to
                // max. Rows 0, 3, 5, 6 and 9 copy a limit and its pixel position, and the other
                // rows are placed evenly between them.
                for (int i = 0; i < Grp.GetLength(0); i++)
                {
                    switch (i)
                    {
                        case 0:
                            {
                                // Row 0 takes its pixel from "start", so fMin here means the start
                                // pixel rather than the "min" attribute read above.
                                fMin = float.Parse(graphAttr["start"].Value);

                                Grp[i, 0] = fBMin;
                                Grp[i, 1] = fMin;

                                if (value.Equals("BodyMassIdx.Value"))
                                {
                                    Grp[i, 0] = fBMin;
                                    Grp[i, 1] = fMin;
                                }
                                else
                                {
                                    Grp[i, 0] = fBMin;
                                    Grp[i, 1] = fMin;
                                }
                            }
                            break;
                        case 1:
                        case 2:
                            {
                                // Rows 1 and 2 split the pixels from 0 to the low position into
                                // thirds, so with a low pixel of 90 they sit at 30 and 60.
                                fMin = 0;
                                fLow = float.Parse(graphAttr["low"].Value);
                                accu1 = (fLow - fMin) / 3;

                                //실제 해당 결과지에 표시될 Y축 간격 값
                                Grp[i, 1] = fMin + accu1 * i;

                                // For a member counted as a kid by analysis date and birthday, the
                                // value breakpoints always split min to low in thirds, even for
                                // BodyMassIdx.Value.
                                if (ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                                {

                                    accu1 = (fBLow - fBMin) / 3;

                                    //실제 해당 결과지에 표시될 X축 간격 값
                                    Grp[i, 0] = fBMin + accu1 * i;
                                }
                                else
                                {
                                    if (value.Equals("BodyMassIdx.Value"))
                                    {

                                        // For adult BodyMassIdx.Value the breakpoints are fixed at
                                        // 10 and 15 instead of thirds.
                                        if (i == 1)
                                            accu1 = 10;
                                        else if (i == 2)
                                            accu1 = 15;

                                        Grp[i, 0] = accu1;
                                    }
                                    else
                                    {
                                        // Example: min 0.30 and low 0.36 give a step of 0.02, so
                                        // the breakpoints are 0.32 and 0.34.
                                        accu1 = (fBLow - fBMin) / 3;

                                        //실제 해당 결과지에 표시될 X축 간격 값
                                        Grp[i, 0] = fBMin + accu1 * i;
                                    }

                                }
                            }
                            break;
                        case 3:
                            {
                                fLow = float.Parse(graphAttr["low"].Value);

                                // Row 3 is the low limit at the low pixel, where a white tick is
                                // drawn later.
                                Grp[i, 0] = fBLow;
                                Grp[i, 1] = fLow;

                            }
                            break;
                        case 4:
                            {
                                fLow = float.Parse(graphAttr["low"].Value);
                                fTop = float.Parse(graphAttr["top"].Value);
                                // Row 4 sits halfway between the low and top pixels, because the
                                // step is half the gap and i - 3 is 1.
                                accu1 = (fTop - fLow) / 2;

                                Grp[i, 1] = fLow + accu1 * (i - 3);

                                if (ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                                {
                                    accu1 = (fBTop - fBLow) / 2;

                                    Grp[i, 0] = fBLow + accu1 * (i - 3);
                                }
                                else
                                {

                                    // For adult BodyMassIdx.Value, the middle breakpoint is the
                                    // standard value (22 unless boundary_std supplies another)
                                    // instead of the halfway point.
                                    if (value.Equals("BodyMassIdx.Value"))
                                    {
                                        accu1 = fBStd;

                                        Grp[i, 0] = accu1;
                                    }
                                    else
                                    {
                                        accu1 = (fBTop - fBLow) / 2;

                                        Grp[i, 0] = fBLow + accu1 * (i - 3);
                                    }
                                }
                            }
                            break;
                        case 5:
                            {
                                fTop = float.Parse(graphAttr["top"].Value);

                                // Row 5 is the top limit; the segment from row 3 to row 5 becomes
                                // the third bar segment.
                                Grp[i, 0] = fBTop;
                                Grp[i, 1] = fTop;

                            }
                            break;
                        case 6:
                            {
                                fTopMax = float.Parse(graphAttr["topmax"].Value);

                                // Row 6 is the topmax limit, which ends the fourth bar segment.
                                Grp[i, 0] = fBTopMax;
                                Grp[i, 1] = fTopMax;

                            }
                            break;
                        case 7:
                        case 8:
                            {
                                // Rows 7 and 8 split both the topmax-to-max value range and the
                                // topmax-to-max pixel range into thirds, using offsets of 1 and 2
                                // from row 6.
                                accu1 = (fBMax - fBTopMax) / 3;
                                float accu2 = (fMax - fTopMax) / 3;

                                if (value.Equals("BodyMassIdx.Value"))
                                {
                                    //실제 해당 결과지에 표시될 X축 간격 값
                                    Grp[i, 0] = fBTopMax + accu1 * (i - 6);
                                }
                                else
                                {
                                    //실제 해당 결과지에 표시될 X축 간격 값
                                    Grp[i, 0] = fBTopMax + accu1 * (i - 6);
                                }

                                //실제 해당 결과지에 표시될 Y축 간격 값
                                Grp[i, 1] = fTopMax + accu2 * (i - 6);
                            }
                            break;
                        case 9:
                            {
                                fMax = float.Parse(graphAttr["max"].Value);

                                // Row 9 is the max limit at the max pixel.
                                Grp[i, 0] = fBMax;
                                Grp[i, 1] = fMax;
                            }
                            break;
                        default:
                            break;
                    }
                }

                int nGrpCount = 0;

                nGrpCount = Grp.GetLength(0);
                // Both branches give nDivideCount, so only the first nDivideCount rows are
                // labelled and searched.
                nGrpCount = Grp.GetLength(0) == nDivideCount ? Grp.GetLength(0) : nDivideCount;

                for (int i = 0; i < nGrpCount; i++)
                {                    
                    // Without a range list, each ruler label is simply that row's value
                    // breakpoint.
                    if (arrRange.Length == 0)
                    {
                        Grp[i, 2] = Grp[i, 0];
                        continue;
                    }
                    else if (i > 0)
                    {
                        /* 그래프 왼쪽 표기 영역 */

                        Grp[i, 2] = float.Parse(arrRange[i - 1]);
                        // With a range list, label i is entry i-1 of the list, and the breakpoint
                        // becomes that percentage of the standard, so a standard of 22 and a label
                        // of 90 give 19.8. The list needs at least nDivideCount - 1 entries.
                        Grp[i, 0] = fBStd * Grp[i, 2] / 100;

                        // Row 0 has no list entry, so once rows 1 and 2 are set, its label is
                        // extrapolated one step below row 1: labels 80 and 90 give 70, and the
                        // breakpoint follows from the standard. This runs only when more than four
                        // rows are used.
                        if (i == 4)
                        {
                            Grp[0, 2] = Grp[1, 2] - (Grp[2, 2] - Grp[1, 2]);
                            Grp[0, 0] = fBStd * Grp[0, 2] / 100;
                        }
                        continue;
                    }
                }

                float gVAL = 0;
                

                // Finds the bar length by piecewise linear interpolation between neighbouring
                // rows. Setting i to 1000 ends the loop once a row matches.
                for (int i = 0; i < nGrpCount; i++)
                {
                    if (i == 0)
                    {
                        // A value at or below the first breakpoint takes the first row's pixel, so
                        // the bar never starts shorter than the start position.
                        if (fValue <= Grp[i, 0])
                        {                            
                            gVAL = Grp[i, 1];
                            i = 1000;
                        }

                        continue;
                    }
                    else if (i == nGrpCount - 1)
                    {
                        // At the last row, any value at or past its breakpoint takes the last
                        // pixel, and a value strictly past it sets bOver.
                        if (fValue >= Grp[i, 0])
                        {
                            if (fValue > Grp[i, 0])
                                bOver = true;
                            gVAL = Grp[i, 1];
                            i = 1000;
                        }
                        else if (fValue < Grp[i, 0])
                        {
                            gVAL = ((fValue - Grp[i - 1, 0]) / (Grp[i, 0] - Grp[i - 1, 0])) * (Grp[i, 1] - Grp[i - 1, 1]) + Grp[i - 1, 1];
                            i = 1000;
                        }

                        continue;
                    }
                    else if (fValue == Grp[i, 0])
                    {
                        gVAL = Grp[i, 1];
                        i = 1000;
                    }
                    else if (fValue < Grp[i, 0])
                    {
                        // Example: rows at 0.36 (pixel 90) and 0.375 (pixel 120) with a value of
                        // 0.37 give 0.01 / 0.015 * 30 + 90 = 110.
                        gVAL = ((fValue - Grp[i - 1, 0]) / (Grp[i, 0] - Grp[i - 1, 0])) * (Grp[i, 1] - Grp[i - 1, 1]) + Grp[i - 1, 1];
                        i = 1000;
                    }

                }

                // The bar spans the interpolated pixel length at the node's height.
                size = new SizeF(gVAL, Height);

                try
                {
                    // A missing ruler font attribute leaves fnt null.
                    fnt = CreateFont(rulerAttr["font"].Value, rulerAttr["textSize"].Value,
                            rulerAttr["textStyle"].Value);
                }
                catch (NullReferenceException)
                {
                    fnt = null;
                }
                
                var blkSolidBrush = new SolidBrush(Color.Black);
                PointF TxtPoint;

                // Ruler labels start at row 1; row 0 gets no label.
                for (int i = 1; i < nGrpCount; i++)
                {
                    string str = Grp[i, 2].ToString(CultureInfo.CurrentCulture);
                    float posX = Grp[i, 1];

                    try
                    {
                        // When "round-off" exists, the label passes through
                        // ConvertFloatingPointData with that number; otherwise the raw text is
                        // shown.
                        double d = double.Parse(rulerAttr["round-off"].Value);
                        str = (ConvertFloatingPointData(str, d)).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (NullReferenceException) { }

                    if (bIsDisplay)
                    {
                        TxtPoint = MeasureString(MarginLeft + (int)posX, MarginTop + 2, str,
                            rulerAttr["textAlignment"].Value, fnt);

                        _drawGraphics.DrawString(str, fnt, blkSolidBrush, TxtPoint);
                    }
                    else
                    {
                        // With rangeDisplay false, only row 3 (low), row 5 (top) and row 6
                        // (topmax) can be labelled, each through its own flag.
                        if ((bIsValueLowDisplay && i == 3) || (bIsValueTopDisplay && i == 5))
                        {
                            TxtPoint = MeasureString(MarginLeft + (int)posX, MarginTop + 2, str,
                            rulerAttr["textAlignment"].Value, fnt);

                            _drawGraphics.DrawString(str, fnt, blkSolidBrush, TxtPoint);
                        }
                        if (bIsValueTopMaxDisplay && i == 6)
                        {
                            TxtPoint = MeasureString(MarginLeft + (int)posX, MarginTop + 2, str,
                            rulerAttr["textAlignment"].Value, fnt);

                            _drawGraphics.DrawString(str, fnt, blkSolidBrush, TxtPoint);
                        }
                    }

                    // After the last label, the end text is drawn right-aligned one segment width
                    // past it, plus 10 more pixels when fewer than ten rows are used.
                    if (i == (nGrpCount - 1))
                    {
                        if (nGrpCount == 10)
                        {
                            TxtPoint = MeasureString(MarginLeft + (int)posX + (int)(Grp[i, 1] - Grp[i - 1, 1]), MarginTop + 2, EndText,
                            "ALIGN_RIGHT",
                            fnt);
                        }
                        else
                        {
                            TxtPoint = MeasureString(MarginLeft + (int)posX + (int)(Grp[i, 1] - Grp[i - 1, 1]) + 10, MarginTop + 2, EndText,
                            "ALIGN_RIGHT",
                            fnt);
                        }

                        _drawGraphics.DrawString(EndText, fnt, blkSolidBrush, TxtPoint);
                    }
                }

                // The bar's top-left corner is at MarginLeft and MarginTop + GraphTop.
                PointF ptLoc = new PointF(MarginLeft, MarginTop + GraphTop);
                var TotalRect = new RectangleF { Location = ptLoc, Size = size };

                if (!StrImage.Equals("▼"))
                {
                    // The whole bar is first filled black, and the segments below are painted over
                    // it.
                    _drawGraphics.FillRectangle(new SolidBrush(Color.Black), TotalRect);
                }


                // The bar is cut into five segments at the start, low, top and topmax pixels. Each
                // later segment is clamped to the width left, so the segments never run past the
                // interpolated end. Example: bar 110, start 20, low 90, top 150 give segments of
                // 20, 70, 20, 0 and 0.
                var GrpLocation = new RectangleF { Location = ptLoc, Size = new SizeF(Grp[0, 1], Height) };
                ptLoc.X += GrpLocation.Width;
                size.Width -= GrpLocation.Width;

                var GrpLocation2 = new RectangleF { Location = ptLoc, Size = new SizeF(Grp[3, 1] - Grp[0, 1], Height) };

                if (GrpLocation2.Width > size.Width)
                {
                    GrpLocation2.Width = size.Width;
                }

                ptLoc.X += GrpLocation2.Width;
                size.Width -= GrpLocation2.Width;

                var GrpLocation3 = new RectangleF { Location = ptLoc, Size = new SizeF(Grp[5, 1] - Grp[3, 1], Height) };

                if (GrpLocation3.Width > size.Width)
                {
                    GrpLocation3.Width = size.Width;
                }

                ptLoc.X += GrpLocation3.Width;
                size.Width -= GrpLocation3.Width;

                var GrpLocation4 = new RectangleF { Location = ptLoc, Size = new SizeF(Grp[6, 1] - Grp[5, 1], Height) };

                if (GrpLocation4.Width > size.Width)
                {
                    GrpLocation4.Width = size.Width;
                }

                ptLoc.X += GrpLocation4.Width;
                size.Width -= GrpLocation4.Width;

                // The fifth segment takes whatever width is left after topmax.
                var GrpLocation5 = new RectangleF { Location = ptLoc, Size = new SizeF(size.Width, Height) };

                // The default scheme paints black, black, dark gray, gray and black, so only the
                // low-to-top and top-to-topmax parts stand out.
                if (clrRectBrush == Color.Empty)
                {

                    if (!StrImage.Equals("▼"))
                    {
                        _drawGraphics.FillRectangle(new SolidBrush(Color.Black), GrpLocation);
                        _drawGraphics.FillRectangle(new SolidBrush(Color.Black), GrpLocation2);
                        _drawGraphics.FillRectangle(new SolidBrush(Color.DarkGray), GrpLocation3);
                        _drawGraphics.FillRectangle(new SolidBrush(Color.Gray), GrpLocation4);
                        _drawGraphics.FillRectangle(new SolidBrush(Color.Black), GrpLocation5);
                    }

                }
                else {

                    if (!StrImage.Equals("▼"))
                    {
                        _drawGraphics.FillRectangle(new SolidBrush(clrRectBrush), GrpLocation);
                        _drawGraphics.FillRectangle(new SolidBrush(clrRectBrush), GrpLocation2
                        );
                        _drawGraphics.FillRectangle(new SolidBrush(clrRectBrush), GrpLocation3
                        );
                        _drawGraphics.FillRectangle(new SolidBrush(clrRectBrush), GrpLocation4
                        );
                        _drawGraphics.FillRectangle(new SolidBrush(clrRectBrush), GrpLocation5);
                    }

                }

                if (_analysis.Machine.MachineCode.Equals("Md") & bOver)
                {
                    var White = new RectangleF { Location = new PointF(GrpLocation5.X + GrpLocation5.Width - 4, ptLoc.Y), Size = new SizeF(1, Height) };
                    if (!StrImage.Equals("▼"))
                    {
                        _drawGraphics.FillRectangle(new SolidBrush(Color.White), White);
                    }
                }



                // One-pixel white ticks, centred on each boundary, mark the low, top and topmax
                // positions. They are drawn even when the bar ends earlier, because zero-width
                // segments keep their positions.
                float iMin = 1.0f;

                var LowT = new RectangleF { Location = new PointF(GrpLocation3.X - iMin / 2, GrpLocation3.Y), Size = new SizeF(iMin, Height) };
                var TopT = new RectangleF { Location = new PointF(GrpLocation3.X - iMin / 2 + GrpLocation3.Width, GrpLocation3.Y), Size = new SizeF(iMin, Height) };
                var TopMax = new RectangleF { Location = new PointF(GrpLocation4.X - iMin / 2 + GrpLocation4.Width, GrpLocation4.Y), Size = new SizeF(iMin, Height) };

                if (!StrImage.Equals("▼"))
                {
                    _drawGraphics.FillRectangle(new SolidBrush(Color.White), LowT);
                    _drawGraphics.FillRectangle(new SolidBrush(Color.White), TopT);
                    _drawGraphics.FillRectangle(new SolidBrush(Color.White), TopMax);
                }

                if (nValueIsDrawText == 1)
                {
                    try
                    {
                        // The graph node's own "end" attribute replaces the ruler's end text and
                        // acts as the value suffix, or is empty when absent.
                        EndText = graphAttr["end"].Value;
                    }
                    catch (Exception) { EndText = string.Empty; }

                    // The value text needs the graph's font, textSize and textStyle; a missing one
                    // ends drawing through the outer handler after the bar is already painted.
                    fnt = CreateFont(graphAttr["font"].Value, graphAttr["textSize"].Value,
                            graphAttr["textStyle"].Value);

                    try
                    {
                        double d = double.Parse(graphAttr["round-off"].Value);
                        sValue = (ConvertFloatingPointData(sValue, d)).ToString(
                    CultureInfo.CurrentCulture);
                    }
                    catch (NullReferenceException)
                    {
                        Console.Write("NullReferenceException");
                        // Without "round-off", the value is converted with 0, unlike the ruler
                        // labels, which stay raw.
                        sValue = (ConvertFloatingPointData(sValue, 0d)).ToString(CultureInfo.CurrentCulture);
                    }

                    sValue = sValue + EndText;

                    // In marker mode, the "▼" glyph is drawn just above the bar end and the value
                    // text higher up, both offset left of the end.
                    if (StrImage.Equals("▼"))
                    {
                        PointF TxtPoint1 = MeasureString(GrpLocation5.X + GrpLocation5.Width - 12, MarginTop + GraphTop - 18,
                            sValue, graphAttr["textAlignment"].Value, fnt);
                        _drawGraphics.DrawString(StrImage, fnt, new SolidBrush(Color.Black), TxtPoint1);


                        PointF TxtPoint2 = MeasureString(GrpLocation5.X + GrpLocation5.Width - 25, MarginTop + GraphTop - 31,
                            sValue, graphAttr["textAlignment"].Value, fnt);
                        _drawGraphics.DrawString(sValue, fnt, new SolidBrush(Color.Black), TxtPoint2);
                    }
                    else
                    {
                        // Otherwise the value text is drawn at the bar end, 4.5 pixels above the
                        // graph top.
                        TxtPoint = MeasureString(GrpLocation5.X + GrpLocation5.Width, MarginTop + GraphTop - 4.5f,
                            sValue, graphAttr["textAlignment"].Value, fnt);
                        _drawGraphics.DrawString(sValue, fnt, new SolidBrush(Color.Black), TxtPoint);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure is only written to the console, so the caller is not told whether
                // the graph was drawn.
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Draws a body-type image chosen by a resolved type code and, for the base image, a "■"
        /// marker at the grid cell for that code. The layout and file name attributes are required
        /// even when nothing is drawn.
        /// </summary>
        private void Image_Draw(XmlNode imageNode)
        {
            XmlAttributeCollection imageAttr = imageNode.Attributes;
            if (imageAttr == null) { return; }

            int nType = 0;
            string filePath = string.Empty;
            string arm = string.Empty;
            string trunk = string.Empty;
            string leg = string.Empty;
            string bodyType = string.Empty;

            int MarginLeft1 = int.Parse(imageAttr["marginLeft"].Value);
            int MarginTop1 = int.Parse(imageAttr["marginTop"].Value);
            int Width = int.Parse(imageAttr["width"].Value);
            int Height = int.Parse(imageAttr["height"].Value);

            arm = imageAttr["fileName1"].Value.ToString();
            trunk = imageAttr["fileName2"].Value.ToString();
            leg = imageAttr["fileName3"].Value.ToString();

            string kind = imageAttr["kind"].Value;

            // Only the kinds FatTypeBaseImage and FatTypeTitleImage are handled; every other kind
            // returns before drawing.
            if (kind.Equals("FatTypeBaseImage") ||
                kind.Equals("FatTypeTitleImage"))
            {
                
                string FatType = imageAttr["type"].Value;

                int FatTypeCode = 0;

                // Codes 1-9 pick fileName1, codes 10-18 pick fileName2 with 9 subtracted, and any
                // other code picks fileName3 with 18 subtracted, so 20 gives fileName3 and type 2.
                FatTypeCode = int.Parse(ValueToString(string.Format("{{{{{0}}}}}", imageAttr["type"].Value)));
                if (FatTypeCode >= 1 && FatTypeCode <= 9)
                {
                    bodyType = arm;
                    nType = FatTypeCode;
                }
                else if (FatTypeCode >= 10 && FatTypeCode <= 18)
                {
                    bodyType = trunk;
                    nType = FatTypeCode - 9;
                }
                else
                {
                    bodyType = leg;
                    nType = FatTypeCode - 18;
                }
            }
            else
            {
                return;
            }

            // Call_DrawImage receives the node and the chosen file name.
            Call_DrawImage(imageNode, bodyType);

            // Only the base image gets the marker; the title image is drawn without one.
            if (kind.Equals("FatTypeBaseImage"))
            {
                int[] accumulateX = new int[3];
                int[] accumulateY = new int[3];
                int nImageX = 0;
                int nImageY = 0;

                String pointString = "■";

                System.Drawing.Font fnt = CreateFont("arial", "12", "bold");
                var blkSolidBrush = new SolidBrush(Color.Black);

                //  JP 예외 처리

                if (_analysis.Machine.ApVersion.Equals("JP0301") && _analysis.Machine.MachineCode.Equals("Mj"))
                {
                    // Fixed cell coordinates: ApVersion JP0301 with machine code Mj uses its own
                    // grid, and every other machine uses the default one.
                    accumulateX = new int[] { 820, 945, 1065 };
                    accumulateY = new int[] { 893, 1004, 1112 };
                }
                else
                {
                    accumulateX = new int[] { 800, 930, 1060 };
                    accumulateY = new int[] { 330, 400, 470 };
                }

                // Types 1-3 fill the first column, 4-6 the second and 7-9 the third; within a
                // column the Y index runs from bottom to top. For example, type 5 lands at (930,
                // 400) on the default grid.
                switch (nType)
                {
                    case 1:
                        nImageX = accumulateX[0];
                        nImageY = accumulateY[2];
                        break;
                    case 2:
                        nImageX = accumulateX[0];
                        nImageY = accumulateY[1];
                        break;
                    case 3:
                        nImageX = accumulateX[0];
                        nImageY = accumulateY[0];
                        break;
                    case 4:
                        nImageX = accumulateX[1];
                        nImageY = accumulateY[2];
                        break;
                    case 5:
                        nImageX = accumulateX[1];
                        nImageY = accumulateY[1];
                        break;
                    case 6:
                        nImageX = accumulateX[1];
                        nImageY = accumulateY[0];
                        break;
                    case 7:
                        nImageX = accumulateX[2];
                        nImageY = accumulateY[2];
                        break;
                    case 8:
                        nImageX = accumulateX[2];
                        nImageY = accumulateY[1];
                        break;
                    case 9:
                        nImageX = accumulateX[2];
                        nImageY = accumulateY[0];
                        break;
                    default:
                        // Codes outside 1-9, such as 0 or results below 1 from fileName3 codes,
                        // land in the top-left cell, the same cell as type 3.
                        nImageX = accumulateX[0];
                        nImageY = accumulateY[0];
                        break;
                }

                PointF pt = new PointF(nImageX, nImageY);

                // The marker is drawn in black 12-point bold Arial, with its string origin at the
                // cell's point.
                _drawGraphics.DrawString(pointString, fnt, blkSolidBrush, pt);
            }
        }
    }
}
