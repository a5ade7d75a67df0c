/*
 * Draws parts of a printed analysis sheet onto the class's shared _drawGraphics surface, working
 * from XML layout nodes and the current _analysis record. ParseNodeGraph_NewBMI turns a graph
 * node's placeholders into numbers and builds a 13-row table that maps value boundaries to pixel
 * offsets. It interpolates where the measured value falls in that table, fills band rectangles up
 * to that point, and writes the range labels and the value text. VflGraphDraw fills a five-band
 * bar from positions already held in a GraphBoundary. ParseNodeWaistMeasurement adds a chosen
 * waist-limit "text" attribute to its node and passes the node to ParseNodeText, while
 * ParseNodeRangeType picks an under, standard or over caption and draws it.
 */
using System;
using System.Linq;
using System.Xml;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Drawing;
using System.Windows.Controls;
using Braledor.Api.Model;
using Braledor.Api;
using Braledor.Util;

namespace Braledor.Manager.Views.AnalyzePage
{
    using GLOBAL_VAR = Braledor.Api.GLOBAL_VAR;
    //비만종합진단 양식 06 ~ 10 (B15 ~ B19)
    public partial class Sheet_ALL
    {
        //비만도 그래프 --> 보여지는 그래프(계산값 표기 형식 유지)
        private void ParseNodeGraph_NewBMI(XmlNode graphNode, int nDivideCount)
        {
            // A node with no attribute collection draws nothing; every later lookup reads from
            // gAttr or from the first child's attributes.
            XmlAttributeCollection gAttr = graphNode.Attributes;

            if (gAttr == null)
                return;

            // The outer catch covers the whole method, so a missing required attribute or an
            // unparsable number stops drawing at that point and only writes the exception to the
            // console; parts already drawn stay on the sheet.
            try
            {
                // These four layout attributes are required: a missing one throws
                // NullReferenceException, which ends the method in the outer catch.
                int marginLeft = int.Parse(gAttr["marginLeft"].Value);
                int marginTop = int.Parse(gAttr["marginTop"].Value);
                int graphTop = int.Parse(gAttr["graphTop"].Value);
                int height = int.Parse(gAttr["height"].Value);

                // This flag is optional and defaults to 1, which draws the measured value text at
                // the end. Only a missing attribute is tolerated; a non-numeric value throws
                // FormatException into the outer catch.
                int isValueDrawText = 1;
                try
                {
                    isValueDrawText = int.Parse(gAttr["IsValueDrawText"].Value);
                }
                catch (NullReferenceException ex)
                { }
                    
                Font font;
                // The first child node holds the label settings (end, range, display flags, font,
                // round-off, alignment). A graph node with no child makes this line throw into the
                // outer catch.
                XmlAttributeCollection vflAttr = graphNode.FirstChild.Attributes;  // rangeBox

                string end = string.Empty;
                // end is the suffix drawn after the last range label; it stays empty when the
                // child lacks the attribute.
                try
                {
                    end = vflAttr["end"].Value;
                }
                catch (Exception ex)
                {//속도계측은는 해당 값 비어 있는 것으로 추청
                }

                string value = gAttr["value"].Value;
                string[] ranges = new string[] { };
                // When present, the comma-separated range list replaces the computed label values
                // with percentages of the standard value (see the label loop). When absent, the
                // empty array keeps the boundary values.
                try
                {
                    ranges = vflAttr["range"].Value.Split(',');
                }
                catch (Exception ex)
                {//속도계측은는 해당 값 비어 있는 것으로 추정
                }
                // By default every range label is drawn. With rangeDisplay false, lowDisplay and
                // topDisplay each bring back a single label (rows 3 and 5).
                bool rangeDisplay = true;
                try
                {
                    rangeDisplay = Boolean.Parse(vflAttr["rangeDisplay"].Value);
                }
                catch (NullReferenceException ex)
                {
                }
                bool lowDisplay = false;
                try
                {
                    lowDisplay = Boolean.Parse(vflAttr["lowDisplay"].Value);
                }
                catch (NullReferenceException ex)
                {
                }
                bool topDisplay = false;
                try
                {
                    topDisplay = Boolean.Parse(vflAttr["topDisplay"].Value);
                }
                catch (NullReferenceException ex)
                {
                }

                //★OfferJs 형식으로 되여 있는 문자열을 계산된 값으로 변경==>
                float fGdata = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", value)));
                // The format "{{{{{0}}}}}" wraps the attribute in double braces, so
                // "BodyMassIdx.Value" becomes "{{BodyMassIdx.Value}}" before ValueToString
                // resolves it. sGdata keeps the number's text for the value label drawn at the
                // end.
                string sGdata = fGdata.ToString(System.Globalization.CultureInfo.CurrentCulture);

                // The width is replaced later by the interpolated x-offset of the measured value.
                SizeF sGsize = new System.Drawing.SizeF(0, height);

                // Empty stands for "no color or an unrecognised color name" and selects the
                // default black/dark-gray fill later.
                System.Drawing.Color graphColor = System.Drawing.Color.Empty;

                // Set only when the measured value lies strictly above the last boundary row.
                bool isOverWeightGraph = false;    // 비만도 그래프에서 비만 구간에 흰색 세로선 표시를 위해

                // The language code matters only when choosing the default BMI standard below.
                string strLanguage = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag);

                //★추가 되는 색상은 Switch-Case에 추가해 주세요==
                try
                {
                    // Only these four names map to a color; any other name leaves Color.Empty, and
                    // a missing attribute is ignored.
                    switch (gAttr["color"].Value)
                    {
                        case "black": graphColor = System.Drawing.Color.Black; break;
                        case "gray": graphColor = System.Drawing.Color.Gray; break;
                        case "darkgray": graphColor = System.Drawing.Color.DarkGray; break;
                        case "white": graphColor = System.Drawing.Color.White; break;
                    }
                }
                catch (NullReferenceException e)
                { }

                //전체 그래프의 Min 값
                int nGraphMin = int.Parse(gAttr["min"].Value);

                string strLowerBoundOfMin = string.Empty;
                string strLowerBoundOfLow = string.Empty;
                string strLowerBoundOfTop = string.Empty;
                string strLowerBoundOfStd = string.Empty;
                string strLowerBoundOfMax = string.Empty;

                float fMin = 0;                //하위 그래프의 Min 값
                float fLow = 0;                //하위 그래프의 Low값
                float fTop = 0;                //하위 그래프의 Top값
                float fMax = 0;                //하위 그래프의 Max값

                float fLowerBoundOfMin = 0;    //Box Plot 에서 Min값이 들어 있는 칸의 시작점
                float fLowerBoundOfLow = 0;    //Box Plot 에서 low값이 들어 있는 칸의 시작점
                float fStd = 0;              //Standard로 표시되는 수치
                float fLowerBoundOfTop = 0;    //Box Plot 에서 Top값이 들어 있는 칸의 시작점
                float fLowerBoundOfMax = 0;    //Box Plot 에서 Max값이 들어 있는 칸의 시작점

                float fUnitValue = 0;               //구간의 수치 단위값
                float fUnitPixel = 0;               //구간의 좌표 단위값
                float fOutputPoint = 0;             //계산된 값에 해당하는 X좌표

                // Fixed BMI label values for rows 6 to 11, read as index i-6. The first array is
                // used when the adult top boundary is 23, the second when it is 24.
                float[] nBMIIntervals = new float[] { 25, 30, 35, 40, 45, 50, 55 }; //BMI 23이상일때 간격
                float[] nBMIIntervals1 = new float[] { 30, 35, 40, 45, 50, 55, 60 }; //BMI 24이상일때 간격

                // Each row is one boundary: column 0 is the value, column 1 the pixel offset from
                // marginLeft, and column 2 the label shown above it. Row 0 is min, row 3 low, row
                // 5 top and row 12 max; the other rows subdivide between them.
                float[,] arrPoints = new float[13, 3];        // 나눠진 눈금간의 거리 {pixel값, 단위 값, 실제치}

                // The bare catch means that once one boundary fails to resolve, it and every later
                // boundary in this block stay 0.
                try
                {
                    strLowerBoundOfMin = gAttr["boundary_min"].Value;
                    strLowerBoundOfLow = gAttr["boundary_low"].Value;
                    strLowerBoundOfTop = gAttr["boundary_top"].Value;
                    strLowerBoundOfMax = gAttr["boundary_max"].Value;

                    fLowerBoundOfMin = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strLowerBoundOfMin)));
                    fLowerBoundOfLow = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strLowerBoundOfLow)));
                    fLowerBoundOfTop = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strLowerBoundOfTop)));
                    fLowerBoundOfMax = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strLowerBoundOfMax)));
                }
                catch
                {
                }

                // min, low, top and max are pixel offsets along the bar, not values; they end up
                // in column 1 of the table.
                fMin = float.Parse(gAttr["min"].Value);
                fLow = float.Parse(gAttr["low"].Value);
                fTop = float.Parse(gAttr["top"].Value);
                fMax = float.Parse(gAttr["max"].Value);

                // boundary_std is optional. If it is missing or unparsable, fStd becomes 0, which
                // triggers the default below.
                try
                {
                    strLowerBoundOfStd = gAttr["boundary_std"].Value;
                    fStd = float.Parse(ValueToString(string.Format("{{{{{0}}}}}", strLowerBoundOfStd)));
                }
                catch
                {
                    fStd = 0;
                }

                //표준값이 없을 경우 기본 표준값 설정
                if (fStd == 0)
                {
                    // For BMI, the default standard is 21 for a non-male record with language KR
                    // and 22 otherwise. For other values it is the midpoint of the low and top
                    // boundaries: for example 18.5 and 25 give 21.75.
                    if (value.Equals("BodyMassIdx.Value"))
                    {
                        if (!Braledor.Io.IoCommon.IsMale(_analysis.Gender) && strLanguage.Equals("KR"))
                            fStd = 21;
                        else
                            fStd = 22;
                    }
                    else
                    {
                        fStd = (fLowerBoundOfLow + fLowerBoundOfTop) / 2;
                    }
                }

                // For an adult BMI, a top boundary ending in .9 is raised by 0.1. For example,
                // 22.9 gives 229 % 10 ≈ 9 and becomes about 23, the value the interval table check
                // for rows 6 to 11 looks for. Math.Round absorbs float error such as 8.99998.
                if (value.Equals("BodyMassIdx.Value") && !ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday)
                    && Math.Round((double)(fLowerBoundOfTop * 10 % 10)) == 9)
                {
                    fLowerBoundOfTop += 0.1f;
                }

                #region 구간별 경계값과 좌표 산출==>
                // Builds columns 0 and 1 of each row; the switch decides which boundary or
                // subdivision each row holds.
                for (int i = 0; i < arrPoints.GetLength(0); i++)
                {
                    switch (i)
                    {
                        case 0:
                            // Row 0 takes its pixel offset from the "start" attribute, not from
                            // "min", and overwrites fMin with it.
                            fMin = float.Parse(gAttr["start"].Value);
                            arrPoints[i, 0] = fLowerBoundOfMin;
                            arrPoints[i, 1] = fMin;
                            break;
                        case 1:
                        case 2:
                            // Rows 1 and 2 split pixels 0..low into thirds; with low = 90 they sit
                            // at 30 and 60. Their values split min..low into thirds, except for an
                            // adult BMI, which uses fixed values 10 and 15.
                            fMin = 0;
                            fLow = float.Parse(gAttr["low"].Value);
                            fUnitPixel = (fLow - fMin) / 3;
                            arrPoints[i, 1] = fMin + fUnitPixel * i;

                            if (ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                            {
                                fUnitValue = (fLowerBoundOfLow - fLowerBoundOfMin) / 3;
                                arrPoints[i, 0] = fLowerBoundOfMin + fUnitValue * i;
                            }
                            else if (value.Equals("BodyMassIdx.Value"))
                            {
                                if (i == 1)
                                    fUnitValue = 10;
                                else if (i == 2)
                                    fUnitValue = 15;
                                arrPoints[i, 0] = fUnitValue;
                            }
                            else
                            {
                                fUnitValue = (fLowerBoundOfLow - fLowerBoundOfMin) / 3;
                                arrPoints[i, 0] = fLowerBoundOfMin + fUnitValue * i;
                            }
                            break;
                        // Row 3 is the low boundary at the "low" pixel offset.
                        case 3:
                            fLow = float.Parse(gAttr["low"].Value);
                            arrPoints[i, 0] = fLowerBoundOfLow;
                            arrPoints[i, 1] = fLow;
                            break;
                        // Row 4 sits at the pixel midpoint between low and top. An adult BMI puts
                        // the standard value there; other cases use the midpoint of the low and
                        // top boundaries, for example 18.5 and 25 give 21.75.
                        case 4:
                            fLow = float.Parse(gAttr["low"].Value);
                            fTop = float.Parse(gAttr["top"].Value);
                            fUnitPixel = (fTop - fLow) / 2;
                            arrPoints[i, 1] = fLow + fUnitPixel * (i - 3);

                            if (ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                            {
                                fUnitValue = (fLowerBoundOfTop - fLowerBoundOfLow) / 2;
                                arrPoints[i, 0] = fLowerBoundOfLow + fUnitValue * (i - 3);
                            }
                            else if (value.Equals("BodyMassIdx.Value"))
                            {
                                fUnitValue = fStd;
                                arrPoints[i, 0] = fUnitValue;
                            }
                            else
                            {
                                fUnitValue = (fLowerBoundOfTop - fLowerBoundOfLow) / 2;
                                arrPoints[i, 0] = fLowerBoundOfLow + fUnitValue * (i - 3);
                            }
                            break;
                        case 5:
                            fTop = float.Parse(gAttr["top"].Value);
                            arrPoints[i, 0] = fLowerBoundOfTop;
                            arrPoints[i, 1] = fTop;
                            break;
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                            // Rows 6 to 11 divide top..max into sevenths for both value and pixel,
                            // and row 12 completes the seventh step. With top 25 and max 55, the
                            // step is 30/7 ≈ 4.29, so row 6 = 29.29. The adult BMI tables override
                            // only the values; the pixel spacing stays even.
                            fUnitValue = (fLowerBoundOfMax - fLowerBoundOfTop) / 7;
                            fUnitPixel = (fMax - fTop) / 7;

                            if (value.Equals("BodyMassIdx.Value"))
                            {
                                if (fLowerBoundOfTop == 23 && !ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                                    arrPoints[i, 0] = nBMIIntervals[i - 6];
                                else if (fLowerBoundOfTop == 24 && !ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                                    arrPoints[i, 0] = nBMIIntervals1[i - 6];
                                else
                                    arrPoints[i, 0] = fLowerBoundOfTop + fUnitValue * (i - 5);
                            }
                            else
                            {
                                arrPoints[i, 0] = fLowerBoundOfTop + fUnitValue * (i - 5);
                            }

                            arrPoints[i, 1] = fTop + fUnitPixel * (i - 5);
                            break;
                        case 12:
                            arrPoints[i, 0] = fLowerBoundOfMax;
                            arrPoints[i, 1] = fMax;
                            break;
                    }
                }
                #endregion

                #region  그래프에 표시되는 하위 칸의 단위들을 산출==>
                int nDividedSection = arrPoints.GetLength(0);
                // nDivideCount sets how many rows the label and interpolation loops use, and the
                // last of those rows acts as the maximum. A count above 13 throws
                // IndexOutOfRangeException into the outer catch.
                nDividedSection = (arrPoints.GetLength(0) == nDivideCount) ? arrPoints.GetLength(0) : nDivideCount;    //nDivideCount : 배열 수를 강제로 조정할 시 사용

                // Fills column 2 with the labels. Without ranges, a label equals the row's value.
                // With ranges, row i ≥ 1 takes ranges[i-1] as a percentage, and its value becomes
                // fStd·pct/100: for example fStd 22 and "90" give 19.8.
                for (int i = 0; i < nDividedSection; i++)
                {
                    if (ranges.Length == 0)
                        arrPoints[i, 2] = arrPoints[i, 0];
                    //비만도 그래프는 앞의 29까지만 동일하되 그 이후는 각각의 값을 표시해 줘야 하기 때문에 else문은 타지 않도록 index 1 설정
                    else if (i > 0)  
                    {
                        arrPoints[i, 2] = float.Parse(ranges[i - 1]);
                        arrPoints[i, 0] = fStd * arrPoints[i, 2] / 100;

                        // Once rows 1 and 2 hold percentages, row 0 is extrapolated one step below
                        // them. For example 90 and 100 give 80, so its value becomes 17.6 at fStd
                        // 22. This needs more than four rows in use.
                        if(i==4)
                        {
                            arrPoints[0, 2] = arrPoints[1, 2] - (arrPoints[2, 2] - arrPoints[1, 2]);
                            arrPoints[0, 0] = fStd * arrPoints[0, 2] / 100;
                        }
                    }
                }
                #endregion

                #region  수치값이 표시될 x좌표를 산출==>
                // Finds the first row whose value is at or above fGdata and interpolates the pixel
                // linearly from the previous row; setting i = 1000 ends the loop. Example: rows
                // (18.5 → px 90) and (21.75 → px 120) with fGdata 20 give 1.5/3.25·30 + 90 ≈
                // 103.8. Values below row 0 or above the last row clamp to those rows' pixels.
                for (int i = 0; i < nDividedSection; i++)
                {
                    if (i == 0)
                    {
                        //Min 이하일 경우
                        if (fGdata <= arrPoints[i, 0])
                        {
                            fOutputPoint = arrPoints[i, 1];

                            //종료조건식
                            i = 1000;
                        }
                    }
                    else if (i == nDividedSection - 1)
                    {
                        //Max 이상일 경우
                        if (fGdata >= arrPoints[i, 0])
                        {
                            // A value exactly equal to the last boundary clamps without setting
                            // the overweight flag.
                            if (fGdata > arrPoints[i, 0])
                                isOverWeightGraph = true;

                            fOutputPoint = arrPoints[i, 1];

                            //종료조건식
                            i = 1000;
                        }
                        //Min,Max 사이일 경우
                        else if (fGdata < arrPoints[i, 0])
                        {
                            fOutputPoint = ((fGdata - arrPoints[i - 1, 0]) / (arrPoints[i, 0] - arrPoints[i - 1, 0]))
                                         * (arrPoints[i, 1] - arrPoints[i - 1, 1]) + arrPoints[i - 1, 1];

                            //종료조건식
                            i = 1000;
                        }
                    }
                    else
                    {
                        //해당 값이 경계값일 경우
                        if (fGdata == arrPoints[i, 0])
                        {
                            fOutputPoint = arrPoints[i, 1];
                            //종료조건식
                            i = 1000;
                        }
                        else if (fGdata < arrPoints[i, 0])
                        {
                            fOutputPoint = ((fGdata - arrPoints[i - 1, 0]) / (arrPoints[i, 0] - arrPoints[i - 1, 0]))
                                         * (arrPoints[i, 1] - arrPoints[i - 1, 1]) + arrPoints[i - 1, 1];

                            //종료조건식
                            i = 1000;
                        }
                    }
                }
                #endregion

                //★Size객체는 Width == 표출되는 Graph의 최대치 값으로 설정됨.
                sGsize = new System.Drawing.SizeF(fOutputPoint, height);

                //Sheet에 설정된 글씨 type으로 Font 설정==>
                try
                {
                    // Only missing font attributes are tolerated; in that case the font stays null
                    // and is passed as is to the label drawing below.
                    font = CreateFont(vflAttr["font"].Value, vflAttr["textSize"].Value, vflAttr["textStyle"].Value);
                }
                catch (NullReferenceException e)
                {
                    font = null;
                }

                SolidBrush PointBrush = new SolidBrush(System.Drawing.Color.Black);

                System.Drawing.PointF boundaryLocation;

                //★그래프안에 표시되는 항목론 End에 해당 하는 값임
                #region Graph 영역에 표시할 값==>
                for (int i = 1; i < nDividedSection; i++)
                {
                    string tempStr = arrPoints[i,2].ToString(System.Globalization.CultureInfo.CurrentCulture);;    //arrPoints[i-1 아닌 i 그 이유는 i-1=Min i=Low]
                    float locX = arrPoints[i, 1];    //graph에 표시되는 x좌표

                    try
                    {
                        // round-off is optional and leaves the label unrounded when missing; a
                        // non-numeric value throws into the outer catch.
                        double nPoint = double.Parse(vflAttr["round-off"].Value); //<rangeBox name="range" round-off="1" rangeDisplay="False" topDisplay="False" lowDisplay="False" ...
                        tempStr = ConvertFloatingPointData(tempStr, nPoint).ToString(System.Globalization.CultureInfo.CurrentCulture);
                    }
                    catch (NullReferenceException e)
                    { }

                    //표시할의 구간중 Max에 해당되는 Text의 출력 방법==>
                    if (rangeDisplay)
                    {
                        // The rangeBox child must carry textAlignment whenever a label is drawn.
                        boundaryLocation = MeasureString(marginLeft + (int)locX, marginTop + 2, tempStr, vflAttr["textAlignment"].Value, font);
                        _drawGraphics.DrawString(tempStr, font, PointBrush, boundaryLocation);
                    }
                    else if (lowDisplay && i == 3 || topDisplay && i == 5)
                    {
                        boundaryLocation = MeasureString(marginLeft + (int)locX, marginTop + 2, tempStr, vflAttr["textAlignment"].Value, font);
                        _drawGraphics.DrawString(tempStr, font, PointBrush, boundaryLocation);
                    }
                    
                    //표시할 구간중 Max에 해당되는 Text의 출력 방법==>
                    if (i == nDividedSection - 1)
                    {
                        // After the last row, the end suffix is placed one segment width further
                        // right, plus 10 pixels unless exactly 10 rows are in use. With last
                        // pixels 270 and 300 it lands at marginLeft + 330 (+10).
                        if (nDividedSection == 10)
                            boundaryLocation = MeasureString(marginLeft + (int)(locX) + (int)(arrPoints[i, 1] - arrPoints[i - 1, 1]), marginTop + 2, end, "ALIGN_RIGHT", font);
                        else
                            boundaryLocation = MeasureString(marginLeft + (int)(locX) + (int)(arrPoints[i, 1] - arrPoints[i - 1, 1]) + 10, marginTop + 2, end, "ALIGN_RIGHT", font);

                        _drawGraphics.DrawString(end, font, PointBrush, boundaryLocation);
                    }
                }
                #endregion

                //Min값이 표시되는 칸을 표시하기 위해 좌표값==>
                PointF rectLocation = new PointF(marginLeft, marginTop + graphTop);
                // The whole bar up to the measured value is first painted black; the band
                // rectangles below then repaint it piece by piece.
                RectangleF rectMin = new RectangleF(rectLocation, sGsize);

                _drawGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.Black), rectMin);

                //실제 Graph Size를 표시하기 위해 측정값에서 출력된 Min 칸의 Size값을 차감==>
                RectangleF rectSizeForMin = 
                    new RectangleF(rectLocation, new System.Drawing.SizeF(arrPoints[0, 1], height));

                // From here, sGsize.Width tracks the bar length still left to paint. Each band is
                // cut to that remainder.
                rectLocation.X += rectSizeForMin.Width;
                sGsize.Width -= rectSizeForMin.Width;

                //Low값이 표시되는 칸을 표시하기 위해 좌표값
                RectangleF rectLow = new RectangleF(rectLocation, 
                    new System.Drawing.SizeF(arrPoints[3, 1] - arrPoints[0, 1], height));

                // A band at least as long as the remainder is cut to the remainder. Example:
                // output 100 and row-0 pixel 20 leave 80. With row 3 at 90, the low band is 70,
                // leaving 10. The top band (row 5 at 150, so 60) is cut to 10, and the max band
                // gets 0.
                rectLow.Width = (sGsize.Width - rectLow.Width <= 0) ? sGsize.Width : rectLow.Width;
                rectLocation.X += rectLow.Width;
                sGsize.Width -= rectLow.Width;

                //Top값이 표시되는 칸을 표시하기 위해 좌표값
                RectangleF rectTop = new RectangleF(rectLocation, 
                    new System.Drawing.SizeF(arrPoints[5, 1] - arrPoints[3, 1], height));

                rectTop.Width = (sGsize.Width - rectTop.Width <= 0) ? sGsize.Width : rectTop.Width;
                rectLocation.X += rectTop.Width;
                sGsize.Width -= rectTop.Width;

                //Max값이 표시되는 칸을 표시하기 위해 좌표값
                RectangleF rectMax = new RectangleF(rectLocation, new System.Drawing.SizeF(sGsize.Width, height));

                #region rect예 대한 설명==>
                //★추가색상은 Switch-Case 에 추가해 주세요==
                if (graphColor == System.Drawing.Color.Empty)
                {
                    // With no configured color, only the low-to-top band is dark gray and the rest
                    // is black. A configured color fills all four bands the same.
                    _drawGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.Black), rectSizeForMin);
                    _drawGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.Black), rectLow);
                    _drawGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.DarkGray), rectTop);
                    _drawGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.Black), rectMax);
                }
                else
                {
                    _drawGraphics.FillRectangle(new SolidBrush(graphColor), rectSizeForMin);
                    _drawGraphics.FillRectangle(new SolidBrush(graphColor), rectLow);
                    _drawGraphics.FillRectangle(new SolidBrush(graphColor), rectTop);
                    _drawGraphics.FillRectangle(new SolidBrush(graphColor), rectMax);
                }
                #endregion

                //측정장치가 비만 전신측정일 경우
                if (_analysis.Machine.MachineCode.Equals("Md") & isOverWeightGraph)
                {
                    // For machine code "Md" above the last boundary, a 1-pixel white line is drawn
                    // 4 pixels before the bar's end.
                    rectMin = new RectangleF(new PointF(rectMax.X + rectMax.Width - 4, rectLocation.Y), new SizeF(1, height));
                    _drawGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.White), rectMin);
                }

                //비만도 그래프 하위에 표시될 수치를 출력
                if (isValueDrawText == 1)
                {
                    // The value label uses the graph node's own end, font and round-off
                    // attributes, not the child's. A missing end gives no suffix.
                    try
                    {
                        end = gAttr["end"].Value;
                    }
                    catch (Exception ex)
                    {//속도계측은는 해당 값 비어 있는 것으로 추정 원래 if에서 체크했는데 오류로인해 try catch로 변경
                        end = string.Empty;
                    }

                    font = CreateFont(gAttr["font"].Value, gAttr["textSize"].Value, gAttr["textStyle"].Value);

                    try
                    {
                        double nPoint = double.Parse(gAttr["round-off"].Value);
                        sGdata = ConvertFloatingPointData(sGdata, nPoint).ToString(System.Globalization.CultureInfo.CurrentCulture);
                    }
                    catch(NullReferenceException afg1)
                    {
                        // A missing round-off is reported on the console and rounded with 0
                        // instead.
                        System.Console.Write("NullReferenceException");
                        sGdata = ConvertFloatingPointData(sGdata, 0).ToString(System.Globalization.CultureInfo.CurrentCulture);
                    }

                    // The suffix is appended directly to the number text.
                    sGdata += end;
                    //표시좌표가 (Max값이 Text로 표시되는)칸의  시작점+width 및 Graph시작점+(Graph의Height)-3이 되도록 좌표 변경
                    PointF sGdataLocation = MeasureString
                        (rectMax.X + rectMax.Width, marginTop + graphTop - 3, sGdata, gAttr["textAlignment"].Value, font);

                    _drawGraphics.DrawString(sGdata, font, new SolidBrush(System.Drawing.Color.Black), sGdataLocation);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        //※문제가 생기는 경우 해당 Method를 통째로 넣어 줘야 에러가 안생김.
        private void VflGraphDraw(PointF location, GraphBoundary graphBoundary, int height, SizeF size, string end,
            int marginTop, int graphTop, XmlAttributeCollection attr, Font font)
        {
            //Min값이 표시되는 칸을 표시하기 위해 좌표값
            RectangleF rectMin = new RectangleF(location, new SizeF(graphBoundary.MinPosition, height));
            // Same clipping scheme as the BMI graph, with five bands taken from cumulative pixel
            // positions in graphBoundary. location and size are structs passed by value, so these
            // updates stay local.
            location.X += rectMin.Width;
            size.Width -= rectMin.Width;

            //Low값이 표시되는 칸을 표시하기 위해 좌표값
            RectangleF rectLow = new RectangleF(location, new SizeF(graphBoundary.LowPosition - graphBoundary.MinPosition, height));
            rectLow.Width = (size.Width - rectLow.Width <= 0) ? size.Width : rectLow.Width;
            location.X += rectLow.Width;
            size.Width -= rectLow.Width;

            //Standard값이 표시되는 칸을 표시하기 위해 좌표값
            RectangleF rectStandard = new RectangleF(location, new SizeF(graphBoundary.StandardPosition - graphBoundary.LowPosition, height));
            rectStandard.Width = (size.Width - rectStandard.Width <= 0) ? size.Width : rectStandard.Width;
            location.X += rectStandard.Width;
            size.Width -= rectStandard.Width;

            //Top값이 표시되는 칸을 표시하기 위해 좌표값
            RectangleF rectTop = new RectangleF(location, new SizeF(graphBoundary.TopPosition - graphBoundary.StandardPosition, height));
            rectTop.Width = (size.Width - rectTop.Width <= 0) ? size.Width : rectTop.Width;
            location.X += rectTop.Width;
            size.Width -= rectTop.Width;

            //Max값이 표시되는 칸을 표시하기 위해 좌표값
            RectangleF rectMax = new RectangleF(location, new SizeF(size.Width, height));

            // The bands up to the standard position are dark gray; the top and max bands are
            // black.
            _drawGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.DarkGray), rectMin);
            _drawGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.DarkGray), rectLow);
            _drawGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.DarkGray), rectStandard);
            _drawGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.Black), rectTop);
            _drawGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.Black), rectMax);

            //표시되는 값 중에 (Standard)을 표시해 주기 위한 Text;
            string value = graphBoundary.Value.ToString(System.Globalization.CultureInfo.CurrentCulture);
            // The value text gets the end suffix and is drawn at the right end of the painted bar.
            value += end;

            //표시좌표가 (Max값이 Text로 표시되는)칸의  시작점+width 및 Graph시작점+(Graph의Height)-3이 되도록 좌표 변경
            PointF gdataLocation = MeasureString(rectMax.X + rectMax.Width, marginTop + graphTop - 3, value, attr["textAlignment"].Value, font);
            _drawGraphics.DrawString(value, font, new SolidBrush(System.Drawing.Color.Black), gdataLocation);
        }

        //종합평가 (우리아이 허리둘레는?, B16)
        private void ParseNodeWaistMeasurement(XmlNode waistMeasurementNode)  //Text박스만 들어 왔음
        {
            XmlAttributeCollection attr = waistMeasurementNode.Attributes;

            if (attr == null)
                return;

            // For four specific assembly versions, or when the program zone code is 1, nothing is
            // added or drawn.
            string strAssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if (strAssemblyVersion.Equals("0.7.45.60024") || strAssemblyVersion.Equals("0.8.0.60024") ||
                strAssemblyVersion.Equals("0.7.45.60032") || strAssemblyVersion.Equals("0.8.0.60032") ||
                GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() == 1)
            {
                return;
            }

            //---------------------------- 종합평가 [우리아이 허리둘레]
            XmlNode graphNode = waistMeasurementNode.FirstChild.FirstChild;

            if (graphNode == null)
                return;

            //그래프의 값이 0일때는 표시하지 않음.
            string GdataValue = ValueToString(graphNode.Attributes["value"].Value);
            if (GdataValue == "0" || GdataValue == "0.0")
                return;
            // The attribute is created through _xmlReader and then appended to this node's
            // attribute collection.
            XmlAttribute attrText = _xmlReader.CreateAttribute("text");

            // A positive WAISTLIMIT replaces every "000" in the general text with the limit
            // formatted with no decimals: 85.4 gives "85" and 85.5 gives "86".
            if (_analysis.WAISTLIMIT > 0)
            {
                string content = attr["general"].Value;
                attrText.Value = content.Replace("000", _analysis.WAISTLIMIT.ToString("F0"));
            }
            else if (_analysis.Machine.ApVersion.Substring(0, 2).Equals("TH") && !_analysis.IS_APBOARD)
            {
                if (Braledor.Io.IoCommon.IsMale(_analysis.Gender))
                    attrText.Value = "{0} (Less than 90cm)";
                else
                    attrText.Value = "{0} (Less than 80cm)";
            }
            else
            {
                if (Braledor.Io.IoCommon.IsMale(_analysis.Gender))
                    attrText.Value = attr["male"].Value;
                else
                    attrText.Value = attr["female"].Value;
            }

            // Append replaces any existing attribute named "text", so repeated calls do not pile
            // up copies.
            attr.Append(attrText);

            // ParseNodeText then draws the node using the text attribute added just above.
            ParseNodeText(waistMeasurementNode);
        }

        //하위항목에 보여지는 내용
        private void ParseNodeRangeType(XmlNode rangeTypeNode)  //Text박스만 들어 왔음
        {
            XmlAttributeCollection attr = rangeTypeNode.Attributes;
            if (attr == null)
                return;

            // grade ends up as one character ("1", "3" or other) or empty.
            string grade = string.Empty;    //해당 값이 기준에서 어느정도 차이가 나는지 과체중,정상,저체중 의 최종 값을 담는 변수
            int gradeIndex = 0;    //grade값을 가져올때 어떤값의 RSize의 index값을 가져올지 정해주는 변수

            decimal low = 0;    //하위 항목의 Low 값
            decimal top = 0;    //하위 항목의 Top 값

            try
            {
                // gradeIndex picks which character of the resolved grade to use, defaulting to 0:
                // "132" with index 1 gives "3". Only a missing attribute is caught; an index past
                // the end of the text throws out of this method.
                grade = ValueToString(attr["grade"].Value);

                //value값을 넣어 주지 않고 굳이 굳이 우회해서 이렇게 처리한 이유는 String를 Substring사용시 Index의 범위가 벗어났다는 오류가 나기 때문에
                if (attr["gradeIndex"] != null)
                    gradeIndex = int.Parse(attr["gradeIndex"].Value);

                grade = grade.Substring(gradeIndex, 1);
            }
            catch (NullReferenceException e)
            {
                grade = string.Empty;
            }

            // value is required and must resolve to a decimal; valueOrg keeps the raw placeholder
            // for the muscle-mass check below.
            decimal value = decimal.Parse(ValueToString(attr["value"].Value));    //가장 하위 항목에 들어가는 값 (fGdata)
            string valueOrg = attr["value"].Value;

            #region★ Edema 버전이 0.7.4.5 일때는 부족, 정상, 풍족 표시 하지 않도록 추가함.
            // For two specific assembly versions, a grade of "{{Edema.Grade}}" means no caption is
            // drawn.
            string strAssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if (strAssemblyVersion.Equals("0.7.45.60017") || strAssemblyVersion.Equals("0.8.0.60017"))    // 속도 계측기 & TH 버전
            {
                try
                {
                    if (attr["grade"] != null && attr["grade"].Value.Equals("{{Edema.Grade}}"))
                        return;
                }
                catch (Exception ex)
                {//{{Edema.Grade}} 항목이 없을수도 있으니 try catch 처리
                }
            }
            #endregion

            // When both bounds are the Edema fluid placeholders, "Fluid" is removed before
            // resolving, and the result goes through GetEdemaFluid with argument 1. If low or top
            // is missing, the bound not yet parsed stays 0.
            try
            {
                if (attr["low"].Value.Equals("{{Edema.BoundaryLowFluid}}") && attr["top"].Value.Equals("{{Edema.BoundaryTopFluid}}"))
                {
                    low = decimal.Parse(GetEdemaFluid(ValueToString(attr["low"].Value.Replace("Fluid", string.Empty)), 1));
                    top = decimal.Parse(GetEdemaFluid(ValueToString(attr["top"].Value.Replace("Fluid", string.Empty)), 1));
                }
                else//value의 범위 비교를 위해 low,top값에 대해서 형변환
                {
                    low = decimal.Parse(ValueToString(attr["low"].Value));
                    top = decimal.Parse(ValueToString(attr["top"].Value));
                }
            }
            catch (NullReferenceException e)
            {
            }

            #region 하위항목에 표시될 Text를 범위에 의해서 결정
            string content = string.Empty;
            // Without a grade, both bounds count as standard. With low 10 and top 20, 9.9 is
            // under, 20 is standard and 20.1 is over. If both bounds stayed 0, any positive value
            // reads as over.
            if (grade == null || grade == string.Empty)//grade가 없을때
            {
                if (low > value)
                {
                    content = attr["under"].Value;
                }
                else if (value > top)
                {
                    content = attr["over"].Value;
                }
                else
                {
                    content = attr["standard"].Value;
                }
            }
            else//grade가 있을때
            {
                // Grade "1" means under and "3" means over; any other character, "2" included,
                // gives the standard caption.
                if (grade.Equals("1"))
                {
                    content = attr["under"].Value;
                }
                else if (grade.Equals("3"))
                {
                    content = attr["over"].Value;
                }
                else
                {
                    content = attr["standard"].Value;
                }
            }
            #endregion

            //근육량 항목의 영문 표시 문구 변경
            try
            {
                // For muscle-mass values in EN or US, captions are remapped. A record that is not
                // an AP board uses the parenthesised forms, and an AP board depends on whether the
                // algorithm version is at least 2. The comparison ignores case, but the
                // replacements have fixed case; any failure leaves the caption unchanged.
                if (valueOrg.IndexOf("MuscleMass") > -1)
                {
                    string strLanguage = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Properties.Settings.Default.LanguageTag);
                    if (strLanguage.Equals("EN") || strLanguage.Equals("US"))
                    {
                        if (!_analysis.IS_APBOARD)
                        {
                            if (content.ToUpper().Equals("(LACK)"))
                                content = "(Under)";
                            else if (content.ToUpper().Equals("(FIT)"))
                                content = "(Normal)";
                        }
                        else
                        {
                            if (Common.GetApVersionToAlgorithmVer(_analysis.Machine.ApVersion) >= 2)
                            {
                                if (content.ToUpper().Equals("/WELL"))
                                    content = "/Over";
                                else if (content.ToUpper().Equals("/UNDER"))
                                    content = "/Under";
                                else if (content.ToUpper().Equals("/OPTIMAL"))
                                    content = "/Normal";
                            }
                            else
                            {
                                if (content.ToUpper().Equals("/UNDER"))
                                    content = "/Lack";
                                else if (content.ToUpper().Equals("/OPTIMAL"))
                                    content = "/Fit";
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            
            Font font;

            // The font and position attributes are required and not caught here. The caption is
            // drawn at marginLeft/marginTop with the node's text alignment.
            font = CreateFont(attr["font"].Value, attr["textSize"].Value, attr["textStyle"].Value);    //Sheet에 설정된 글씨 type으로 Font 설정

            SolidBrush PointBrush = new SolidBrush(System.Drawing.Color.Black);
            
            PointF boundaryLocation = 
                MeasureString(float.Parse(attr["marginLeft"].Value), 
                float.Parse(attr["marginTop"].Value), content, attr["textAlignment"].Value, font);
            
            _drawGraphics.DrawString(content, font, PointBrush, boundaryLocation);
        }
    }
}
