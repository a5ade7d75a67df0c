/*
 * Draws three kinds of result-sheet elements onto the shared _drawGraphics surface from XML layout
 * nodes, reading measured values from the current _analysis record. Each parser reads font,
 * alignment and margin attributes from its node, builds the text to show, and places each piece by
 * passing coordinates to MeasureString before calling DrawString. The blood-pressure parser picks
 * a layout from which arm readings are present, the machine code, the language and the zone code.
 * The body-type parser turns a stored grade into a child node's text or a symbol at a child's
 * offset. The accumulate parser repeats its child nodes for several stored analyses, reassigning
 * _analysis for each one, so afterwards _analysis holds the last record it processed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using Braledor.Api;
using Braledor.Api.Model;
using Braledor.Manager.Properties;
using Braledor.Util;

namespace Braledor.Manager.Views.AnalyzePage
{
    using GLOBAL_VAR = Braledor.Api.GLOBAL_VAR;
    using Resources = Braledor.Manager.Properties.Resources;
    public partial class Sheet2
    {
        /// <summary>
        /// Draws the blood-pressure block, choosing one of three branches. When the right systolic
        /// reading is not positive, only labels and units are drawn. When the right reading is
        /// present but the left one is not, right-arm values are drawn. When both are positive,
        /// both arms are drawn along with their difference. The font, textSize, textStyle,
        /// textAlignment, marginLeft and marginTop attributes are all required, because the indexer
        /// returns null for a missing attribute and reading .Value on it throws.
        /// </summary>
        private void ParseNodeBloodPressure(XmlNode bloddPressure)
        {
            XmlAttributeCollection xmlAttributeCollection = bloddPressure.Attributes;
            // Attributes is null for non-element nodes, so such a node draws nothing.
            if ((xmlAttributeCollection == null)) return;

            Font fontR = CreateFont(xmlAttributeCollection["font"].Value, xmlAttributeCollection["textSize"].Value, xmlAttributeCollection["textStyle"].Value);
            // This bold copy of the configured font is used only for the title line.
            Font fontB = CreateFont(xmlAttributeCollection["font"].Value, xmlAttributeCollection["textSize"].Value, "bold");
            string textAlignment = xmlAttributeCollection["textAlignment"].Value;
            int marginLeft = int.Parse(xmlAttributeCollection["marginLeft"].Value);
            int marginTop = int.Parse(xmlAttributeCollection["marginTop"].Value);
            int rightSystolicPressure = _analysis.Pressure.RightSystolicPressure;
            int leftSystolicPressure = _analysis.Pressure.LeftSystolicPressure;
            // lang is the suffix used to look up localized resource strings, and it drives the
            // spacing and layout choices further down.
            string lang = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);
            string title = "";
            string systolicLabel = "";
            string diastolicLabel = "";
            string pulseLabel = "";
            string leftLabel = "";
            string rightLabel = "";
            string armDiffLabel = "";
            int zoneCode = GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode();
            // Zone code 3 or the Get_Appg2_2 flag forces the hard-coded English labels. It also
            // resets lang to EN, so every later language test (unit strings, CZ/TH spacing, layout
            // selection, per-language offsets) follows the English path.
            if (zoneCode.Equals(3) || GLOBAL_VAR.gGLOBAL_VAR.Get_Appg2_2().Equals(true))
            {
                lang = "EN";
                title = "Blood Pressure Analysis";
                systolicLabel = "Systolic";
                diastolicLabel = "Diastolic";
                pulseLabel = "Pulse";
                leftLabel = "Lt.";
                rightLabel = "Rt.";
                // This label contains a newline, so in the plain-line layout it takes two rows,
                // and the line counter at the end of the method steps twice for it.
                armDiffLabel = "Blood pressure difference \n between right arm and left arm";
            }
            else
            {
                // Keys are a prefix plus the language suffix, so lang DE looks up BPAnalysis_DE.
                // ResourceManager.GetString returns null for an absent key, and string.Format
                // renders a null argument as empty text.
                title = Resources.ResourceManager.GetString("BPAnalysis_" + lang);
                systolicLabel = Resources.ResourceManager.GetString("MaximumBloodPressure_" + lang);
                diastolicLabel = Resources.ResourceManager.GetString("MinimumBloodPressure_" + lang);
                pulseLabel = Resources.ResourceManager.GetString("ResultSheetPulse_" + lang);
                leftLabel = Resources.ResourceManager.GetString("LeftAbbreviation_" + lang);
                rightLabel = Resources.ResourceManager.GetString("RightAbbreviation_" + lang);
                armDiffLabel = Resources.ResourceManager.GetString("LeftRightArmsBPDiff_" + lang);
            }
            // The two difference rows reuse the systolic and diastolic labels.
            string systolicDiffLabel = systolicLabel;
            string diastolicDiffLabel = diastolicLabel;
            // Both branches below overwrite these unsuffixed values, so only the _TH or _EN unit
            // strings ever reach the sheet.
            string mmhg = Resources.ResourceManager.GetString("UnitBlood");
            string ms = Resources.ResourceManager.GetString("UnitPulse");
            if (lang.Equals("TH")) {
                mmhg = Resources.ResourceManager.GetString("UnitBlood_" + lang);
                ms = Resources.ResourceManager.GetString("UnitPulse_" + lang);
            } else {
                mmhg = Resources.ResourceManager.GetString("UnitBlood_" + "EN");
                ms = Resources.ResourceManager.GetString("UnitPulse_" + "EN");
            }
            // No right-arm systolic value exists, so only labels and units are drawn, with no
            // numbers. A machine code that matches neither group below draws nothing. Ma appears
            // in both lists, but the first test wins, so it takes the two-line form.
            if (rightSystolicPressure <= 0) {
                string machineCode = _analysis.Machine.MachineCode;
                if (machineCode.Equals("Mg") || machineCode.Equals("Mh") || machineCode.Equals("Ma") ||
                    machineCode.Equals("Mv") || machineCode.Equals("Mi") || machineCode.Equals("Mj") ||
                    machineCode.Equals("Mo"))
                {
                    // The first line carries systolic and diastolic labels with their units, and
                    // the second carries pulse with its unit. CZ and TH get one more space in each
                    // gap than other languages.
                    string[] lines = new string[2]
                    {
                        string.Format(lang.Equals("CZ") || lang.Equals("TH")
                            ? "{0}         {1} / {2}         {3}"
                            : "{0}        {1} / {2}        {3}", systolicLabel, mmhg, diastolicLabel, mmhg),
                        string.Format(lang.Equals("CZ") || lang.Equals("TH")
                            ? "{0}         {1}"
                            : "{0}        {1}", pulseLabel, ms)
                    };
                    int lineIndex = 0;
                    int zoneOffset = 0;
                    // In zone 3, the whole block moves down 20 px. Lines are 25 px apart, so with
                    // marginTop 100 in zone 3 the two lines land at 120 and 145.
                    zoneCode = GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode();
                    if (zoneCode.Equals(3)) {
                        zoneOffset = 20;
                    }
                    foreach (string line in lines) {
                        _drawGraphics.DrawString(line, fontR, new SolidBrush(Color.Black),
                            MeasureString(marginLeft, marginTop + lineIndex * 25 + zoneOffset, line, textAlignment, fontR));
                        ++lineIndex;
                    }
                }
                else if (machineCode.Equals("Mw") || machineCode.Equals("Mx") || machineCode.Equals("Ma") ||
                         machineCode.Equals("Mt") || machineCode.Equals("Mk"))
                {
                    // Each row has a label drawn at marginLeft and a unit right-aligned at
                    // marginLeft + 200. Rows start at index 1, so the first row sits at marginTop
                    // + 25 and the marginTop row is left free for an optional title.
                    List<Tuple<string, string>> rows = new List<Tuple<string, string>>();
                    rows.Add(Tuple.Create<string, string>(string.Format("{0}", systolicLabel),
                        string.Format("{0}", mmhg)));
                    rows.Add(Tuple.Create<string, string>(string.Format("{0}", diastolicLabel),
                        string.Format("{0}", mmhg)));
                    rows.Add(Tuple.Create<string, string>(string.Format("{0}", pulseLabel),
                        string.Format("{0}", ms)));
                    int lineCount = 1;
                    foreach (Tuple<string, string> tuple in rows)
                    {
                        string label = tuple.Item1;
                        string unit = tuple.Item2;
                        _drawGraphics.DrawString(label, fontR, new SolidBrush(Color.Black),
                            MeasureString(marginLeft, marginTop + lineCount * 25, label, textAlignment, fontR));
                        _drawGraphics.DrawString(unit, fontR, new SolidBrush(Color.Black),
                            MeasureString(marginLeft + 200, marginTop + lineCount * 25, unit, "ALIGN_RIGHT", fontR));
                        ++lineCount;
                    }
                    // The title is drawn only for Mw with region EN and IsKgLb 1. Every other code
                    // in this group shows the rows without a heading.
                    if (_analysis.Machine.MachineCode.Equals("Mw") && _analysis.Machine.REGIONCODE == "EN" &&
                        _analysis.Machine.IsKgLb == 1) {
                        _drawGraphics.DrawString(title, fontB, new SolidBrush(Color.Black),
                            MeasureString(marginLeft, marginTop, title, textAlignment, fontB));
                    }
                }
            } else if (leftSystolicPressure <= 0) {
                // Right arm measured, left arm not: only right-arm values and pulse are shown.
                int rightDiastolicPressure = _analysis.Pressure.RightDiastolicPressure;
                int pressure = _analysis.Pressure.Pulse;
                // layoutMode 1 is a two-column table (label left, value right-aligned), and 2 is
                // plain text lines. The tests are checked in order. The first machine group gives
                // 2, DE with Mb gives 2, and EN or DE decides by IsKgLb: 0 gives 1, 1 or 3 gives 1
                // only for the second machine group, and any other IsKgLb keeps the default 2.
                // Otherwise Me or the second group gives 1. For example, lang EN, code Mb and
                // IsKgLb 0 give 1.
                int layoutMode = 2;
                string machineCode = _analysis.Machine.MachineCode;
                if (machineCode.Equals("Mg") || machineCode.Equals("Mh") || machineCode.Equals("Ma") ||
                    machineCode.Equals("Mv") || machineCode.Equals("Mi") || machineCode.Equals("Mj") ||
                    machineCode.Equals("Mo"))
                {
                    layoutMode = 2;
                }
                else if (lang.Equals("DE") && machineCode.Equals("Mb"))
                {
                    layoutMode = 2;
                }
                else if (lang.Equals("EN") || lang.Equals("DE"))
                {
                    if (_analysis.Machine.IsKgLb == 0)
                    {
                        layoutMode = 1;
                    }
                    else if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                    {
                        if (machineCode.Equals("Mw") || machineCode.Equals("Mx") || machineCode.Equals("Ma") ||
                            machineCode.Equals("Mt") || machineCode.Equals("Mk"))
                        {
                            layoutMode = 1;
                        }
                        else
                        {
                            layoutMode = 2;
                        }
                    }
                }
                else if (machineCode.Equals("Me"))
                {
                    layoutMode = 1;
                }
                else if (machineCode.Equals("Mw") || machineCode.Equals("Mx") || machineCode.Equals("Ma") ||
                         machineCode.Equals("Mt") || machineCode.Equals("Mk"))
                {
                    layoutMode = 1;
                }
                else
                {
                    layoutMode = 2;
                }
                if (layoutMode == 1)
                {
                    // Each value cell is the number followed by the unit string, for example 120
                    // and the unit text separated by a space.
                    var list = new List<Tuple<string, string>>
                    {
                        Tuple.Create<string, string>(string.Format("{0}", systolicLabel),
                            string.Format("{0} {1}", rightSystolicPressure, mmhg)),
                        Tuple.Create<string, string>(string.Format("{0}", diastolicLabel),
                            string.Format("{0} {1}", rightDiastolicPressure, mmhg))
                    };

                    // A pulse that is not positive is shown as the unit alone with a leading
                    // space, so the label still appears but no number does.
                    list.Add(pressure > 0
                        ? Tuple.Create<string, string>(string.Format("{0}", pulseLabel),
                            string.Format("{0} {1}", pressure, ms))
                        : Tuple.Create<string, string>(string.Format("{0}", pulseLabel), string.Format(" {0}", ms)));


                    // For these codes, no title is drawn and the table moves up one 25 px row. The
                    // first row then lands on marginTop itself; with marginTop 100, row 1 is drawn
                    // at 100.
                    if (machineCode.Equals("Mf") || machineCode.Equals("Ma") || machineCode.Equals("Ma") ||
                         machineCode.Equals("Mb"))
                    {
                        marginTop -= 25;
                    }
                    else if (machineCode.Equals("Mw") || machineCode.Equals("Mx") || machineCode.Equals("Ma") ||
                        machineCode.Equals("Mt") || machineCode.Equals("Mk"))
                    {
                        if (_analysis.Machine.MachineCode.Equals("Mw") && _analysis.Machine.REGIONCODE == "EN" &&
                            _analysis.Machine.IsKgLb == 1)
                        {
                            _drawGraphics.DrawString(title, fontB, new SolidBrush(Color.Black),
                                MeasureString(marginLeft, marginTop, title, textAlignment, fontB));
                        }
                    }
                    else
                    {
                        _drawGraphics.DrawString(title, fontB, new SolidBrush(Color.Black),
                            MeasureString(marginLeft, marginTop, title, textAlignment, fontB));
                    }

                    // Rows start at index 1 so that the marginTop row stays free for the title
                    // drawn above.
                    int lineCount = 1;

                    foreach (var row in list)
                    {
                        var key = row.Item1;
                        var value = row.Item2;

                        _drawGraphics.DrawString(key, fontR, new SolidBrush(Color.Black),
                            MeasureString(marginLeft, marginTop + lineCount * 25, key, textAlignment, fontR));
                        _drawGraphics.DrawString(value, fontR, new SolidBrush(Color.Black),
                            MeasureString(marginLeft + 200, marginTop + lineCount * 25, value, "ALIGN_RIGHT", fontR));

                        lineCount += 1;
                    }
                }
                else
                {
                    // Plain form: systolic and diastolic share one line and pulse takes the
                    // second. The pulse number is omitted when it is not positive.
                    var lines = new string[2]
                    {
                        string.Format("{0} {1} {2} / {3} {4} {5}", systolicLabel, rightSystolicPressure,
                            mmhg, diastolicLabel, rightDiastolicPressure, mmhg),
                        pressure > 0
                            ? string.Format("{0}  {1} {2}", pulseLabel, pressure, ms)
                            : string.Format("{0}  {1}", pulseLabel, ms)
                    };
                    int lineIndex = 0;
                    int zoneOffset = 0;
                    zoneCode = GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode();
                    if (zoneCode.Equals(3)) {
                        zoneOffset = 20;
                    }
                    foreach (string line in lines) {
                        _drawGraphics.DrawString(line, fontR, new SolidBrush(Color.Black),
                            MeasureString(marginLeft, marginTop + lineIndex * 25 + zoneOffset, line, textAlignment, fontR));
                        ++lineIndex;
                    }
                }
            } else {
                // Both arms measured: left and right values are shown, plus, in the table and
                // plain forms, the absolute difference between the arms.
                int rightDiastolicPressure = _analysis.Pressure.RightDiastolicPressure;
                int leftDiastolicPressure = _analysis.Pressure.LeftDiastolicPressure;
                int pressure = _analysis.Pressure.Pulse;
                int layoutMode = 2;
                string machineCode = _analysis.Machine.MachineCode;
                if (machineCode.Equals("Mg") || machineCode.Equals("Mh") || machineCode.Equals("Ma") ||
                    machineCode.Equals("Mv") || machineCode.Equals("Mi") || machineCode.Equals("Mj") ||
                    machineCode.Equals("Mo"))
                {
                    layoutMode = 2;
                }
                else if (lang.Equals("DE") && machineCode.Equals("Mb"))
                {
                    layoutMode = 2;
                }
                else if (lang.Equals("EN") || lang.Equals("DE"))
                {
                    if (_analysis.Machine.IsKgLb == 0)
                    {
                        layoutMode = 1;
                    }
                    else if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3)
                    {
                        if (machineCode.Equals("Mw") || machineCode.Equals("Mx") || machineCode.Equals("Ma") ||
                            machineCode.Equals("Mt") || machineCode.Equals("Mk"))
                        {
                            layoutMode = 1;
                        }
                        else
                        {
                            layoutMode = 2;
                        }
                    }
                }
                else if (machineCode.Equals("Me"))
                {
                    layoutMode = 1;
                }
                else if (machineCode.Equals("Mw") || machineCode.Equals("Mx") || machineCode.Equals("Ma") ||
                         machineCode.Equals("Mt") || machineCode.Equals("Mk"))
                {
                    // Unlike the single-arm branch, Mw running ApVersion TW0103 takes plain lines
                    // here, while the rest of this group gets the table.
                    if (_analysis.Machine.MachineCode.Equals("Mw") && _analysis.Machine.ApVersion.Equals("TW0103"))
                    {
                        layoutMode = 2;
                    }
                    else
                    {
                        layoutMode = 1;
                    }
                }
                else
                {
                    layoutMode = 2;
                }
                // Zone 3 overrides whatever layout was chosen above with layout 4 and moves the
                // block down 20 px. The labels in that layout are fixed English text, not resource
                // strings.
                zoneCode = GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode();
                if (zoneCode.Equals(3))
                {
                    layoutMode = 4;
                    marginTop = marginTop + 20;
                }
                if (layoutMode == 4) {
                    // Builds one three-line string and draws it in a single DrawString call at
                    // marginTop. For example, left 120 and right 118 produce the first line as
                    // Systolic, then Lt 120 with the unit, then Rt 118 with the unit.
                    string summary = "Systolic  Lt " + string.Format("{0} {1}", leftSystolicPressure, mmhg) + " Rt " + string.Format("{0} {1}", rightSystolicPressure, mmhg) + Environment.NewLine + "Diastolic Lt " + string.Format("{0} {1}", leftDiastolicPressure, mmhg) + " Rt " + string.Format("{0} {1}", rightDiastolicPressure, mmhg) + Environment.NewLine + "Pulse " + string.Format("{0} {1}", pressure, ms);
                    _drawGraphics.DrawString(summary, fontR, new SolidBrush(Color.Black), MeasureString(marginLeft, marginTop, summary, textAlignment, fontR));
                } else if (layoutMode == 3) {
                    // Three-column table of label, arm abbreviation and value. The label cell is
                    // empty on each Rt row, so each measurement's left and right rows read as one
                    // group.
                    var list = new List<Tuple<string, string, string>>
                    {
                        Tuple.Create<string, string, string>(systolicLabel, leftLabel,
                            string.Format("{0} {1}", leftSystolicPressure, mmhg)),
                        Tuple.Create<string, string, string>("", rightLabel,
                            string.Format("{0} {1}", rightSystolicPressure, mmhg)),
                        Tuple.Create<string, string, string>(diastolicLabel, leftLabel,
                            string.Format("{0} {1}", leftDiastolicPressure, mmhg)),
                        Tuple.Create<string, string, string>("", rightLabel,
                            string.Format("{0} {1}", rightDiastolicPressure, mmhg))
                    };

                    list.Add(pressure > 0
                        ? Tuple.Create<string, string, string>(string.Format("{0}", pulseLabel), "",
                            string.Format("{0} {1}", pressure, ms))
                        : Tuple.Create<string, string, string>(string.Format("{0}", pulseLabel), "",
                            string.Format(" {0}", ms)));

                    int lineCount = 1;

                    foreach (var row in list)
                    {
                        var item1 = row.Item1;
                        var item2 = row.Item2;
                        var item3 = row.Item3;
                        int lineAdd = 0;
                        int spaceAdd = 0;
                        int emptyValueLineAdd = 0;

                        // Rows past the sixth get extra downward space that depends on the
                        // language. Rows one to six keep the plain 25 px spacing.
                        if (lineCount > 6)
                        {
                            if (lang.Equals("PL"))
                            {
                                lineAdd = 20;
                            }
                            else if (lang.Equals("DE"))
                            {
                                lineAdd = 35;
                            }
                            else
                            {
                                lineAdd = 15;
                            }
                        }

                        // RU moves the arm column 30 px right, and TH moves it 5 px right and the
                        // value column 30 px right. These shifts apply to every row.
                        if (lang.Equals("RU"))
                        {
                            spaceAdd = 30;
                        }
                        else if (lang.Equals("TH"))
                        {
                            spaceAdd = 5;
                            emptyValueLineAdd = 30;
                        }

                        _drawGraphics.DrawString(item1, fontR, new SolidBrush(Color.Black),
                            MeasureString(marginLeft, marginTop + lineCount * 25 + lineAdd, item1, textAlignment, fontR));
                        _drawGraphics.DrawString(item2, fontR, new SolidBrush(Color.Black),
                            MeasureString(marginLeft + 80 + spaceAdd, marginTop + lineCount * 25 + lineAdd, item2, textAlignment,
                                fontR));
                        _drawGraphics.DrawString(item3, fontR, new SolidBrush(Color.Black),
                            MeasureString(marginLeft + 200 + emptyValueLineAdd, marginTop + lineCount * 25 + lineAdd, item3,
                                "ALIGN_RIGHT", fontR));

                        lineCount++;
                    }
                } else if (layoutMode == 1) {
                    // Five measurement rows, then the arm-difference heading, then two difference
                    // rows, for eight rows in total. Math.Abs makes the difference independent of
                    // which arm is higher: left 130 and right 122 show 8, as do left 122 and right
                    // 130.
                    var list = new List<Tuple<string, string, string>>
                    {
                        Tuple.Create<string, string, string>(systolicLabel, leftLabel,
                            string.Format("{0} {1}", leftSystolicPressure, mmhg)),
                        Tuple.Create<string, string, string>("", rightLabel,
                            string.Format("{0} {1}", rightSystolicPressure, mmhg)),
                        Tuple.Create<string, string, string>(diastolicLabel, leftLabel,
                            string.Format("{0} {1}", leftDiastolicPressure, mmhg)),
                        Tuple.Create<string, string, string>("", rightLabel,
                            string.Format("{0} {1}", rightDiastolicPressure, mmhg))
                    };

                    list.Add(pressure > 0
                        ? Tuple.Create<string, string, string>(string.Format("{0}", pulseLabel), "",
                            string.Format("{0} {1}", pressure, ms))
                        : Tuple.Create<string, string, string>(string.Format("{0}", pulseLabel), "",
                            string.Format(" {0}", ms)));

                    list.Add(Tuple.Create<string, string, string>(armDiffLabel, "", ""));
                    list.Add(Tuple.Create<string, string, string>(systolicDiffLabel, "", string.Format("{0} {1}", Math.Abs(leftSystolicPressure - rightSystolicPressure), mmhg)));
                    list.Add(Tuple.Create<string, string, string>(diastolicDiffLabel, "", string.Format("{0} {1}", Math.Abs(leftDiastolicPressure - rightDiastolicPressure), mmhg)));

                    // Same title and shift rules as in the single-arm table. For Mf, Ma or Mb, the
                    // table moves up one row with no title; for the second machine group, the
                    // title appears only for Mw, region EN and IsKgLb 1; for other codes, the
                    // title is always drawn.
                    if (_analysis.Machine.MachineCode == "Mf" || _analysis.Machine.MachineCode == "Ma" || _analysis.Machine.MachineCode == "Mb")
                    {
                        marginTop = marginTop - 25;
                    }
                    else if (_analysis.Machine.MachineCode.Equals("Mw") || _analysis.Machine.MachineCode.Equals("Mx") || _analysis.Machine.MachineCode.Equals("Mt") || _analysis.Machine.MachineCode.Equals("Mk"))
                    {
                        if (_analysis.Machine.MachineCode.Equals("Mw") && _analysis.Machine.REGIONCODE == "EN" && _analysis.Machine.IsKgLb == 1)
                        {
                            _drawGraphics.DrawString(title, fontB, new SolidBrush(Color.Black), MeasureString(marginLeft, marginTop, title, textAlignment, fontB));
                        }
                    }
                    else
                    {
                        _drawGraphics.DrawString(title, fontB, new SolidBrush(Color.Black),
                            MeasureString(marginLeft, marginTop, title, textAlignment, fontB));
                    }

                    int lineCount = 1;

                    foreach (var row in list)
                    {
                        var item1 = row.Item1;
                        var item2 = row.Item2;
                        var item3 = row.Item3;
                        int lineAdd = 0;
                        int spaceAdd = 0;
                        int emptyValueLineAdd = 0;

                        // Row 6 is the arm-difference heading, whose text can wrap or contain a
                        // newline, so rows 7 and 8 (the difference values) are pushed lower. The
                        // push is 20 px for PL, 35 px for DE and ES, and 15 px otherwise. For EN,
                        // row 7 lands at marginTop + 7 × 25 + 15 = marginTop + 190.
                        if (lineCount > 6)
                        {
                            if (lang.Equals("PL"))
                            {
                                lineAdd = 20;
                            }
                            else if (lang.Equals("DE"))
                            {
                                lineAdd = 35;
                            }
                            else if (lang.Equals("ES"))
                            {
                                lineAdd = 35;
                            }
                            else
                            {
                                lineAdd = 15;
                            }
                        }

                        if (lang.Equals("RU"))
                        {
                            spaceAdd = 30;
                        }
                        else if (lang.Equals("TH"))
                        {
                            spaceAdd = 5;
                            emptyValueLineAdd = 30;
                        }
                        else if (lang.Equals("ES"))
                        {
                            // ES pulls the arm column 10 px left and pushes the value column 10 px
                            // right.
                            spaceAdd = -10;
                            emptyValueLineAdd = 10;
                        }

                        _drawGraphics.DrawString(item1, fontR, new SolidBrush(Color.Black),
                            MeasureString(marginLeft, marginTop + lineCount * 25 + lineAdd, item1, textAlignment, fontR));
                        _drawGraphics.DrawString(item2, fontR, new SolidBrush(Color.Black),
                            MeasureString(marginLeft + 80 + spaceAdd, marginTop + lineCount * 25 + lineAdd, item2, textAlignment,
                                fontR));
                        _drawGraphics.DrawString(item3, fontR, new SolidBrush(Color.Black),
                            MeasureString(marginLeft + 200 + emptyValueLineAdd, marginTop + lineCount * 25 + lineAdd, item3,
                                "ALIGN_RIGHT", fontR));

                        lineCount++;
                    }
                } else {
                    // Plain form as five strings: a systolic line with both arms, a diastolic line
                    // with both arms, pulse, the difference heading, and both differences on one
                    // line.
                    var lines = new string[]
                    {
                        string.Format("{0} {1} {2} {3} / {4} {5} {6}",
                            systolicLabel, leftLabel, leftSystolicPressure, mmhg, rightLabel, rightSystolicPressure, mmhg),
                        string.Format("{0} {1} {2} {3} / {4} {5} {6}",
                            diastolicLabel, leftLabel, leftDiastolicPressure, mmhg, rightLabel, rightDiastolicPressure, mmhg),
                        pressure > 0
                            ? string.Format("{0}  {1} {2}", pulseLabel, pressure, ms)
                            : string.Format("{0}    {1}", pulseLabel, ms), armDiffLabel,
                        string.Format("{0} {1} {2}, {3} {4} {5}", systolicDiffLabel,
                            Math.Abs(leftSystolicPressure - rightSystolicPressure), mmhg,
                            diastolicDiffLabel, Math.Abs(leftDiastolicPressure - rightDiastolicPressure),
                            mmhg)
                    };
                    int lineIndex = 0;
                    foreach (string line in lines)
                    {
                        _drawGraphics.DrawString(line, fontR, new SolidBrush(Color.Black),
                            MeasureString(marginLeft, marginTop + lineIndex * 25, line, textAlignment, fontR));
                        // A string containing a newline fills two rows, so the counter advances an
                        // extra step to keep the next line clear of it. For example, the English
                        // heading at index 3 draws at marginTop + 75, and the difference line then
                        // lands at index 5, marginTop + 125.
                        if (line.IndexOf("\n") > -1)
                            ++lineIndex;
                        ++lineIndex;
                    }
                }
            }
        }
    

        /// <summary>
        /// Draws one body-type grade for the element named by the value attribute. The grade comes
        /// from ValueToString, which is passed the key wrapped in double braces. FatType, KikoFatXy
        /// and BODY_TYPE_27 are parsed directly, and parse failures skip drawing. For any other
        /// key, the number is read as a string of digits, one per body region: Arm.Left is digit 0,
        /// Arm.Right 1, Leg.Left 2, Leg.Right 3 and Trunk 4. For example, 12345 with body Trunk
        /// gives grade 5, and with Leg.Left gives 3. The grade then selects a matching child node,
        /// which supplies either text or a symbol position.
        /// </summary>
        private void ParseNodeBodyType(XmlNode bodyNode)
        {
            var xmlAttributeCollection = bodyNode.Attributes;

            if (xmlAttributeCollection == null)
            {
                return;
            }

            // For ApVersion CN0113 only, a node whose type is Hemodialysis is skipped whenever the
            // DEVICE_Hemodialysis flag is anything other than "0". A missing type attribute leaves
            // type empty, so the node is drawn.
            if (_analysis.Machine.ApVersion.Equals("CN0113"))
            {
                var type = string.Empty;

                try
                {
                    type = xmlAttributeCollection["type"].Value;
                }
                catch (NullReferenceException) { }

                if (!(GLOBAL_VAR.gGLOBAL_VAR.DEVICE_Hemodialysis.Equals("0")) && type.Equals("Hemodialysis"))
                {
                    return;
                }
            }

            // lineAdd is never changed below, so single-line text is always drawn at marginTop.
            var lineAdd = 0;
            var font = CreateFont(xmlAttributeCollection["font"].Value, xmlAttributeCollection["textSize"].Value,
                xmlAttributeCollection["textStyle"].Value);
            var textAlignment = xmlAttributeCollection["textAlignment"].Value;
            var marginLeft = int.Parse(xmlAttributeCollection["marginLeft"].Value);
            var marginTop = int.Parse(xmlAttributeCollection["marginTop"].Value);
            var key = xmlAttributeCollection["value"].Value;
            var value = 0;
            var format = ValueToString("{{" + xmlAttributeCollection["value"].Value + "}}");

            if (key == "FatType" || key == "KikoFatXy" || key == "BODY_TYPE_27")
                
            {
                if (key == "KikoFatXy")
                {
                    try
                    {
                        // For KikoFatXy, only the last character of the string is taken as the
                        // grade, so "23" gives 3. An empty string or a non-digit last character
                        // returns without drawing.
                        var temp = format.Last();
                        value = int.Parse(temp.ToString());
                    }
                    catch
                    {
                        return;
                    }
                }
                else
                {
                    try
                    {
                        value = int.Parse(format);
                    }
                    catch
                    {
                        return;
                    }
                }
            }
            else
            {
                // Unlike the three keys above, a non-numeric value here is not caught and throws.
                value = int.Parse(format);

                // An unrecognised body value leaves the whole parsed number as the grade. A
                // missing body attribute throws. The digit lookup needs the number's decimal text
                // to be long enough: Trunk reads index 4, so it needs at least five digits,
                // otherwise the indexer throws.
                switch (xmlAttributeCollection["body"].Value)
                {
                    case "Arm.Left":
                        {
                            var tempValue = value.ToString()[0];
                            value = int.Parse(tempValue.ToString());
                            break;
                        }
                    case "Arm.Right":
                        {
                            var tempValue = value.ToString()[1];
                            value = int.Parse(tempValue.ToString());
                            break;
                        }
                    case "Trunk":
                        {
                            var tempValue = value.ToString()[4];
                            value = int.Parse(tempValue.ToString());
                            break;
                        }
                    case "Leg.Left":
                        {
                            var tempValue = value.ToString()[2];
                            value = int.Parse(tempValue.ToString());
                            break;
                        }
                    case "Leg.Right":
                        {
                            var tempValue = value.ToString()[3];
                            value = int.Parse(tempValue.ToString());
                            break;
                        }
                }
            }

            // Defaults to text rendering when the display attribute is absent. A value other than
            // text or symbol draws nothing.
            var display = "text";

            try
            {
                display = xmlAttributeCollection["display"].Value;
            }
            catch (NullReferenceException) { }

            if (display == "text")
            {
                // Picks the first child whose numeric value attribute equals the grade and takes
                // its text attribute. A child with attributes but no value attribute throws. No
                // match leaves bodyType null, which is replaced by empty text just below.
                var bodyType = (from XmlNode child in bodyNode.ChildNodes
                                where child.Attributes != null
                                where int.Parse(child.Attributes["value"].Value) == value
                        select child.Attributes["text"].Value)
                    .FirstOrDefault();

                if (bodyType == null)
                {
                    bodyType = string.Empty;
                }

                try
                {
                    string lang = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);

                    // For EN and US sheets, muscle-mass grade wording is rewritten. Matching
                    // ignores case because both sides are compared in upper case. Any exception
                    // thrown in this block is swallowed, leaving the child's text unchanged.
                    if (lang.Equals("EN") || lang.Equals("US"))
                    {
                        if (!_analysis.IS_APBOARD)
                        {
                            if (key.ToUpper().Equals("MUSCLEMASS.GRADE"))
                            {
                                if (bodyType.ToUpper().Equals("LACK"))
                                {
                                    bodyType = "Under";
                                }
                                else if (bodyType.ToUpper().Equals("FIT"))
                                {
                                    bodyType = "Optimal";
                                }
                            }
                        }
                        else
                        {
                            if (key.ToUpper().Equals("MUSCLEMASS.GRADE"))
                            {
                                // Boards reporting algorithm version 2 or higher map Well to Over
                                // and Optimal to Normal, and keep Under with fixed capitalisation.
                                // Older boards map Under to Lack and Optimal to Fit.
                                if (Common.GetApVersionToAlgorithmVer(_analysis.Machine.ApVersion) >= 2)
                                {
                                    if (bodyType.ToUpper().Equals("WELL"))
                                    {
                                        bodyType = "Over";
                                    }
                                    else if (bodyType.ToUpper().Equals("UNDER"))
                                    {
                                        bodyType = "Under";
                                    }
                                    else if (bodyType.ToUpper().Equals("OPTIMAL"))
                                    {
                                        bodyType = "Normal";
                                    }
                                }
                                else
                                {
                                    if (bodyType.ToUpper().Equals("UNDER"))
                                    {
                                        bodyType = "Lack";
                                    }
                                    else if (bodyType.ToUpper().Equals("OPTIMAL"))
                                    {
                                        bodyType = "Fit";
                                    }
                                }
                            }
                        }
                    }
                }
                catch { }

                // A pipe character in the child text marks a line break. Text with breaks is
                // raised 10 px so that the extra lines stay near the anchor point.
                if (bodyType.IndexOf('|') > -1)
                {
                    bodyType = bodyType.Replace('|', '\n');
                    _drawGraphics.DrawString(bodyType, font, new SolidBrush(Color.Black),
                        MeasureString(marginLeft, marginTop - 10, bodyType, textAlignment, font));
                }
                else
                {
                    _drawGraphics.DrawString(bodyType, font, new SolidBrush(Color.Black),
                        MeasureString(marginLeft, marginTop + lineAdd, bodyType, textAlignment, font));
                }
            }
            else if (display == "symbol")
            {
                // Symbol mode draws a single marker glyph at the matching child's marginLeft and
                // marginTop, added to the node's own margins. For example, node marginLeft 300 and
                // child marginLeft 40 place it at 340. No matching child draws nothing.
                var bodyType = "■";
                var child =
                    (from XmlNode childs in bodyNode.ChildNodes
                     where childs.Attributes != null
                     where int.Parse(childs.Attributes["value"].Value) == value
                     select childs)
                    .FirstOrDefault();

                if ((child?.Attributes) == null) return;
                if ((child?.Attributes) == null) return;
                var left = int.Parse(child.Attributes["marginLeft"].Value) + marginLeft;
                var taop = int.Parse(child.Attributes["marginTop"].Value) + marginTop;
                _drawGraphics.DrawString(bodyType, font, new SolidBrush(Color.Black),
                    MeasureString(left, taop, bodyType, textAlignment, font));
            }
        }

        /// <summary>
        /// Draws a history table: each selected stored analysis gets one row of child-node values,
        /// with rows 36 px apart. _analysis is reassigned before each row, so any code that reads
        /// _analysis during that row sees that record.
        /// </summary>
        private void ParseNodeAccumulateText(XmlNode accumulateNode)
        {
            XmlAttributeCollection xmlAttributeCollection = accumulateNode.Attributes;

            if (xmlAttributeCollection == null) return;

            Font font = CreateFont(xmlAttributeCollection["font"].Value, xmlAttributeCollection["textSize"].Value, xmlAttributeCollection["textStyle"].Value);
            string textAlignment = xmlAttributeCollection["textAlignment"].Value;
            int range = int.Parse(xmlAttributeCollection["range"].Value);

            int line = 0;

            // Copies _recordAnalysis, takes its first range entries and reverses them, so the
            // range-th entry is drawn on the top row and the first entry on the last row. A range
            // of zero or less yields no rows.
            var take = new List<Analysis>(_recordAnalysis).Take(range);

            var aList = take.Reverse().ToList();

            // A single record is drawn on the second row (36 px down) instead of the first. With a
            // child marginTop of 200, it lands at 236.
            if (aList.Count == 1)
            {
                line = 1;
            }

            foreach (var item in aList)
            {
                _analysis = item;

                foreach (XmlNode child in accumulateNode.ChildNodes)
                {
                    // A child without attributes, such as a comment or text node, ends the whole
                    // method, not just this child, so later children and records are not drawn.
                    if (child.Attributes == null) return;

                    var left = int.Parse(child.Attributes["marginLeft"].Value);
                    int top = int.Parse(child.Attributes["marginTop"].Value) + line * 36;
                    string str;

                    if (child.Name == "date")
                    {
                        var analysisDate = _analysis?.AnalysisDate;
                        // A missing date breaks out of this record's child loop only. The rest of
                        // its children are skipped, but the next record still gets a row.
                        if (analysisDate == null) break;
                        _ = child.Attributes["format"].Value;

                        //．言語ファイルのDateFormatを使って整形する。
                        str = Common.GetDateFormatFromLang(DateTime.ParseExact(analysisDate, "yyyyMMddHHmm",
                                CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal), "",
                            Settings.Default.LanguageTag, false);
                    }
                    else
                    {
                        var valueName = child.Attributes["value"].Value;
                        // The concatenation yields the value name plus .Value wrapped in double
                        // braces. The result is parsed as a decimal in the current culture and
                        // throws on non-numeric text.
                        var value = decimal.Parse(ValueToString("{{" + valueName + ".Value}" + "}"));
                        str = value.ToString(CultureInfo.CurrentCulture);

                        try
                        {
                            // round-off is optional: when the attribute is absent, the indexer
                            // returns null, and the resulting NullReferenceException is caught,
                            // leaving the unrounded text. A non-numeric round-off value throws
                            // FormatException, which is not caught.
                            var roundOff = double.Parse(child.Attributes["round-off"].Value);
                            str = (ConvertFloatingPointData(str, roundOff)).ToString(CultureInfo.CurrentCulture);
                        }
                        catch (NullReferenceException) { }
                    }

                    _drawGraphics.DrawString(str, font, new SolidBrush(Color.Black), MeasureString(left, top, str, textAlignment, font));
                }

                // Stops once the row count reaches range. With range 3 and three records, rows 0,
                // 1 and 2 are drawn, then the method returns. A single record starts at row 1, so
                // with range 2 it returns after that one row.
                line++;
                if (line >= range) return;
            }
        }
    }
}
