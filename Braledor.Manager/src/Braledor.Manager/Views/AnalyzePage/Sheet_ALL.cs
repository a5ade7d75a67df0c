/*
 * Draws the blood-pressure block, the QR code with its caption, and the child growth curve onto
 * the shared `_drawGraphics` surface of a result sheet. It also provides a helper for drawing
 * multi-line text. Each `ParseNode` method takes an XML layout node and reads its position, font
 * and alignment attributes. It then takes measured values from `_analysis`, picks localized text
 * from `Resources` using a language code derived from the machine's ApVersion and the
 * `LanguageTag` setting, and places every string through `MeasureString`. The chosen layout
 * depends on the machine code, country code, language, unit mode (`IsKgLb`), `_pageNumber` and
 * whether the member is a child.
 */
using Braledor.Api.GLOBAL_VAR;
using Braledor.Api.Model;
using Braledor.Manager.Properties;
using Braledor.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Xml;

namespace Braledor.Manager.Views.AnalyzePage
{
	using Resources = Braledor.Manager.Properties.Resources;
	public partial class Sheet_ALL
	{
		/// <summary>
		/// For language codes TW and SA the text is split into lines, and each trimmed line is
		/// positioned on its own by `MeasureString`, so the alignment applies per line. For all
		/// other languages the whole string is positioned once and drawn in one call.
		/// </summary>
		private void DrawStringArab(string sDescription, Font font, SolidBrush brush, float marginLeft, float marginTop, string textAlignment)
		{
			string languageCode = Common.LanguageCodeFromApVersion(this._analysis.Machine.ApVersion, Settings.Default.LanguageTag);
			if (languageCode.Equals("TW") || languageCode.Equals("SA"))
			{
				// CRLF is collapsed to LF before splitting on '\n', so Windows-style text yields
				// the same lines as LF-only text.
				string[] lines = sDescription.Replace("\r\n", "\n").Split(new char[]
				{
					'\n'
				});
				for (int i = 0; i < lines.Length; i++)
				{
					PointF linePosition = this.MeasureString(marginLeft, marginTop, lines[i].Trim(), textAlignment, font);
					// Line spacing is three times the font size rather than a measured line
					// height. With an 8-point font, for example, the third line (i = 2) is drawn
					// 48 units below the first line's measured position.
					this._drawGraphics.DrawString(lines[i].Trim(), font, brush, new PointF(linePosition.X, linePosition.Y + (float)i * font.Size * 3f));
				}
				return;
			}
			// For every other language, any line breaks are left for `DrawString` to render,
			// starting from the single measured position.
			PointF position = this.MeasureString(marginLeft, marginTop, sDescription, textAlignment, font);
			this._drawGraphics.DrawString(sDescription, font, brush, position);
		}

