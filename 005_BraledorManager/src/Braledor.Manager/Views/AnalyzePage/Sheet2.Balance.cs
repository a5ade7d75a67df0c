// Sheet2 의 위상각·지방등급·균형 파서: Braledor.Dalrarel.Manager/Views/AnalyzePage/Sheet_ALL.cs 의 같은 이름 메서드와 같다.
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
    public partial class Sheet2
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
    }
}
