// SheetJP 의 위상각·지방등급·균형 파서: Braledor.Dalrarel.Manager/Views/AnalyzePage/Sheet_ALL.cs 의 같은 이름 메서드와 같다.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Manager.Properties;
using Braledor.Util;

using System.Xml;
using System.Reflection;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class SheetJP
    {
        private void ParseNodePhaseAngle_BC560M(XmlNode reactanceNode)
        {
            var attributeCollection = reactanceNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }

            var marginLeft = int.Parse(attributeCollection["marginLeft"].Value);
            var marginTop = int.Parse(attributeCollection["marginTop"].Value);
            int gap;
            try{
                gap = int.Parse(attributeCollection["gap"].Value);
            }catch(Exception){
                gap = 20;
            }

            var valueFont = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            var brush = new SolidBrush(Color.Black);
            int optimizeSpace = 24;
            if (attributeCollection["textAlignment"].Value.Equals("CENTER"))
            {
                optimizeSpace = 24;
            }
            else
            {
                optimizeSpace = -5;
                
            }

            
            Regex rx = new Regex ("([0-9]+(K|k|M|m))", RegexOptions.Singleline); 
            PhaseAngle phaseAngle = _analysis.PhaseAngle;
            List<string> phaseTitleList = new List<string>();
            foreach (PropertyInfo property in phaseAngle.GetType().GetProperties())
            {
                if (!string.IsNullOrEmpty(property.Name))
                {
                    string value = property.GetValue(phaseAngle)?.ToString();
                    if (!(string.IsNullOrEmpty(value) || value.Equals("0")))
                    {
                        string findValue = rx.Match(property.Name).Value;
                        if (!string.IsNullOrEmpty(findValue))
                            phaseTitleList.Add(findValue);
                    }
                }
            }

            phaseTitleList = phaseTitleList.Distinct().ToList();

                string languageCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);

            List<string> labelList = new List<string>(); 
                labelList.Add("Freq");
                
            labelList.AddRange(phaseTitleList);
            
            int index=0;
            foreach (string name in labelList)
            {
                if(name==null){
                    continue;
                }
                var pointF = MeasureString(marginLeft+optimizeSpace, marginTop, name,  attributeCollection["textAlignment"].Value, valueFont);
                if(index==0){
                    _drawGraphics.DrawString(name, valueFont, brush, pointF);
                }else{
                    _drawGraphics.DrawString(name.ToUpper(), valueFont, brush, pointF);
                }
                if (attributeCollection["textAlignment"].Value.Equals("CENTER"))
                {
                    optimizeSpace+=52;
                }
                else
                {
                    if(index==0){
                        optimizeSpace+=82;
                    }else{
                        optimizeSpace+=52;
                    }
                }
                
                index++;
            }
            List<Tuple<string,string>> nameList = new List<Tuple<string,string>>();
            nameList.Add(new Tuple<string, string>("RA-LA","RightHandLeftHand"));
            nameList.Add(new Tuple<string, string>("LA-LL","LeftHandLeftFoot"));
            nameList.Add(new Tuple<string, string>("RA-RL","RightHandRightFoot"));
            nameList.Add(new Tuple<string, string>("RL-LL","RightFootLeftFoot"));

            int drawLineHeight = marginTop;
            foreach (Tuple<string,string> tp in nameList)
            {
                List<string> valueList = new List<string>();
                valueList.Add(tp.Item1);
                valueList.AddRange(phaseTitleList);

                if (attributeCollection["textAlignment"].Value.Equals("CENTER"))
                {
                    optimizeSpace = 24;
                }
                else
                {
                    optimizeSpace = -5;
                    
                }

                drawLineHeight += gap;
                for(int i=0; i < valueList.Count; i++){
                    string value = valueList[i];
                    if(i!=0){
                        value = phaseAngle.GetType().GetProperty(tp.Item2+value).GetValue(phaseAngle, null).ToString();

                        value=string.Format("{0:0.0}", ((float.Parse(value))/10f));
                    }

                    var pointF = MeasureString(marginLeft+optimizeSpace, drawLineHeight, value, attributeCollection["textAlignment"].Value, valueFont);
                    _drawGraphics.DrawString(value, valueFont, brush, pointF);

                    if (attributeCollection["textAlignment"].Value.Equals("CENTER"))
                    {
                        optimizeSpace+=52;
                    }
                    else
                    {
                        if(i==0){
                            optimizeSpace+=82;
                        }else{
                            optimizeSpace+=52;
                        }
                    }
                }
            }

            if (attributeCollection["textAlignment"].Value.Equals("CENTER"))
            {
                _drawGraphics.DrawLine(new Pen (Color.Black),marginLeft,marginTop+19,marginLeft+optimizeSpace,marginTop+19);
            }
            else
            {
                _drawGraphics.DrawLine(new Pen (Color.Black),marginLeft-10,marginTop+19,marginLeft+optimizeSpace,marginTop+19);
            }
            _drawGraphics.DrawLine(new Pen (Color.Black),marginLeft+58,marginTop,marginLeft+58,drawLineHeight+25);
        }

        private void ParseNodeFatGrade(XmlNode fatGradeNode)
        {
            var attributeCollection = fatGradeNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }
            var marginLeft = int.Parse(attributeCollection["marginLeft"].Value);
            var marginTop = int.Parse(attributeCollection["marginTop"].Value);

            var value = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["value"].Value)));
            var boundaryMin = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_min"].Value)));
            var boundaryLow = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_low"].Value)));
            var boundaryTop = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_top"].Value)));
            var boundaryTopMax = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_topmax"].Value)));
            var boundaryMax = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_max"].Value)));
            var valueFont = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            var text = attributeCollection["text"].Value;

            if (value < boundaryLow)
            {
                marginLeft += int.Parse(attributeCollection["underweight"].Value);
            }
            else if (boundaryLow <= value && value <= boundaryTop)
            {
                marginLeft += int.Parse(attributeCollection["standard"].Value);
            }
            else if (boundaryTop < value && value <= boundaryTopMax)
            {
                marginLeft += int.Parse(attributeCollection["overweight"].Value);
            }
            else if (boundaryTopMax <= value)
            {
                marginLeft += int.Parse(attributeCollection["fatness"].Value);
            }

            var pointF = MeasureString(marginLeft, marginTop, text, attributeCollection["textAlignment"].Value, valueFont);
            _drawGraphics.DrawString(text, valueFont, new SolidBrush(Color.Black), pointF);
        }

        private void ParseNodeBodyBalance(XmlNode bodyBalanceNode)
        {
            var attributeCollection = bodyBalanceNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }
            var marginLeft = int.Parse(attributeCollection["marginLeft"].Value);
            var marginTop = int.Parse(attributeCollection["marginTop"].Value);

            var value = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["value"].Value)));
            var boundaryLow = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary"].Value + ".Low")));
            var boundaryTop = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary"].Value + ".Top")));
            var valueFont = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            var text = attributeCollection["text"].Value;

            if (boundaryLow <= value && value <= boundaryTop)
            {
                marginLeft += int.Parse(attributeCollection["balance"].Value);
            }
            else if (boundaryLow - (new decimal(2) - boundaryLow) <= value && value < boundaryLow || boundaryTop < value && value <= boundaryTop + (boundaryTop - new decimal(2)))
            {
                marginLeft += int.Parse(attributeCollection["weakImbalance"].Value);
            }
            else if (value < boundaryLow - (new decimal(2) - boundaryLow) || boundaryTop + (boundaryTop - new decimal(2)) < value)
            {
                marginLeft += int.Parse(attributeCollection["Imbalance"].Value);
            }

            var pointF = MeasureString(marginLeft, marginTop, text, attributeCollection["textAlignment"].Value, valueFont);
            _drawGraphics.DrawString(text, valueFont, new SolidBrush(Color.Black), pointF);
        }

        private void ParseNodeBodyBalanceType2(XmlNode bodyBalanceNode)
        {
            var attributeCollection = bodyBalanceNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }
            var marginLeft = int.Parse(attributeCollection["marginLeft"].Value);
            var marginTop = int.Parse(attributeCollection["marginTop"].Value);

            var value = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["value"].Value)));
            var boundaryLow = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_low"].Value)));
            var boundaryTop = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_top"].Value)));
            var valueFont = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            var text = attributeCollection["text"].Value;

            if (boundaryLow <= value && value <= boundaryTop)
            {
                marginLeft += int.Parse(attributeCollection["balance"].Value);
            }
            else if (boundaryLow - (new decimal(2) - boundaryLow) <= value && value < boundaryLow || boundaryTop < value && value <= boundaryTop + (boundaryTop - new decimal(2)))
            {
                marginLeft += int.Parse(attributeCollection["weakImbalance"].Value);
            }
            else if (value < boundaryLow - (new decimal(2) - boundaryLow) || boundaryTop + (boundaryTop - new decimal(2)) < value)
            {
                marginLeft += int.Parse(attributeCollection["Imbalance"].Value);
            }

            var pointF = MeasureString(marginLeft, marginTop, text, attributeCollection["textAlignment"].Value, valueFont);
            _drawGraphics.DrawString(text, valueFont, new SolidBrush(Color.Black), pointF);
        }

        private void ParseNodeBodyBalanceTypeEdema(XmlNode bodyBalanceNode)
        {
            var attributeCollection = bodyBalanceNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }
            var marginLeft = int.Parse(attributeCollection["marginLeft"].Value);
            var marginTop = int.Parse(attributeCollection["marginTop"].Value);

            var value = ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["value"].Value));

            var grade = int.Parse(ValueToString(attributeCollection["grade"].Value));

            var valueFont = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            if (float.Parse(value) == 0)
            {
                return;
            }

            if (grade == 1)
            {
                marginLeft += int.Parse(attributeCollection["OptimalX"].Value);
                marginTop += int.Parse(attributeCollection["OptimalY"].Value);
            }
            else if (grade == 2)
            {
                marginLeft += int.Parse(attributeCollection["BoundaryX"].Value);
                marginTop += int.Parse(attributeCollection["BoundaryY"].Value);
            }
            else if(grade == 3)
            {
                marginLeft += int.Parse(attributeCollection["OverX"].Value);
                marginTop += int.Parse(attributeCollection["OverY"].Value);
            }

            var pointF = MeasureString(marginLeft, marginTop, value, attributeCollection["textAlignment"].Value, valueFont);
            _drawGraphics.DrawString(value, valueFont, new SolidBrush(Color.Black), pointF);
        }

        private void ParseNodeGraphBalance(XmlNode bodyBalanceNode)
        {
            var attributeCollection = bodyBalanceNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }
            var marginLeft = int.Parse(attributeCollection["marginLeft"].Value);
            var marginTop = int.Parse(attributeCollection["marginTop"].Value);

            decimal value = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["value"].Value)));
            decimal boundaryLow = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_low"].Value)));
            decimal boundaryTop = decimal.Parse(ValueToString(string.Format("{{{{{0}}}}}", attributeCollection["boundary_top"].Value)));
            string gradeString = string.Empty;
            int gradeIndex=0;
            try{
                gradeString = ValueToString(attributeCollection["grade"].Value);
                if(attributeCollection["gradeIndex"] != null){
                    gradeIndex = int.Parse(attributeCollection["gradeIndex"].Value);
                }
                gradeString = gradeString.Substring(gradeIndex,1);
            }catch(NullReferenceException){
                gradeString = string.Empty;
            }

            var valueFont = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            var text = attributeCollection["text"].Value;

            int selectFat = 0;

            string valueAttribute = attributeCollection["value"].Value;
            if(valueAttribute == "WaistHipRatio.Level")
            {
                boundaryLow = 5;
                boundaryTop = 8;

                // 値をチェックして表示/非表示を決める
                if(value <= 0)
                {
                    return;
                }
            }
            else if(valueAttribute == "WaistMeasurement")
            {
                if(IoCommon.IsMale(_analysis.Gender))
                {
                    boundaryLow = 50;
                    boundaryTop = 85;
                }
                else
                {
                    boundaryLow = 50;
                    boundaryTop = 90;
                }

                // 値をチェックして表示/非表示を決める
                if(value <= 0)
                {
                    return;
                }
            }
            else if (valueAttribute == "WaistHipRatio.Value")
            {
                if (_analysis.WaistHipRatio.Value > 0)
                {
                    selectFat = 1;
                } 
                else if (_analysis.VisFatRatio.Value > 0)
                {
                    selectFat = 2;
                }

                // 測定不可時は非表示
                if (selectFat == 1)
                {
                    boundaryLow = _analysis.WaistHipRatio.BoundaryLow;
                    boundaryTop = _analysis.WaistHipRatio.BoundaryTop;
                    value = _analysis.WaistHipRatio.Value;
                }
                else if (selectFat == 2)
                {
                    boundaryLow = _analysis.VisFatRatio.BoundaryLow;
                    boundaryTop = _analysis.VisFatRatio.BoundaryTop;
                    value = _analysis.VisFatRatio.Value;
                }
                else
                {
                    return;
                }
            }
            // ICW値
            else if(valueAttribute == "IntCellWater.Value")
            {
                // 値をチェックして表示/非表示を決める
                if(value <= 0)
                {
                    return;
                }
            }
            else if(valueAttribute == "ExtCellWater.Value")
            {
                // 値をチェックして表示/非表示を決める
                if(value <= 0)
                {
                    return;
                }
            }
            // 浮腫率
            else if(valueAttribute == "Edema.ArmLeftValue" || 
                    valueAttribute == "Edema.ArmRightValue" ||
                    valueAttribute == "Edema.LegLeftValue" || 
                    valueAttribute == "Edema.LegRightValue" || 
                    valueAttribute == "Edema.TrunkValue")
            {
                // 値をチェックして表示/非表示を決める
                if(value <= 0)
                {
                    return;
                }
            }
            // 内臓脂肪面積
            else if (valueAttribute == "VisFatArea.Value")
            {
                // 値をチェックして表示/非表示を決める
                if (value <= 0)
                {
                    return;
                }
            }
            else if(valueAttribute == "PhaseangleQuantity")
            {
                boundaryLow = (decimal)6;
                boundaryTop = (decimal)8;
                if(value <= 0)
                {
                    return;
                }
            }

            if (gradeString == null || 
                gradeString == string.Empty)
            {
                if (boundaryLow <= value && value <= boundaryTop)
                {
                    marginLeft += int.Parse(attributeCollection["optimal"].Value);
                }
                else if (value < boundaryLow)
                {
                    marginLeft += int.Parse(attributeCollection["under"].Value);
                }
                else if (value > boundaryTop)
                {
                    marginLeft += int.Parse(attributeCollection["over"].Value);
                }
            }
            else if(gradeString.Equals("1"))
            {
                marginLeft += int.Parse(attributeCollection["under"].Value);
            }
            else if(gradeString.Equals("3"))
            {
                marginLeft += int.Parse(attributeCollection["over"].Value);
            }
            else
            {
                marginLeft += int.Parse(attributeCollection["optimal"].Value);
            }

            var pointF = MeasureString(marginLeft, marginTop, text, attributeCollection["textAlignment"].Value, valueFont);
            _drawGraphics.DrawString(text, valueFont, new SolidBrush(Color.Black), pointF);
        }

        /// <summary>
        /// 그래프 눈금(gradation) 파서. Sheet_ALL.ParseNodeGradation 과 같고,
        /// nRange 1(WHR)은 소수 2자리, 2(VSR)는 소수 3자리로 눈금을 쓴다 (ParseNodeGraph 의 값 문자열과 같은 규칙).
        /// </summary>
        private void ParseNodeGradation(XmlNode gradationNode, int marginLeft, int marginTop, GraphBoundary graphBoundary, int nRange, int nIsValueDrawText)
        {
            DrawGradation(gradationNode, marginLeft, marginTop, graphBoundary, nRange, false);
        }

        /// <summary>
        /// Sheet2 방식의 눈금: range 가 목록이고 rangeTitle 이 BodyFatMass/BodyFatRate 이면
        /// 나이·성별에 따라 range2/range3/range4 의 눈금을 쓴다 (Sheet2.ParseNodeGradation 과 같다).
        /// </summary>
        private void ParseNodeGradation_Sheet2(XmlNode gradationNode, int marginLeft, int marginTop, GraphBoundary graphBoundary, int nRange, int nIsValueDrawText)
        {
            DrawGradation(gradationNode, marginLeft, marginTop, graphBoundary, nRange, true);
        }

        private void DrawGradation(XmlNode gradationNode, int marginLeft, int marginTop, GraphBoundary graphBoundary, int nRange, bool isRangeByMember)
        {
            var attributeCollection = gradationNode.Attributes;
            if (attributeCollection == null)
            {
                return;
            }

            bool rangeDisplay = true;
            try
            {
                rangeDisplay = bool.Parse(attributeCollection["rangeDisplay"].Value);
            }
            catch (NullReferenceException) { }

            bool lowDisplay = false;
            try
            {
                lowDisplay = bool.Parse(attributeCollection["lowDisplay"].Value);
            } catch (NullReferenceException) { }

            bool topDisplay = false;
            try
            {
                topDisplay = bool.Parse(attributeCollection["topDisplay"].Value);
            } catch (NullReferenceException) { }

            var lst = new List<decimal>();
            int num = graphBoundary.MaxPosition / graphBoundary.Margin;
            try
            {
                var rangeList = attributeCollection["range"].Value.Split(',');
                if (rangeList.Length > 2 && isRangeByMember && attributeCollection["rangeTitle"] != null)
                {
                    string rangeTitle = attributeCollection["rangeTitle"].Value;
                    if (rangeTitle.Equals("BodyFatMass"))
                    {
                        if (_analysis.Age < 18)
                        {
                            rangeList = attributeCollection["range3"].Value.Split(',');
                        }
                        else if (_analysis.Gender.Equals("male"))
                        {
                            rangeList = attributeCollection["range2"].Value.Split(',');
                        }
                    }
                    else if (rangeTitle.Equals("BodyFatRate"))
                    {
                        if (_analysis.Age < 18)
                        {
                            rangeList = attributeCollection[_analysis.Gender.Equals("male") ? "range3" : "range4"].Value.Split(',');
                        }
                        else if (_analysis.Gender.Equals("female"))
                        {
                            rangeList = attributeCollection["range2"].Value.Split(',');
                        }
                    }
                }
                if(rangeList.Length > 2){
                    lst.AddRange(rangeList.Select(decimal.Parse));
                }else{
                    int rangeValue = int.Parse(rangeList[0]);
                    int rangeIncrease = int.Parse(rangeList[1]);
                    lst.AddRange(Enumerable.Range(0, num).Select(x => rangeValue+(rangeIncrease*x)).Select(dummy => (decimal)dummy));
                }
            }
            catch (NullReferenceException)
            {
                int interval1 = graphBoundary.Margin;
                int lowLine = graphBoundary.LowPosition / interval1;
                int topLine = graphBoundary.MaxPosition / interval1 - graphBoundary.TopPosition / interval1;

                decimal span = 0;
                span = (graphBoundary.Low - graphBoundary.Min) / lowLine;
                for (int i = 1; i < lowLine; i++)
                {
                    lst.Add(graphBoundary.Min + (span * i));
                }
                lst.Add(graphBoundary.Low);
                lst.Add(graphBoundary.Standard);
                lst.Add(graphBoundary.Top);
                span = (graphBoundary.Max - graphBoundary.Top) / topLine;
                for (int i = 1; i < topLine; i++)
                {
                    lst.Add(graphBoundary.Top + (span * i));
                }
                lst.Add(graphBoundary.Max);
            }

            var font = SystemFonts.DefaultFont;
            try
            {
                font = CreateFont(attributeCollection["font"].Value, attributeCollection["textSize"].Value, attributeCollection["textStyle"].Value);
            }
            catch (NullReferenceException) { }

            int interval = graphBoundary.Margin;
            const int albcAdj = 2;
            var brush = new SolidBrush(Color.Black);
            if (rangeDisplay)
            {
                foreach (var data in lst)
                {
                    string dataString = data.ToString(CultureInfo.CurrentCulture);
                    try
                    {
                        dataString = (ConvertFloatingPointData(dataString, GradationRoundOff(attributeCollection, nRange))).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (NullReferenceException) { }

                    var pointF = MeasureString(marginLeft + interval, marginTop + albcAdj, dataString, attributeCollection["textAlignment"].Value, font);
                    _drawGraphics.DrawString(dataString.ToString(), font, brush, pointF);
                    interval += graphBoundary.Margin;
                }
                try
                {
                    string dataString = attributeCollection["end"].Value;
                    var pointF = MeasureString(marginLeft + interval, marginTop + albcAdj, dataString, "CENTER" , font);
                    _drawGraphics.DrawString(dataString, font, brush, pointF);
                }
                catch (NullReferenceException) { }
            }
            else
            {
                if (lowDisplay)
                {
                    string dataString = graphBoundary.Low.ToString(CultureInfo.CurrentCulture);
                    try
                    {
                        dataString = (ConvertFloatingPointData(dataString, GradationRoundOff(attributeCollection, nRange))).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (Exception) { }

                    var pointF = MeasureString(marginLeft + graphBoundary.LowPosition, marginTop + albcAdj, dataString, attributeCollection["textAlignment"].Value, font);
                    _drawGraphics.DrawString(dataString, font, brush, pointF);
                }
                if (topDisplay)
                {
                    string dataString = graphBoundary.Top.ToString(CultureInfo.CurrentCulture);
                    try
                    {
                        dataString = (ConvertFloatingPointData(dataString, GradationRoundOff(attributeCollection, nRange))).ToString(CultureInfo.CurrentCulture);
                    }
                    catch (Exception) { }

                    var pointF = MeasureString(marginLeft + graphBoundary.TopPosition, marginTop + albcAdj, dataString, attributeCollection["textAlignment"].Value, font);
                    _drawGraphics.DrawString(dataString, font, brush, pointF);
                }
            }
        }

        private static double GradationRoundOff(XmlAttributeCollection attributeCollection, int nRange)
        {
            if (nRange == 1)
            {
                return 2;   // WHR
            }
            if (nRange == 2)
            {
                return 3;   // VSR
            }
            return double.Parse(attributeCollection["round-off"].Value);
        }
    }
}