		private void ParseNodeGraphGrowth(XmlNode graphGrowthNode)
		{
			XmlAttributeCollection attributes = graphGrowthNode.Attributes;
			if (attributes == null)
			{
				return;
			}
			// The curve is drawn only when `IsKid` accepts the analysis date against the member's
			// birthday. Adults get nothing.
			if (!ManagerCommon.IsKid(this._analysis.AnalysisDate, this._analysis.Member.Birthday))
			{
				return;
			}
			// Only these two margins are used later, as the origin for every curve call below.
			int marginLeft = int.Parse(attributes["marginLeft"].Value);
			int marginTop = int.Parse(attributes["marginTop"].Value);
			int.Parse(attributes["rectStartX"].Value);
			int.Parse(attributes["rectStartY"].Value);
			int.Parse(attributes["moveX"].Value);
			int.Parse(attributes["moveY"].Value);
			int.Parse(attributes["minAge"].Value);
			// The country code is the first two characters of ApVersion, so ApVersion must be at
			// least two characters long or `Substring` throws.
			string countryCode = this._analysis.Machine.ApVersion.Substring(0, 2);
			string genderText = string.Empty;
			genderText = Common.GenderString(this._analysis.Gender);
			int realAge = Common.GetRealAge(this._analysis.Member.Birthday, this._analysis.AnalysisDate);
			// The index is 1 only for the exact string "male". Any other value, including a
			// different casing, gives 2.
			int genderIndex = (!(this._analysis.Gender == "male")) ? 2 : 1;
			// These defaults are overwritten in every country branch below. `bmiTable` starts
			// empty and is replaced only in the Korean monthly branch, so it stays empty
			// everywhere else.
			int heightStart = 70;
			int weightStart = 0;
			int heightRowCount = 23;
			int weightRowCount = 18;
			int[,,] heightTable;
			int[,,] weightTable;
			int[,,] bmiTable = new int[0, 0, 0];
			int bmiStart = 70;
			int bmiRowCount = 23;
			// The four-part version of the executing assembly, compared below against four fixed
			// version strings.
			string versionString = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			if (countryCode == "KR")
			{
				heightStart = 70;
				weightStart = 5;
				heightRowCount = 24;
				weightRowCount = 18;
				// The monthly Korean tables, including the only BMI table, are chosen when the
				// assembly version matches one of the listed strings or when the program zone code
				// is 3. The same condition is repeated verbatim before each monthly drawing call
				// further down, so the tables and the drawing routine stay matched.
				if (versionString.Equals("0.7.45.60026") || versionString.Equals("0.7.45.60028") || versionString.Equals("0.7.45.60034") || versionString.Equals("0.7.45.60035") || gGLOBAL_VAR.Get_PrgZoneCode() == 3)
				{
					bmiStart = 10;
					bmiRowCount = 23;
					heightTable = Common.HEIGHT_TABLE_MONTH_KOR;
					weightTable = Common.WEIGHT_TABLE_MONTH_KOR;
					bmiTable = Common.BMI_TABLE_MONTH_KOR;
				}
				else
				{
					// Outside the monthly condition, Korea uses the yearly tables and has no BMI
					// table.
					heightTable = Common.HEIGHT_TABLE_KOR;
					weightTable = Common.WEIGHT_TABLE_KOR;
				}
			}
			else if (countryCode == "JP")
			{
				heightStart = 75;
				weightStart = 5;
				heightRowCount = 23;
				weightRowCount = 18;
				heightTable = Common.HEIGHT_TABLE_JPN;
				weightTable = Common.WEIGHT_TABLE_JPN;
			}
			else if (countryCode == "TW")
			{
				// In Taiwan the height axis starts at 75 for machine codes Mw and Mg and at 70 for
				// all other machines.
				if (this._analysis.Machine.MachineCode.Equals("Mw") || this._analysis.Machine.MachineCode.Equals("Mg"))
				{
					heightStart = 75;
				}
				else
				{
					heightStart = 70;
				}
				weightStart = 5;
				heightRowCount = 23;
				weightRowCount = 18;
				heightTable = Common.HEIGHT_TABLE_TW;
				weightTable = Common.WEIGHT_TABLE_TW;
			}
			else if (countryCode == "CN")
			{
				// China has the lowest height start (65) and the most height rows (25) of all
				// branches.
				heightStart = 65;
				weightStart = 5;
				heightRowCount = 25;
				weightRowCount = 18;
				heightTable = Common.HEIGHT_TABLE_CN;
				weightTable = Common.WEIGHT_TABLE_CN;
			}
			else if (countryCode == "RU")
			{
				// This branch and every following named-country branch set exactly the same values
				// as the final else branch: height from 85 over 22 rows, weight from 10 over 19
				// rows, and the ENG tables.
				heightStart = 85;
				weightStart = 10;
				heightRowCount = 22;
				weightRowCount = 19;
				heightTable = Common.HEIGHT_TABLE_ENG;
				weightTable = Common.WEIGHT_TABLE_ENG;
			}
			else if (countryCode == "TR")
			{
				heightStart = 85;
				weightStart = 10;
				heightRowCount = 22;
				weightRowCount = 19;
				heightTable = Common.HEIGHT_TABLE_ENG;
				weightTable = Common.WEIGHT_TABLE_ENG;
			}
			else if (countryCode == "NL")
			{
				heightStart = 85;
				weightStart = 10;
				heightRowCount = 22;
				weightRowCount = 19;
				heightTable = Common.HEIGHT_TABLE_ENG;
				weightTable = Common.WEIGHT_TABLE_ENG;
			}
			else if (countryCode == "NO")
			{
				heightStart = 85;
				weightStart = 10;
				heightRowCount = 22;
				weightRowCount = 19;
				heightTable = Common.HEIGHT_TABLE_ENG;
				weightTable = Common.WEIGHT_TABLE_ENG;
			}
			else if (countryCode == "DK")
			{
				heightStart = 85;
				weightStart = 10;
				heightRowCount = 22;
				weightRowCount = 19;
				heightTable = Common.HEIGHT_TABLE_ENG;
				weightTable = Common.WEIGHT_TABLE_ENG;
			}
			else if (countryCode == "SE")
			{
				heightStart = 85;
				weightStart = 10;
				heightRowCount = 22;
				weightRowCount = 19;
				heightTable = Common.HEIGHT_TABLE_ENG;
				weightTable = Common.WEIGHT_TABLE_ENG;
			}
			else if (countryCode == "SA")
			{
				heightStart = 85;
				weightStart = 10;
				heightRowCount = 22;
				weightRowCount = 19;
				heightTable = Common.HEIGHT_TABLE_ENG;
				weightTable = Common.WEIGHT_TABLE_ENG;
			}
			else if (countryCode == "FI")
			{
				heightStart = 85;
				weightStart = 10;
				heightRowCount = 22;
				weightRowCount = 19;
				heightTable = Common.HEIGHT_TABLE_ENG;
				weightTable = Common.WEIGHT_TABLE_ENG;
			}
			else if (countryCode == "IT")
			{
				heightStart = 85;
				weightStart = 10;
				heightRowCount = 22;
				weightRowCount = 19;
				heightTable = Common.HEIGHT_TABLE_ENG;
				weightTable = Common.WEIGHT_TABLE_ENG;
			}
			else if (countryCode == "PL")
			{
				heightStart = 85;
				weightStart = 10;
				heightRowCount = 22;
				weightRowCount = 19;
				heightTable = Common.HEIGHT_TABLE_ENG;
				weightTable = Common.WEIGHT_TABLE_ENG;
			}
			else if (countryCode == "CZ")
			{
				heightStart = 85;
				weightStart = 10;
				heightRowCount = 22;
				weightRowCount = 19;
				heightTable = Common.HEIGHT_TABLE_ENG;
				weightTable = Common.WEIGHT_TABLE_ENG;
			}
			else if (countryCode == "FR")
			{
				heightStart = 85;
				weightStart = 10;
				heightRowCount = 22;
				weightRowCount = 19;
				heightTable = Common.HEIGHT_TABLE_ENG;
				weightTable = Common.WEIGHT_TABLE_ENG;
			}
			else if (countryCode == "VN")
			{
				heightStart = 85;
				weightStart = 10;
				heightRowCount = 22;
				weightRowCount = 19;
				heightTable = Common.HEIGHT_TABLE_ENG;
				weightTable = Common.WEIGHT_TABLE_ENG;
			}
			else if (countryCode == "TH")
			{
				heightStart = 85;
				weightStart = 10;
				heightRowCount = 22;
				weightRowCount = 19;
				heightTable = Common.HEIGHT_TABLE_ENG;
				weightTable = Common.WEIGHT_TABLE_ENG;
			}
			else
			{
				// Any country code not listed above also falls back to the ENG tables.
				heightStart = 85;
				weightStart = 10;
				heightRowCount = 22;
				weightRowCount = 19;
				heightTable = Common.HEIGHT_TABLE_ENG;
				weightTable = Common.WEIGHT_TABLE_ENG;
			}
			// The node's "type" attribute selects the curve. "height" and "bmi" are matched
			// exactly, and any other value is treated as weight. A node without a "type" attribute
			// throws here.
			if ("height" == attributes["type"].Value)
			{
				// `IsKgLb` 1 or 3 selects the US drawing routine, and this check runs before the
				// Korean monthly check. Every call below shares the same origin (marginLeft+35,
				// marginTop+293), size 245×260, 5-point font and the literal 18. For example,
				// margins 100 and 400 give the origin (135, 693).
				if (this._analysis.Machine.IsKgLb == 1 || this._analysis.Machine.IsKgLb == 3)
				{
					// The argument after the table is 1 for height, 2 for weight and 3 for BMI.
					// The last argument is the measured value to plot for this member.
					this.fuDrawKikoBackgroundCurve_US(this._drawGraphics, 6f, new PointF((float)(marginLeft + 35), (float)(marginTop + 293)), new SizeF(245f, 260f), new Font(this.fuGetFontName(), 5f), heightRowCount, 18, heightStart, 5, heightTable, 1, realAge, genderIndex, (float)this._analysis.Height);
				}
				else if (countryCode == "KR" && (versionString.Equals("0.7.45.60026") || versionString.Equals("0.7.45.60028") || versionString.Equals("0.7.45.60034") || versionString.Equals("0.7.45.60035") || gGLOBAL_VAR.Get_PrgZoneCode() == 3))
				{
					this.fuDrawKikoBackgroundCurveMonth(this._drawGraphics, 6f, new PointF((float)(marginLeft + 35), (float)(marginTop + 293)), new SizeF(245f, 260f), new Font(this.fuGetFontName(), 5f), heightRowCount, 18, heightStart, 5, heightTable, 1, realAge, genderIndex, (float)this._analysis.Height);
				}
				else
				{
					this.fuDrawKikoBackgroundCurve(this._drawGraphics, 6f, new PointF((float)(marginLeft + 35), (float)(marginTop + 293)), new SizeF(245f, 260f), new Font(this.fuGetFontName(), 5f), heightRowCount, 18, heightStart, 5, heightTable, 1, realAge, genderIndex, (float)this._analysis.Height);
				}
			}
			else if ("bmi" == attributes["type"].Value)
			{
				// BMI is plotted only under the Korean monthly condition, which is also the only
				// case where `bmiTable` is filled. In every other case a "bmi" node draws nothing.
				// BMI passes 1 where height and weight pass 5.
				if (countryCode == "KR" && (versionString.Equals("0.7.45.60026") || versionString.Equals("0.7.45.60028") || versionString.Equals("0.7.45.60034") || versionString.Equals("0.7.45.60035") || gGLOBAL_VAR.Get_PrgZoneCode() == 3))
				{
					this.fuDrawKikoBackgroundCurveMonth(this._drawGraphics, 6f, new PointF((float)(marginLeft + 35), (float)(marginTop + 293)), new SizeF(245f, 260f), new Font(this.fuGetFontName(), 5f), bmiRowCount, 18, bmiStart, 1, bmiTable, 3, realAge, genderIndex, (float)this._analysis.BodyMassIdx.Value);
				}
			}
			else if (this._analysis.Machine.IsKgLb == 1 || this._analysis.Machine.IsKgLb == 3)
			{
				// `Weight.Value` is read from a nullable, so a missing weight throws
				// `InvalidOperationException`. The same applies to `BodyMassIdx` above.
				this.fuDrawKikoBackgroundCurve_US(this._drawGraphics, 6f, new PointF((float)(marginLeft + 35), (float)(marginTop + 293)), new SizeF(245f, 260f), new Font(this.fuGetFontName(), 5f), weightRowCount, 18, weightStart, 5, weightTable, 2, realAge, genderIndex, (float)this._analysis.Weight.Value);
			}
			else if (countryCode == "KR" && (versionString.Equals("0.7.45.60026") || versionString.Equals("0.7.45.60028") || versionString.Equals("0.7.45.60034") || versionString.Equals("0.7.45.60035") || gGLOBAL_VAR.Get_PrgZoneCode() == 3))
			{
				this.fuDrawKikoBackgroundCurveMonth(this._drawGraphics, 6f, new PointF((float)(marginLeft + 35), (float)(marginTop + 293)), new SizeF(245f, 260f), new Font(this.fuGetFontName(), 5f), weightRowCount, 18, weightStart, 5, weightTable, 2, realAge, genderIndex, (float)this._analysis.Weight.Value);
			}
			else
			{
				// The default weight curve is used when neither US units nor the Korean monthly
				// condition applies.
				this.fuDrawKikoBackgroundCurve(this._drawGraphics, 6f, new PointF((float)(marginLeft + 35), (float)(marginTop + 293)), new SizeF(245f, 260f), new Font(this.fuGetFontName(), 5f), weightRowCount, 18, weightStart, 5, weightTable, 2, realAge, genderIndex, (float)this._analysis.Weight.Value);
			}
		}

