/*
 * Draws circles and describes how a measured value is placed on a banded horizontal bar graph. The
 * nested GraphBoundary class holds five boundary values (Min, Low, Standard, Top, Max) and the
 * drawing position of each band edge. Its static factories fill these from one of four sources: a
 * list of twelve floats, XML attributes resolved through SheetJP.ValueToString, an analysis model,
 * or a fixed waist list chosen by sex. GraphWidth then interpolates the value into a position
 * between the matching pair of band edges. GraphPercent turns that position into a percentage of
 * the span from MinPosition to MaxPosition.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Printing;
using System.Xml;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class SheetJP
    {
        /// <summary>
        /// Uses drawPoint as the top-left corner of a box of size poDrawSize, not as the centre.
        /// With bFill set, it fills the ellipse inscribed in that box and returns early. Otherwise
        /// it outlines the ellipse with a 0.01-wide pen made from the same brush.
        /// </summary>
        public void fuDrawCircle(Graphics drawGraph, Brush drawBrush, SizeF poDrawSize, PointF drawPoint, bool bFill)
        {
            PointF ptePoint = new PointF(drawPoint.X, drawPoint.Y);
            RectangleF recRectangle = new RectangleF(ptePoint, poDrawSize);

            if (bFill)
            {
                drawGraph.FillEllipse(drawBrush, recRectangle);
                return;
            }
            drawGraph.DrawEllipse(new Pen(drawBrush, 0.01f), recRectangle);
        }

        /// <summary>
        /// A holder for start coordinates, band positions, band values and a MaxValue, plus a
        /// four-part tuple list. It has no logic of its own. Values is created once in the
        /// constructor and has no setter, so callers can only add to that one list.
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

            public List<Tuple<decimal, string, string, string>> Values { get; }

            public AccumulateVer()
            {
                Values = new List<Tuple<decimal, string, string, string>>();
            }
        }

        /// <summary>
        /// A smaller holder with a start position, top position, height, min/max range and a list
        /// of value and text pairs. Values is created in the constructor and cannot be replaced.
        /// </summary>
        private class Accumulate
        {
            public int StartPosition { get; set; }

            public int TopPosition { get; set; }

            public int Height { get; set; }

            public decimal Min { get; set; }

            public decimal Max { get; set; }

            public List<Tuple<decimal, string>> Values { get; }

            public Accumulate()
            {
                Values = new List<Tuple<decimal, string>>();
            }
        }

        /// <summary>
        /// Instances come only from the static factories, because the constructor is private.
        /// Boundary values (Min ≤ Low ≤ Standard ≤ Top ≤ Max) are paired with the position of each
        /// edge. Positions may rise or fall from StartPosition, and GraphWidth handles both
        /// directions.
        /// </summary>
        private class GraphBoundary
        {
            public decimal Min { get; set; }

            public decimal Max { get; set; }

            public decimal Low { get; set; }

            public decimal Top { get; set; }

            public decimal Standard { get; set; }

            /// <summary>
            /// The measured value that GraphWidth places on the bar.
            /// </summary>
            public decimal Value { get; set; } = 0;

            /// <summary>
            /// Set only by the XML-based factories, from the "min" attribute. GraphWidth does not
            /// read it.
            /// </summary>
            public int Margin { get; set; }

            /// <summary>
            /// The origin of the bar. Every factory sets it to 0, except the float-list factory,
            /// which takes it from args[6]. It also decides which branch of GraphWidth runs.
            /// </summary>
            public int StartPosition { get; set; } = 0;

            public int MinPosition { get; set; }

            public int MaxPosition { get; set; }

            public int LowPosition { get; set; }

            public int TopPosition { get; set; }

            public int StandardPosition { get; set; }

            /// <summary>
            /// 出力時のグラフの種類
            /// </summary>
            public string sGraphType {get;set;}

            /// <summary>
            /// Returns null unless exactly twelve floats are given. Order: value, Min, Low,
            /// Standard, Top, Max, then StartPosition and the Min, Low, Standard, Top and Max
            /// positions. The float-to-int casts truncate toward zero, so 12.9 becomes 12. Margin
            /// and sGraphType are left unset, and Standard is not given the midpoint fallback the
            /// other factories apply.
            /// </summary>
            public static GraphBoundary CreateGraphBoundary(IReadOnlyList<float> args)
            {
                if (args.Count != 12)
                {
                    return null;
                }

                return new GraphBoundary()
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
            }

            /// <summary>
            /// Reads edge positions from the attributes "min" (stored as Margin), "start" (stored
            /// as MinPosition), "low", "top", "max" and "standard". These must be present and hold
            /// integers, or the parse fails.
            /// </summary>
            public static GraphBoundary CreateGraphBoundary(SheetJP sheet, XmlAttributeCollection attr)
            {
                // The "value" attribute is a key, not a number. It is wrapped in double braces,
                // resolved by sheet.ValueToString, and the result is parsed as a decimal. The raw
                // key is also kept in sGraphType.
                var graphValue = attr["value"].Value;
                var boundaryvalue = string.Empty;
                if (attr["boundary"] != null)
                {
                    boundaryvalue = attr["boundary"].Value;
                }
                var graphBoundary = new GraphBoundary()
                {
                    Margin = int.Parse(attr["min"].Value),
                    StartPosition = 0,
                    MinPosition = int.Parse(attr["start"].Value),
                    LowPosition = int.Parse(attr["low"].Value),
                    TopPosition = int.Parse(attr["top"].Value),
                    MaxPosition = int.Parse(attr["max"].Value),
                    StandardPosition = int.Parse(attr["standard"].Value),
                    Value = Decimal.Parse(sheet.ValueToString("{{" + graphValue + "}}")),
                    sGraphType = graphValue
                };

                // Boundaries come from one of three sources, checked in order. First, a comma list
                // of five literal numbers in Min, Low, Standard, Top, Max order. Second, separate
                // boundary_min/low/std/top/max attributes, each resolved as a key. Third, the
                // boundary key with ".Min", ".Low" and so on appended.
                if (boundaryvalue.Contains(","))
                {
                    var boundary = boundaryvalue.Split(',');

                    graphBoundary.Min = Decimal.Parse(boundary[0]);
                    graphBoundary.Low = Decimal.Parse(boundary[1]);
                    graphBoundary.Standard = Decimal.Parse(boundary[2]);
                    graphBoundary.Top = Decimal.Parse(boundary[3]);
                    graphBoundary.Max = Decimal.Parse(boundary[4]);
                }
                else if (attr["boundary_low"] != null)
                {
                    var boundaryminvalue = attr["boundary_min"].Value;
                    var boundarylowvalue = attr["boundary_low"].Value;
                    var boundarystdvalue = attr["boundary_std"] == null ? string.Empty : attr["boundary_std"].Value;
                    var boundarytopvalue = attr["boundary_top"].Value;
                    var boundarymaxvalue = attr["boundary_max"].Value;

                    graphBoundary.Min = decimal.Parse(sheet.ValueToString("{{" + boundaryminvalue + "}}"));
                    graphBoundary.Low = decimal.Parse(sheet.ValueToString("{{" + boundarylowvalue + "}}"));
                    // A missing boundary_std gives 0, so the midpoint rule below supplies the
                    // Standard value.
                    graphBoundary.Standard = boundarystdvalue == string.Empty ? (decimal)0 : decimal.Parse(sheet.ValueToString("{{" + boundarystdvalue + "}}"));
                    graphBoundary.Top = decimal.Parse(sheet.ValueToString("{{" + boundarytopvalue + "}}"));
                    graphBoundary.Max = decimal.Parse(sheet.ValueToString("{{" + boundarymaxvalue + "}}"));
                }
                else
                {
                    // If no "boundary" attribute exists, boundaryvalue is empty and the keys
                    // become plain ".Min", ".Low" and so on.
                    graphBoundary.Min = decimal.Parse(sheet.ValueToString("{{" + boundaryvalue + ".Min" + "}}"));
                    graphBoundary.Low = decimal.Parse(sheet.ValueToString("{{" + boundaryvalue + ".Low" + "}}"));
                    graphBoundary.Standard = decimal.Parse(sheet.ValueToString("{{" + boundaryvalue + ".Standard" + "}}"));
                    graphBoundary.Top = decimal.Parse(sheet.ValueToString("{{" + boundaryvalue + ".Top" + "}}"));
                    graphBoundary.Max = decimal.Parse(sheet.ValueToString("{{" + boundaryvalue + ".Max" + "}}"));
                }

                // A Standard of zero or less is replaced by the midpoint of Top and Low. For
                // example, Low 18.5 and Top 25 give a Standard of 21.75.
                graphBoundary.Standard = (graphBoundary.Standard > 0) ? graphBoundary.Standard : ((graphBoundary.Top + graphBoundary.Low) / 2);

                return graphBoundary;
            }

            /// <summary>
            /// ウエスト/ヒップ比とVIS-FATとの関係性の折れ線グラフに用いる境界値の作成
            /// </summary>
            /// <param name="sheet">シート</param>
            /// <param name="attr">属性</param>
            /// <param name="analysis">分析</param>
            /// <returns>境界値</returns>
            public static GraphBoundary CreateWhrVsrGraphBoundary(SheetJP sheet, XmlAttributeCollection attr, Braledor.Api.Model.Analysis analysis)
            {
                // The waist/hip ratio is used when it is positive. Otherwise the visceral fat
                // ratio is used when it is positive. Both read their five boundaries from the same
                // analysis entry as the value.
                var whrValue = analysis.WaistHipRatio.Value;
                var rfatValue = (decimal)analysis.VisFatRatio.Value;

                // If neither ratio is positive, the default instance is returned with every field
                // zero. The midpoint rule then keeps Standard at 0, and no attributes are read.
                GraphBoundary graphBoundary = new GraphBoundary();
                if( whrValue > 0 )
                {
                    graphBoundary = new GraphBoundary()
                    {
                        Margin = int.Parse(attr["min"].Value),
                        StartPosition = 0,
                        MinPosition = int.Parse(attr["start"].Value),
                        LowPosition = int.Parse(attr["low"].Value),
                        TopPosition = int.Parse(attr["top"].Value),
                        MaxPosition = int.Parse(attr["max"].Value),
                        StandardPosition = int.Parse(attr["standard"].Value),
                        Value = whrValue,
                        Min = analysis.WaistHipRatio.BoundaryMin,
                        Low = analysis.WaistHipRatio.BoundaryLow,
                        Standard = analysis.WaistHipRatio.BoundaryStandard,
                        Top = analysis.WaistHipRatio.BoundaryTop,
                        Max = analysis.WaistHipRatio.BoundaryMax
                    };
                }
                else if( rfatValue > 0 )
                {
                    graphBoundary = new GraphBoundary()
                    {
                        Margin = int.Parse(attr["min"].Value),
                        StartPosition = 0,
                        MinPosition = int.Parse(attr["start"].Value),
                        LowPosition = int.Parse(attr["low"].Value),
                        TopPosition = int.Parse(attr["top"].Value),
                        MaxPosition = int.Parse(attr["max"].Value),
                        StandardPosition = int.Parse(attr["standard"].Value),
                        Value = rfatValue,
                        Min = analysis.VisFatRatio.BoundaryMin,
                        Low = analysis.VisFatRatio.BoundaryLow,
                        Standard = analysis.VisFatRatio.BoundaryStandard,
                        Top = analysis.VisFatRatio.BoundaryTop,
                        Max = analysis.VisFatRatio.BoundaryMax
                    };
                }

                graphBoundary.Standard = (graphBoundary.Standard > 0) ? graphBoundary.Standard : ((graphBoundary.Top + graphBoundary.Low) / 2);

                return graphBoundary;
            }

            /// <summary>
            /// 男女別のウエスト周囲に用いる境界値の作成
            /// 「メタボ：男85センチ以上、女性90センチ以上」前後の３段階で表記するため
            /// </summary>
            /// <param name="sheet">シート</param>
            /// <param name="attr">属性</param>
            /// <param name="IsMale">男性</param>
            /// <returns>境界値</returns>
            public static GraphBoundary CreateWaistMeasurementGraphBoundary(SheetJP sheet, XmlAttributeCollection attr, bool IsMale )
            {
                // The boundary list is always a comma list here, so the branch below always runs.
                // sGraphType is not set by this factory.
                var graphValue = attr["value"].Value;
                var boundaryvalue = string.Empty;
                if (IsMale )
                {
                    boundaryvalue = "46,70,77,85,124";  //男
                }
                else
                {
                    boundaryvalue = "49,74,82,90,130";  //女
                }

                var graphBoundary = new GraphBoundary()
                {
                    Margin = int.Parse(attr["min"].Value),
                    StartPosition = 0,
                    MinPosition = int.Parse(attr["start"].Value),
                    LowPosition = int.Parse(attr["low"].Value),
                    TopPosition = int.Parse(attr["top"].Value),
                    MaxPosition = int.Parse(attr["max"].Value),
                    StandardPosition = int.Parse(attr["standard"].Value),
                    Value = Decimal.Parse(sheet.ValueToString("{{" + graphValue + "}}"))
                };

                if (boundaryvalue.Contains(","))
                {
                    var boundary = boundaryvalue.Split(',');

                    graphBoundary.Min = Decimal.Parse(boundary[0]);
                    graphBoundary.Low = Decimal.Parse(boundary[1]);
                    graphBoundary.Standard = Decimal.Parse(boundary[2]);
                    graphBoundary.Top = Decimal.Parse(boundary[3]);
                    graphBoundary.Max = Decimal.Parse(boundary[4]);
                }

                // The hard-coded lists give a positive Standard, so this line leaves it unchanged.
                graphBoundary.Standard = (graphBoundary.Standard > 0) ? graphBoundary.Standard : ((graphBoundary.Top + graphBoundary.Low) / 2);

                return graphBoundary;
            }


            private GraphBoundary()
            {
                // インスタンス化を抑制するため
            }

            /// <summary>
            /// Converts the interpolated position into a whole percent of the
            /// MinPosition-to-MaxPosition span. For example, MinPosition 50, MaxPosition 250 and a
            /// position of 150 give 100 / 200 × 100 = 50.
            /// </summary>
            public int GraphPercent()
            {
                return GraphWidthToRate(MinPosition, MaxPosition, GraphWidth());
            }

            /// <summary>
            /// decimal.ToInt32 truncates toward zero, so a position of 157.55 becomes 157.
            /// </summary>
            public int GetGraphWidth()
            {
                return decimal.ToInt32(GraphWidth());
            }

            /// <summary>
            /// Finds the band that holds Value and maps it linearly between that band's two edge
            /// positions. For example, with Standard 20, Top 30, StandardPosition 100 and
            /// TopPosition 200, a Value of 25 gives 5 / 10 × 100 + 100 = 150. Results that land
            /// past the far edge are pulled back by 15.11, and results that land on or before the
            /// near edge are pushed in by 7.55. This keeps interior values off the edges.
            /// </summary>
            public decimal GraphWidth()
            {
                decimal width;

                // Handles a bar whose positions grow away from StartPosition. The else branch
                // handles a bar that runs the other way, using mirrored comparisons with the same
                // offsets.
                if (MaxPosition > StartPosition)
                {
                    // A value at or above Max pins to MaxPosition, and a value at or below Min
                    // pins to MinPosition (see the final else). This applies in both directions.
                    if (Max <= Value)
                    {
                        width = MaxPosition;
                    }
                    else if (Top < Value && Value < Max)
                    {
                        width = (Value - Top) / (Max - Top) * (MaxPosition - TopPosition) + TopPosition;
                        if (width > MaxPosition)
                        {
                            width = MaxPosition - 15.11m;
                        }
                        else if (width <= TopPosition)
                        {
                            width = TopPosition + 7.55m;
                        }
                    }
                    else if (Standard <= Value && Value <= Top)
                    {
                        width = (Value - Standard) / (Top - Standard) * (TopPosition - StandardPosition) + StandardPosition;
                        // Exact matches on Top or Standard snap to that edge's position, before
                        // the offset adjustments can move them.
                        if (Value.Equals(Top))
                        {
                            width = TopPosition;
                        }
                        else if (Value.Equals(Standard))
                        {
                            width = StandardPosition;
                        }
                        else if (width > TopPosition)
                        {
                            width = TopPosition - 15.11m;
                        }
                        else if (width < StandardPosition)
                        {
                            width = StandardPosition + 7.55m;
                        }
                    }
                    else if (Low <= Value && Value < Standard)
                    {
                        width = (Value - Low) / (Standard - Low) * (StandardPosition - LowPosition) + LowPosition;
                        if (Low.Equals(Value))
                        {
                            width = LowPosition;
                        }
                        else if (width > StandardPosition)
                        {
                            width = StandardPosition - 15.11m;
                        }
                        else if (width < LowPosition)
                        {
                            width = LowPosition + 7.55m;
                        }
                    }
                    else if (Min < Value && Value < Low)
                    {
                        // This lowest band interpolates from StartPosition rather than
                        // MinPosition. Its lower clamp is still against MinPosition, so the result
                        // never sits at or below MinPosition.
                        width = (Value - Min) / (Low - Min) * (LowPosition - StartPosition) + StartPosition;
                        if (width > LowPosition)
                        {
                            width = LowPosition - 15.11m;
                        }
                        else if (width <= MinPosition)
                        {
                            width = MinPosition + 7.55m;
                        }
                    }
                    else
                    {
                        width = MinPosition;
                    }
                }
                else
                {
                    // Mirrored case where MaxPosition is not beyond StartPosition. The Top-to-Max
                    // band checks width < MaxPosition first, so an in-band result becomes
                    // MaxPosition − 15.11 before the TopPosition test is reached.
                    if (Max <= Value)
                    {
                        width = MaxPosition;
                    }
                    else if (Top < Value && Value < Max)
                    {
                        width = (Value - Top) / (Max - Top) * (MaxPosition - TopPosition) + TopPosition;
                        if (width < MaxPosition)
                        {
                            width = MaxPosition - 15.11m;
                        }
                        else if (width >= TopPosition)
                        {
                            width = TopPosition + 7.55m;
                        }
                    }
                    else if (Standard <= Value && Value <= Top)
                    {
                        width = (Value - Standard) / (Top - Standard) * (TopPosition - StandardPosition) + StandardPosition;
                        if (Value.Equals(Top))
                        {
                            width = TopPosition;
                        }
                        else if (Value.Equals(Standard))
                        {
                            width = StandardPosition;
                        } 
                        else if (width < TopPosition)
                        {
                            width = TopPosition - 15.11m;
                        }
                        else if (width > StandardPosition)
                        {
                            width = StandardPosition + 7.55m;
                        }
                    }
                    else if (Low <= Value && Value < Standard)
                    {
                        width = (Value - Low) / (Standard - Low) * (StandardPosition - LowPosition) + LowPosition;
                        if (Low.Equals(Value))
                        {
                            width = LowPosition;
                        }
                        else if (width < StandardPosition)
                        {
                            width = StandardPosition - 15.11m;
                        }
                        else if (width > LowPosition)
                        {
                            width = LowPosition + 7.55m;
                        }
                    }
                    else if (Min < Value && Value < Low)
                    {
                        width = (Value - Min) / (Low - Min) * (LowPosition - StartPosition) + StartPosition;
                        if (width < LowPosition)
                        {
                            width = LowPosition - 15.11m;
                        }
                        else if (width >= MinPosition)
                        {
                            width = MinPosition + 7.55m;
                        }
                    }
                    else
                    {
                        width = MinPosition;
                    }
                }
                return width;
            }

            /// <summary>
            /// Returns 0 when the span is zero, which avoids a division by zero, and also when
            /// current equals start. Otherwise it returns (current − start) / (total − start) ×
            /// 100, truncated toward zero. A span of 200 with current 99 past start gives 49.5,
            /// which truncates to 49.
            /// </summary>
            private int GraphWidthToRate(decimal start, decimal total, decimal current)
            {
                var maxRate = total - start;

                if (maxRate.Equals(0m))
                {
                    return 0;
                }

                var now = current - start;
                if (now.Equals(0m))
                {
                    return 0;
                }

                return (int)Math.Truncate(now / maxRate * 100);
            }
        }
    }
}
