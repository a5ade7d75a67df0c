using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// 결과지의 부위별 측정값 표 (임피던스, 리액턴스, 부위별 위상각).
    /// 첫 줄에 "Freq" 와 값이 있는 주파수들, 다음 줄부터 부위 이름과 주파수별 값을 쓴다.
    /// 배치(marginLeft, marginTop, gap, textAlignment, 머리줄 아래 선, 부위 이름 옆 선)는 Sheet_ALL.ParseNodePhaseAngle_BC560M 과 같다.
    /// </summary>
    internal static class SheetTable
    {
        // { 표에 쓰는 부위 이름, 값 속성 이름의 앞부분 } : 값 속성 이름 = 앞부분 + 주파수 (예: RightHand50k)
        internal static readonly string[][] Segments =
        {
            new[] { "RA", "RightHand" }, new[] { "LA", "LeftHand" }, new[] { "TR", "Trunk" }, new[] { "RL", "RightFoot" }, new[] { "LL", "LeftFoot" }
        };

        // BC560 계열은 몸통을 따로 재지 않는다 (위상각도 팔다리 사이 값뿐)
        internal static readonly string[][] Limbs =
        {
            new[] { "RA", "RightHand" }, new[] { "LA", "LeftHand" }, new[] { "RL", "RightFoot" }, new[] { "LL", "LeftFoot" }
        };

        // Analysis 의 RA_PHASE_ANGLE_50K 등
        internal static readonly string[][] PhaseAngleSegments =
        {
            new[] { "RA", "RA_PHASE_ANGLE_" }, new[] { "LA", "LA_PHASE_ANGLE_" }, new[] { "TR", "TR_PHASE_ANGLE_" }, new[] { "RL", "RL_PHASE_ANGLE_" }, new[] { "LL", "LL_PHASE_ANGLE_" }
        };

        /// <summary>
        /// A frequency suffix is digits plus K or M in either case, e.g. "50k" or "1M". Property
        /// names with any other suffix after a row prefix are ignored.
        /// </summary>
        private static readonly Regex FrequencyPattern = new Regex("^[0-9]+(K|k|M|m)$", RegexOptions.Singleline);

        /// <summary>
        /// Reads cell values by reflection from properties named prefix + frequency on values, and
        /// turns each into text with format. marginLeft, marginTop and textAlignment are required;
        /// gap defaults to 20.
        /// </summary>
        internal static void Draw(Graphics graphics, XmlAttributeCollection attributes, Font font, object values, string[][] rows, Func<object, string> format)
        {
            int marginLeft = int.Parse(attributes["marginLeft"].Value);
            int marginTop = int.Parse(attributes["marginTop"].Value);
            int gap = attributes["gap"] == null ? 20 : int.Parse(attributes["gap"].Value);
            string alignment = attributes["textAlignment"].Value;
            var brush = new SolidBrush(Color.Black);

            // 어느 부위에서든 값(0 이 아닌)이 있는 주파수만, 낮은 주파수부터
            var frequencies = new List<string>();
            foreach (PropertyInfo property in values.GetType().GetProperties())
            {
                foreach (string[] row in rows.Where(r => property.Name.StartsWith(r[1])))
                {
                    string frequency = property.Name.Substring(row[1].Length);
                    // Convert.ToDecimal turns a null value into 0, so a null property adds no
                    // column. The case-insensitive check keeps only the first spelling found of
                    // "50k" and "50K".
                    if (FrequencyPattern.IsMatch(frequency) && Convert.ToDecimal(property.GetValue(values)) != 0
                        && !frequencies.Contains(frequency, StringComparer.OrdinalIgnoreCase))
                    {
                        frequencies.Add(frequency);
                    }
                }
            }
            // Sorted in kilohertz, so "500k" (500) comes before "1M" (1000).
            frequencies = frequencies.OrderBy(FrequencyInKilohertz).ToList();

            // Upper-casing is for display only. lineEnd is the x after the last header cell, used
            // for the underline length.
            int lineEnd = DrawRow(graphics, font, brush, marginLeft, marginTop, alignment, new[] { "Freq" }.Concat(frequencies.Select(f => f.ToUpper())));

            int lineHeight = marginTop;
            foreach (string[] row in rows)
            {
                lineHeight += gap;
                var cells = new List<string> { row[0] };
                // Uses the spelling recorded above, so every row must expose a property with
                // exactly that name.
                cells.AddRange(frequencies.Select(f => format(values.GetType().GetProperty(row[1] + f).GetValue(values))));
                DrawRow(graphics, font, brush, marginLeft, lineHeight, alignment, cells);
            }

            var pen = new Pen(Color.Black);
            // Header underline 19 below marginTop, ending at lineEnd. The vertical line at +58
            // separates names from values and runs 25 past the last row.
            graphics.DrawLine(pen, alignment.Equals("CENTER") ? marginLeft : marginLeft - 10, marginTop + 19, marginLeft + lineEnd, marginTop + 19);
            graphics.DrawLine(pen, marginLeft + 58, marginTop, marginLeft + 58, lineHeight + 25);
        }

        // 한 줄을 쓰고, 마지막 칸 다음 위치(marginLeft 로부터)를 돌려준다: 첫 칸(이름) 다음은 82(가운데 맞춤은 52), 나머지는 52 간격
        private static int DrawRow(Graphics graphics, Font font, Brush brush, int marginLeft, int top, string alignment, IEnumerable<string> cells)
        {
            bool isCenter = alignment.Equals("CENTER");
            int space = isCenter ? 24 : -5;
            bool isFirst = true;
            foreach (string cell in cells)
            {
                // Without CENTER, cells anchor at -5, 77, 129, …, and four cells return 233.
                // ALIGN_RIGHT anchors the right edge, CENTER the middle, and anything else the
                // left edge.
                float x = marginLeft + space;
                if (alignment.Equals("ALIGN_RIGHT"))
                {
                    x -= graphics.MeasureString(cell, font).Width;
                }
                else if (isCenter)
                {
                    x -= graphics.MeasureString(cell, font).Width / 2;
                }
                graphics.DrawString(cell, font, brush, x, top);
                space += (isFirst && !isCenter) ? 82 : 52;
                isFirst = false;
            }
            return space;
        }

        private static decimal FrequencyInKilohertz(string frequency)
        {
            // Expects a string that matched FrequencyPattern: "50k" gives 50, "1M" gives 1000.
            decimal number = decimal.Parse(frequency.Substring(0, frequency.Length - 1));
            return char.ToUpperInvariant(frequency[frequency.Length - 1]) == 'M' ? number * 1000 : number;
        }
    }
}