		/// <summary>
		/// The method draws nothing when the node has no attributes, when no QR image has been
		/// prepared, or when the machine's `IsQrcode` flag is 1.
		/// </summary>
		private void ParseNodeQRCode(XmlNode bloddPressure)
		{
			XmlAttributeCollection attributes = bloddPressure.Attributes;
			if (attributes == null)
			{
				return;
			}
			if (this.QRCodeImage == null)
			{
				return;
			}
			if (this._analysis.Machine.IsQrcode == 1)
			{
				return;
			}
			Font font = this.CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
			string textAlignment = attributes["textAlignment"].Value;
			int marginLeft = int.Parse(attributes["marginLeft"].Value);
			int marginTop = int.Parse(attributes["marginTop"].Value);
			// The image is always drawn as 190×190 at the raw margins, before any alignment shift.
			// The caption offsets below are therefore relative to this square.
			this._drawGraphics.DrawImage(this.QRCodeImage, marginLeft, marginTop, 190, 190);
			string languageCode = Common.LanguageCodeFromApVersion(this._analysis.Machine.ApVersion, Settings.Default.LanguageTag);
			// Caption keys are built by appending the language code. The branches below choose
			// which of the eight lines appear.
			string description1 = Resources.ResourceManager.GetString("ResultSheetQRDescription1_" + languageCode);
			string description2 = Resources.ResourceManager.GetString("ResultSheetQRDescription2_" + languageCode);
			string description3 = Resources.ResourceManager.GetString("ResultSheetQRDescription3_" + languageCode);
			string description4 = Resources.ResourceManager.GetString("ResultSheetQRDescription4_" + languageCode);
			string description5 = Resources.ResourceManager.GetString("ResultSheetQRDescription5_" + languageCode);
			string description6 = Resources.ResourceManager.GetString("ResultSheetQRDescription6_" + languageCode);
			string description7 = Resources.ResourceManager.GetString("ResultSheetQRDescription7_" + languageCode);
			string description8 = Resources.ResourceManager.GetString("ResultSheetQRDescription8_" + languageCode);
			// ALIGN_RIGHT moves only the caption 150 to the right. The image has already been
			// placed.
			if (textAlignment.Equals("ALIGN_RIGHT"))
			{
				marginLeft += 150;
			}
			if (ManagerCommon.IsKid(this._analysis))
			{
				marginTop += 50;
				marginLeft += 190;
				string[] lines = new string[]
				{
					description1,
					description2,
					description3
				};
				for (int i = 0; i < lines.Length; i++)
				{
					string line = lines[i];
					this._drawGraphics.DrawString(line, font, new SolidBrush(Color.Black), this.MeasureString(marginLeft, marginTop, line, textAlignment, font));
					marginTop += 15;
				}
				return;
			}
			if (this._pageNumber == 1 && (this._analysis.Machine.MachineCode == "Me" || this._analysis.Machine.MachineCode == "Mw" || this._analysis.Machine.MachineCode == "Mx" || this._analysis.Machine.MachineCode == "Mt") && !this._analysis.IS_APBOARD)
			{
				marginTop += 190;
				string[] lines = new string[]
				{
					description1,
					description2,
					description4,
					description5
				};
				for (int i = 0; i < lines.Length; i++)
				{
					string line = lines[i];
					this._drawGraphics.DrawString(line, font, new SolidBrush(Color.Black), this.MeasureString(marginLeft, marginTop, line, textAlignment, font));
					marginTop += 15;
				}
			}
			else if ((this._analysis.Machine.MachineCode == "Me" || this._analysis.Machine.MachineCode == "Mw" || this._analysis.Machine.MachineCode == "Mx" || this._analysis.Machine.MachineCode == "Mt") && this._analysis.IS_APBOARD)
			{
				marginTop += 190;
				if (!languageCode.Equals("KR"))
				{
					marginLeft += 15;
				}
				string[] lines = new string[]
				{
					description1,
					description2,
					description4,
					description5
				};
				for (int i = 0; i < lines.Length; i++)
				{
					string line = lines[i];
					this._drawGraphics.DrawString(line, font, new SolidBrush(Color.Black), this.MeasureString(marginLeft, marginTop, line, textAlignment, font));
					marginTop += 15;
				}
			}
			else if (this._pageNumber == 1 && (this._analysis.Machine.MachineCode.Equals("Mg") || this._analysis.Machine.MachineCode.Equals("Mh") || this._analysis.Machine.MachineCode.Equals("Mv")))
			{
				marginTop += 60;
				marginLeft += 205;
				string[] lines = new string[]
				{
					description1,
					description2,
					description4,
					description5
				};
				for (int i = 0; i < lines.Length; i++)
				{
					string line = lines[i];
					this._drawGraphics.DrawString(line, font, new SolidBrush(Color.Black), this.MeasureString(marginLeft, marginTop, line, textAlignment, font));
					marginTop += 15;
				}
			}
			else
			{
				marginTop += 190;
				string[] lines = new string[]
				{
					description6,
					description7,
					description8
				};
				for (int i = 0; i < lines.Length; i++)
				{
					string line = lines[i];
					this._drawGraphics.DrawString(line, font, new SolidBrush(Color.Black), this.MeasureString(marginLeft, marginTop, line, textAlignment, font));
					marginTop += 15;
				}
			}
		}

		/// <summary>
		/// The layout is chosen by which systolic readings are positive. If the right arm is zero
		/// or negative, only labels and units are drawn with no values. If only the right arm is
		/// positive, a single arm is shown. If both are positive, both arms and their differences
		/// are shown.
		/// </summary>
		private void ParseNodeBloodPressure(XmlNode bloddPressure)
		{
			XmlAttributeCollection attributes = bloddPressure.Attributes;
			if (attributes == null)
			{
				return;
			}
			Font font = this.CreateFont(attributes["font"].Value, attributes["textSize"].Value, attributes["textStyle"].Value);
			// The bold variant is used only for the block title.
			Font boldFont = this.CreateFont(attributes["font"].Value, attributes["textSize"].Value, "bold");
			string textAlignment = attributes["textAlignment"].Value;
			int marginLeft = int.Parse(attributes["marginLeft"].Value);
			int marginTop = int.Parse(attributes["marginTop"].Value);
			int rightSystolicPressure = this._analysis.Pressure.RightSystolicPressure;
			int leftSystolicPressure = this._analysis.Pressure.LeftSystolicPressure;
			string languageCode = Common.LanguageCodeFromApVersion(this._analysis.Machine.ApVersion, Settings.Default.LanguageTag);
			string bpTitle = Resources.ResourceManager.GetString("BPAnalysis_" + languageCode);
			string maxLabel = Resources.ResourceManager.GetString("MaximumBloodPressure_" + languageCode);
			string minLabel = Resources.ResourceManager.GetString("MinimumBloodPressure_" + languageCode);
			string pulseLabel = Resources.ResourceManager.GetString("ResultSheetPulse_" + languageCode);
			string armDiffLabel = Resources.ResourceManager.GetString("LeftRightArmsBPDiff_" + languageCode);
			string leftAbbreviation = Resources.ResourceManager.GetString("LeftAbbreviation_" + languageCode);
			string rightAbbreviation = Resources.ResourceManager.GetString("RightAbbreviation_" + languageCode);
			Resources.ResourceManager.GetString("MaximumBloodPressure_EN");
			Resources.ResourceManager.GetString("MinimumBloodPressure_EN");
			// The difference rows reuse the maximum and minimum labels.
			string maxDiffLabel = maxLabel;
			string minDiffLabel = minLabel;
			string bloodUnit = Resources.ResourceManager.GetString("UnitBlood");
			string pulseUnit = Resources.ResourceManager.GetString("UnitPulse");
			// Only TH uses language-specific unit strings. Every other language takes the _EN
			// units, so the unsuffixed values read just above are always replaced.
			if (languageCode.Equals("TH"))
			{
				bloodUnit = Resources.ResourceManager.GetString("UnitBlood_" + languageCode);
				pulseUnit = Resources.ResourceManager.GetString("UnitPulse_" + languageCode);
			}
			else
			{
				bloodUnit = Resources.ResourceManager.GetString("UnitBlood_EN");
				pulseUnit = Resources.ResourceManager.GetString("UnitPulse_EN");
			}
			// When the right systolic reading is zero or negative, only Mg/Mh/Mv and Mw/Mx/Mt
			// machines draw anything. Other machines get an empty block, even if the left arm has
			// a reading.
			if (rightSystolicPressure <= 0)
			{
				if (this._analysis.Machine.MachineCode.Equals("Mg") || this._analysis.Machine.MachineCode.Equals("Mh") || this._analysis.Machine.MachineCode.Equals("Mv"))
				{
					// Two text lines hold the labels and units, separated by wide runs of spaces.
					// No numbers are included.
					string[] lines = new string[]
					{
						string.Format("{0}             {1} / {2}             {3}", new object[]
						{
							maxLabel,
							bloodUnit,
							minLabel,
							bloodUnit
						}),
						string.Format("{0}             {1}", pulseLabel, pulseUnit)
					};
					// CZ and TH use 9 spaces instead of 13 between label and unit.
					if (languageCode.Equals("CZ") || languageCode.Equals("TH"))
					{
						lines = new string[]
						{
							string.Format("{0}         {1} / {2}         {3}", new object[]
							{
								maxLabel,
								bloodUnit,
								minLabel,
								bloodUnit
							}),
							string.Format("{0}         {1}", pulseLabel, pulseUnit)
						};
					}
					for (int i = 0; i < lines.Length; i++)
					{
						string line = lines[i];
						this._drawGraphics.DrawString(line, font, new SolidBrush(Color.Black), this.MeasureString(marginLeft, marginTop, line, textAlignment, font));
						marginTop += 25;
					}
				}
				else if (this._analysis.Machine.MachineCode.Equals("Mw") || this._analysis.Machine.MachineCode.Equals("Mx") || this._analysis.Machine.MachineCode.Equals("Mt"))
				{
					// The same three labels are drawn as a table: labels use the node's alignment
					// at marginLeft, and units are right-aligned at marginLeft+200. Rows start at
					// 1, so with marginTop 300 they land at y 325, 350 and 375.
					List<Tuple<string, string>> rows = new List<Tuple<string, string>>();
					rows.Add(Tuple.Create<string, string>(string.Format("{0}", maxLabel), string.Format("{0}", bloodUnit)));
					rows.Add(Tuple.Create<string, string>(string.Format("{0}", minLabel), string.Format("{0}", bloodUnit)));
					rows.Add(Tuple.Create<string, string>(string.Format("{0}", pulseLabel), string.Format("{0}", pulseUnit)));
					int row = 1;
					using (List<Tuple<string, string>>.Enumerator enumerator = rows.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							Tuple<string, string> entry = enumerator.Current;
							string label = entry.Item1;
							string valueText = entry.Item2;
							this._drawGraphics.DrawString(label, font, new SolidBrush(Color.Black), this.MeasureString(marginLeft, marginTop + row * 25, label, textAlignment, font));
							this._drawGraphics.DrawString(valueText, font, new SolidBrush(Color.Black), this.MeasureString(marginLeft + 200, marginTop + row * 25, valueText, "ALIGN_RIGHT", font));
							row++;
						}
						// Returning inside the using block still disposes the enumerator before
						// the method ends.
						return;
					}
				}
			}
			else if (leftSystolicPressure <= 0)
			{
				// Right-arm-only case. The left systolic reading is zero or negative, so only
				// right-arm values and the pulse are shown.
				int rightDiastolicPressure = this._analysis.Pressure.RightDiastolicPressure;
				int pulse = this._analysis.Pressure.Pulse;
				// Layout 1 is a label/value table and layout 2 is inline lines. Mg/Mh/Mv and DE on
				// Mb always get layout 2. For EN or DE, `IsKgLb` 0 gives layout 1, and 1 or 3
				// gives layout 1 only on Mw/Mx/Mt. For other languages, Me and Mw/Mx/Mt get layout
				// 1. Everything else, including `IsKgLb` values other than 0, 1 and 3 under EN/DE,
				// keeps layout 2.
				int layoutType = 2;
				if (this._analysis.Machine.MachineCode.Equals("Mg") || this._analysis.Machine.MachineCode.Equals("Mh") || this._analysis.Machine.MachineCode.Equals("Mv"))
				{
					layoutType = 2;
				}
				else if (languageCode.Equals("DE") && this._analysis.Machine.MachineCode.Equals("Mb"))
				{
					layoutType = 2;
				}
				else if (languageCode.Equals("EN") || languageCode.Equals("DE"))
				{
					if (this._analysis.Machine.IsKgLb == 0)
					{
						layoutType = 1;
					}
					else if (this._analysis.Machine.IsKgLb == 1 || this._analysis.Machine.IsKgLb == 3)
					{
						if (this._analysis.Machine.MachineCode.Equals("Mw") || this._analysis.Machine.MachineCode.Equals("Mx") || this._analysis.Machine.MachineCode.Equals("Mt"))
						{
							layoutType = 1;
						}
						else
						{
							layoutType = 2;
						}
					}
				}
				else if (this._analysis.Machine.MachineCode.Equals("Me"))
				{
					layoutType = 1;
				}
				else if (this._analysis.Machine.MachineCode.Equals("Mw") || this._analysis.Machine.MachineCode.Equals("Mx") || this._analysis.Machine.MachineCode.Equals("Mt"))
				{
					layoutType = 1;
				}
				else
				{
					layoutType = 2;
				}
				if (layoutType == 1)
				{
					List<Tuple<string, string>> rows = new List<Tuple<string, string>>
					{
						Tuple.Create<string, string>(string.Format("{0}", maxLabel), string.Format("{0} {1}", rightSystolicPressure, bloodUnit)),
						Tuple.Create<string, string>(string.Format("{0}", minLabel), string.Format("{0} {1}", rightDiastolicPressure, bloodUnit))
					};
					// A pulse of zero or less shows only the unit, preceded by a space, in place
					// of the number.
					rows.Add((pulse > 0) ? Tuple.Create<string, string>(string.Format("{0}", pulseLabel), string.Format("{0} {1}", pulse, pulseUnit)) : Tuple.Create<string, string>(string.Format("{0}", pulseLabel), string.Format(" {0}", pulseUnit)));
					// Mf/Ma/Mb raise the rows by 25 so the first row sits at marginTop with no
					// title. Mw/Mx/Mt also skip the title but keep the 25 gap. Every other machine
					// draws the bold title at marginTop.
					if (this._analysis.Machine.MachineCode.Equals("Mf") || this._analysis.Machine.MachineCode.Equals("Ma") || this._analysis.Machine.MachineCode.Equals("Mb"))
					{
						marginTop -= 25;
					}
					else if (!this._analysis.Machine.MachineCode.Equals("Mw") && !this._analysis.Machine.MachineCode.Equals("Mx") && !this._analysis.Machine.MachineCode.Equals("Mt"))
					{
						this._drawGraphics.DrawString(bpTitle, boldFont, new SolidBrush(Color.Black), this.MeasureString(marginLeft, marginTop, bpTitle, textAlignment, boldFont));
					}
					int row = 1;
					using (List<Tuple<string, string>>.Enumerator enumerator = rows.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							Tuple<string, string> entry = enumerator.Current;
							string label = entry.Item1;
							string valueText = entry.Item2;
							this._drawGraphics.DrawString(label, font, new SolidBrush(Color.Black), this.MeasureString(marginLeft, marginTop + row * 25, label, textAlignment, font));
							this._drawGraphics.DrawString(valueText, font, new SolidBrush(Color.Black), this.MeasureString(marginLeft + 200, marginTop + row * 25, valueText, "ALIGN_RIGHT", font));
							row++;
						}
						return;
					}
				}
				string[] lines = new string[]
				{
					string.Format("{0} {1} {2} / {3} {4} {5}", new object[]
					{
						maxLabel,
						rightSystolicPressure,
						bloodUnit,
						minLabel,
						rightDiastolicPressure,
						bloodUnit
					}),
					(pulse > 0) ? string.Format("{0}  {1} {2}", pulseLabel, pulse, pulseUnit) : string.Format("{0}  {1}", pulseLabel, pulseUnit)
				};
				for (int i = 0; i < lines.Length; i++)
				{
					string line = lines[i];
					this._drawGraphics.DrawString(line, font, new SolidBrush(Color.Black), this.MeasureString(marginLeft, marginTop + i * 25, line, textAlignment, font));
				}
			}
			else
			{
				// Both-arms case. The selection rules below are identical to the right-arm-only
				// case, so a change to one must be repeated in the other.
				int rightDiastolicPressure = this._analysis.Pressure.RightDiastolicPressure;
				int leftDiastolicPressure = this._analysis.Pressure.LeftDiastolicPressure;
				int pulse = this._analysis.Pressure.Pulse;
				int layoutType = 2;
				if (this._analysis.Machine.MachineCode.Equals("Mg") || this._analysis.Machine.MachineCode.Equals("Mh") || this._analysis.Machine.MachineCode.Equals("Mv"))
				{
					layoutType = 2;
				}
				else if (languageCode.Equals("DE") && this._analysis.Machine.MachineCode.Equals("Mb"))
				{
					layoutType = 2;
				}
				else if (languageCode.Equals("EN") || languageCode.Equals("DE"))
				{
					if (this._analysis.Machine.IsKgLb == 0)
					{
						layoutType = 1;
					}
					else if (this._analysis.Machine.IsKgLb == 1 || this._analysis.Machine.IsKgLb == 3)
					{
						if (this._analysis.Machine.MachineCode.Equals("Mw") || this._analysis.Machine.MachineCode.Equals("Mx") || this._analysis.Machine.MachineCode.Equals("Mt"))
						{
							layoutType = 1;
						}
						else
						{
							layoutType = 2;
						}
					}
				}
				else if (this._analysis.Machine.MachineCode.Equals("Me"))
				{
					layoutType = 1;
				}
				else if (this._analysis.Machine.MachineCode.Equals("Mw") || this._analysis.Machine.MachineCode.Equals("Mx") || this._analysis.Machine.MachineCode.Equals("Mt"))
				{
					layoutType = 1;
				}
				else
				{
					layoutType = 2;
				}
				if (layoutType == 1)
				{
					// This builds eight rows: left and right systolic, left and right diastolic,
					// pulse, the arm-difference heading, then the absolute systolic and diastolic
					// differences. For example, left 130 and right 122 give a difference of 8.
					List<Tuple<string, string, string>> rows = new List<Tuple<string, string, string>>
					{
						Tuple.Create<string, string, string>(maxLabel, leftAbbreviation, string.Format("{0} {1}", leftSystolicPressure, bloodUnit)),
						Tuple.Create<string, string, string>("", rightAbbreviation, string.Format("{0} {1}", rightSystolicPressure, bloodUnit)),
						Tuple.Create<string, string, string>(minLabel, leftAbbreviation, string.Format("{0} {1}", leftDiastolicPressure, bloodUnit)),
						Tuple.Create<string, string, string>("", rightAbbreviation, string.Format("{0} {1}", rightDiastolicPressure, bloodUnit))
					};
					rows.Add((pulse > 0) ? Tuple.Create<string, string, string>(string.Format("{0}", pulseLabel), "", string.Format("{0} {1}", pulse, pulseUnit)) : Tuple.Create<string, string, string>(string.Format("{0}", pulseLabel), "", string.Format(" {0}", pulseUnit)));
					rows.Add(Tuple.Create<string, string, string>(armDiffLabel, "", ""));
					rows.Add(Tuple.Create<string, string, string>(maxDiffLabel, "", string.Format("{0} {1}", Math.Abs(leftSystolicPressure - rightSystolicPressure), bloodUnit)));
					rows.Add(Tuple.Create<string, string, string>(minDiffLabel, "", string.Format("{0} {1}", Math.Abs(leftDiastolicPressure - rightDiastolicPressure), bloodUnit)));
					if (this._analysis.Machine.MachineCode == "Mf" || this._analysis.Machine.MachineCode == "Ma" || this._analysis.Machine.MachineCode == "Mb")
					{
						marginTop -= 25;
					}
					else if (!this._analysis.Machine.MachineCode.Equals("Mw") && !this._analysis.Machine.MachineCode.Equals("Mx") && !this._analysis.Machine.MachineCode.Equals("Mt"))
					{
						this._drawGraphics.DrawString(bpTitle, boldFont, new SolidBrush(Color.Black), this.MeasureString(marginLeft, marginTop, bpTitle, textAlignment, boldFont));
					}
					int row = 1;
					using (List<Tuple<string, string, string>>.Enumerator enumerator = rows.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							Tuple<string, string, string> entry = enumerator.Current;
							string label = entry.Item1;
							string sideText = entry.Item2;
							string valueText = entry.Item3;
							int extraOffsetY = 0;
							int sideOffsetX = 0;
							int valueOffsetX = 0;
							// Rows 7 and 8, the two difference values after the heading in row 6,
							// drop an extra 15 units, or 20 for PL. With marginTop 300, row 7
							// lands at 300 + 175 + 15 = 490.
							if (row > 6)
							{
								if (languageCode.Equals("PL"))
								{
									extraOffsetY = 20;
								}
								else
								{
									extraOffsetY = 15;
								}
							}
							// RU shifts the side column (L/R) 30 to the right. TH shifts it 5 to
							// the right and the value column 30 to the right.
							if (languageCode.Equals("RU"))
							{
								sideOffsetX = 30;
							}
							else if (languageCode.Equals("TH"))
							{
								sideOffsetX = 5;
								valueOffsetX = 30;
							}
							this._drawGraphics.DrawString(label, font, new SolidBrush(Color.Black), this.MeasureString(marginLeft, marginTop + row * 25 + extraOffsetY, label, textAlignment, font));
							// The side column sits at marginLeft+80 with the node's alignment.
							// Values are right-aligned at marginLeft+200 plus any language offset.
							this._drawGraphics.DrawString(sideText, font, new SolidBrush(Color.Black), this.MeasureString(marginLeft + 80 + sideOffsetX, marginTop + row * 25 + extraOffsetY, sideText, textAlignment, font));
							this._drawGraphics.DrawString(valueText, font, new SolidBrush(Color.Black), this.MeasureString(marginLeft + 200 + valueOffsetX, marginTop + row * 25 + extraOffsetY, valueText, "ALIGN_RIGHT", font));
							row++;
						}
						return;
					}
				}
				// Layout 2 uses five lines: systolic L/R, diastolic L/R, pulse, the difference
				// heading, and both differences on one line.
				string[] lines = new string[]
				{
					string.Format("{0} {1} {2} {3} / {4} {5} {6}", new object[]
					{
						maxLabel,
						leftAbbreviation,
						leftSystolicPressure,
						bloodUnit,
						rightAbbreviation,
						rightSystolicPressure,
						bloodUnit
					}),
					string.Format("{0} {1} {2} {3} / {4} {5} {6}", new object[]
					{
						minLabel,
						leftAbbreviation,
						leftDiastolicPressure,
						bloodUnit,
						rightAbbreviation,
						rightDiastolicPressure,
						bloodUnit
					}),
					(pulse > 0) ? string.Format("{0}  {1} {2}", pulseLabel, pulse, pulseUnit) : string.Format("{0}    {1}", pulseLabel, pulseUnit),
					armDiffLabel,
					string.Format("{0} {1} {2}, {3} {4} {5}", new object[]
					{
						maxDiffLabel,
						Math.Abs(leftSystolicPressure - rightSystolicPressure),
						bloodUnit,
						minDiffLabel,
						Math.Abs(leftDiastolicPressure - rightDiastolicPressure),
						bloodUnit
					})
				};
				// `lineIndex` takes an extra step for any line containing "\n", so a wrapped
				// resource string such as the difference heading does not overlap the next line.
				// Only one extra 25-unit slot is added, however many breaks the line contains.
				int lineIndex = 0;
				for (int i = 0; i < lines.Length; i++)
				{
					string line = lines[i];
					this._drawGraphics.DrawString(line, font, new SolidBrush(Color.Black), this.MeasureString(marginLeft, marginTop + lineIndex * 25, line, textAlignment, font));
					if (line.IndexOf("\n") > -1)
					{
						lineIndex++;
					}
					lineIndex++;
				}
			}
		}
	}
}
