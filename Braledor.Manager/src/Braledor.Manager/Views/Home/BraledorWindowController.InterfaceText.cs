/*
 * Serializes one body-composition Analysis into a single delimited text record for an interface
 * file. GetInterfaceResultTextFile picks one fixed column layout: the measured-file layout when
 * its flag is set, otherwise a layout chosen by the machine code. When the flag is false and no
 * code matches, it returns an empty string. Every field is followed by the caller's separator, and
 * most layouts round numbers with fixed patterns. Bar values come from GetGraphPercent. Field
 * order is the file's contract, so inserting or moving one append shifts every later column for
 * whoever reads the record.
 */
using Braledor.Api.Model;
using Braledor.Manager.Properties;
using System;

namespace Braledor.Manager.Views.Home
{
    using Resources = Braledor.Manager.Properties.Resources;
    public partial class BraledorWindowController
	{
	    /// <summary>
	    /// Returns the record as one string in which each value, including the last, is followed by
	    /// sSpec. A non-empty result therefore always ends with sSpec, and a reader that splits on
	    /// it sees one trailing empty item. The flag is tested before the machine code, so the
	    /// measured-file layout wins for any machine. Layout selection uses ordinal, case-sensitive
	    /// Equals on Machine.MachineCode, so a code like "mg" matches no branch. A null analysis,
	    /// Machine or MachineCode throws before any branch runs, and a null Member, Gender or
	    /// AnalysisDate throws inside whichever branch is taken.
	    /// </summary>
	    private string GetInterfaceResultTextFile(Analysis analysis, bool bInterfaceMeasuredFileOkChart, string sSpec)
        {
            // The record starts empty and is only ever appended to. If none of the layout branches
            // below is entered, it is returned as string.Empty, so an empty result means the flag
            // was false and the machine code was not one of the listed codes.
            string text = string.Empty;
            // Computed once, before any branch, so the lookup also runs for the measured-file
            // layout and for unmatched codes, neither of which reads it. It receives the analysis'
            // ApVersion together with the saved LanguageTag setting. The machine-specific branches
            // compare the result with "JP" and "TW" to decide whether SMI, ASMI and FFMI columns
            // are written, so the same analysis can be exported with a different column count.
            // Those branches call Equals on it, so they need it to be non-null.
            string languageCodeFromApVersion = Braledor.Util.Common.LanguageCodeFromApVersion(analysis.Machine.ApVersion, Settings.Default.LanguageTag);
            // Custom numeric patterns: format rounds to one decimal, format2 to two and format3 to
            // three, and each keeps at least one digit before the point. For example, 72.34
            // becomes "72.3", "72.34" and "72.340", and 0.5 under format becomes "0.5".
            // string.Format without a provider uses the current culture, so on some systems the
            // decimal separator is a comma. That matters to a reader when sSpec is also a comma.
            string format = "{0:0.0}";
            string format2 = "{0:0.00}";
            string format3 = "{0:0.000}";
            // Measured-file layout, used whenever the flag is true regardless of machine code.
            // Unlike the other layouts, it starts with date and time, writes the ID before the
            // name, and reduces each segmental value to a one-digit status code before listing the
            // raw values. It writes no impedance readings, edema, SMI-type columns or left-side
            // pressures. It ends with five empty placeholder fields.
            if (bInterfaceMeasuredFileOkChart)
            {
                // AnalysisDate is read as a compact string: characters 0–3, 4–5 and 6–7 are joined
                // with dashes, so a value shaped YYYYMMDDhhmm yields YYYY-MM-DD. Nothing is
                // validated. Non-digit characters are copied through as they are, and a string
                // shorter than the requested span makes Substring throw
                // ArgumentOutOfRangeException.
                text = text + analysis.AnalysisDate.Substring(0, 4) + "-" + analysis.AnalysisDate.Substring(4, 2) + "-" + analysis.AnalysisDate.Substring(6, 2) + sSpec;
                // Characters 8–9 and 10–11 become hours and minutes, and seconds are always
                // written as ":00". AnalysisDate must therefore be at least 12 characters long,
                // and anything after position 11 is ignored. The same two date and time columns
                // are built this way in every layout, only at different positions.
                text = text + analysis.AnalysisDate.Substring(8, 2) + ":" + analysis.AnalysisDate.Substring(10, 2) + ":00" + sSpec;
                // In this layout the ID precedes the name. Every machine-specific layout writes
                // the name first, then the ID, then date and time, so a consumer that handles more
                // than one layout must account for the swapped leading columns.
                text = text + analysis.Member.IdNumber + sSpec;
                // The member name is appended as stored, with no quoting or escaping around it.
                text = text + analysis.Member.Name + sSpec;
                // Height is rounded to one decimal. Age, on the next line, goes through no
                // pattern, so its text is whatever its own ToString produces.
                text = text + string.Format(format, analysis.Height) + sSpec;
                text = text + analysis.Age + sSpec;
                // Gender is lowercased and compared with "male". Any other content, including
                // empty text, an abbreviation or stray spaces, falls to the else branch and writes
                // the Female resource. The column holds the Resources text rather than the stored
                // value, so its wording follows the resource culture. A null Gender throws at
                // ToLower.
                if (analysis.Gender.ToLower().Equals("male"))
                {
                    text = text + Resources.Male + sSpec;
                }
                else
                {
                    text = text + Resources.Female + sSpec;
                }
                // Each measure in this run is written as value, low boundary and top boundary, all
                // with one decimal. Weight adds BoundaryStandard as a fourth column. Weight.Value
                // appears again further down next to its bar value, so the same number fills two
                // columns of this layout.
                text = text + string.Format(format, analysis.Weight.Value) + sSpec;
                text = text + string.Format(format, analysis.Weight.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.Weight.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Weight.BoundaryStandard) + sSpec;
                // BeautyWeight is exported only by this layout; none of the machine-specific
                // branches writes it.
                text = text + string.Format(format, analysis.BeautyWeight) + sSpec;
                // The value, low and top triplets follow a fixed order: lean body mass, muscle
                // mass, total body water, protein, mineral and body fat mass. Skeletal muscle and
                // intracellular or extracellular water, which some machine layouts add here, are
                // not part of this layout.
                text = text + string.Format(format, analysis.LeanBodyMass.Value) + sSpec;
                text = text + string.Format(format, analysis.LeanBodyMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.LeanBodyMass.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.Value) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.TotBodyWater.Value) + sSpec;
                text = text + string.Format(format, analysis.TotBodyWater.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.TotBodyWater.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Protein.Value) + sSpec;
                text = text + string.Format(format, analysis.Protein.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.Protein.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Mineral.Value) + sSpec;
                text = text + string.Format(format, analysis.Mineral.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.Mineral.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.Value) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.BoundaryTop) + sSpec;
                // Each of the next four measures is written as its one-decimal value followed by
                // GetGraphPercent's result for that value. The bar uses the measure's BoundaryMin
                // and BoundaryMax, a different pair of fields from the BoundaryLow and BoundaryTop
                // written earlier. Weight and BodyFatMass values repeat here, so each occupies two
                // columns in this record.
                text = text + string.Format(format, analysis.Weight.Value) + sSpec;
                text = text + GetGraphPercent(analysis.Weight.Value, analysis.Weight.BoundaryMin, analysis.Weight.BoundaryMax) + sSpec;
                text = text + string.Format(format, analysis.BodyMassIdx.Value) + sSpec;
                text = text + GetGraphPercent(analysis.BodyMassIdx.Value, analysis.BodyMassIdx.BoundaryMin, analysis.BodyMassIdx.BoundaryMax) + sSpec;
                text = text + string.Format(format, analysis.BodyFatRate.Value) + sSpec;
                text = text + GetGraphPercent(analysis.BodyFatRate.Value, analysis.BodyFatRate.BoundaryMin, analysis.BodyFatRate.BoundaryMax) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.Value) + sSpec;
                text = text + GetGraphPercent(analysis.BodyFatMass.Value, analysis.BodyFatMass.BoundaryMin, analysis.BodyFatMass.BoundaryMax) + sSpec;
                // WaistHipRatio.Level is written in its default form. It is then charted against a
                // fixed range of 0 to 20 rather than stored bounds. The cast matches
                // GetGraphPercent's decimal parameters, which the 0m and 20m literals show. This
                // same fixed range recurs in every layout.
                text = text + analysis.WaistHipRatio.Level + sSpec;
                text = text + GetGraphPercent((decimal)analysis.WaistHipRatio.Level, 0m, 20m) + sSpec;
                // The visceral fat area value has no pattern applied, so unlike the one-decimal
                // columns around it, its text comes straight from the value's own ToString.
                text = text + analysis.VisFatArea.Value + sSpec;
                text = text + GetGraphPercent(analysis.VisFatArea.Value, analysis.VisFatArea.BoundaryMin, analysis.VisFatArea.BoundaryMax) + sSpec;
                // The waist measurement gets one decimal, while the ratio on the next line uses
                // format2. A ratio of 0.876 therefore prints as "0.88", where format would have
                // given "0.9".
                text = text + string.Format(format, analysis.WaistMeasurement) + sSpec;
                text = text + string.Format(format2, analysis.WaistHipRatio.Value) + sSpec;
                // The fat type text is produced by GetFatTypeStringUpdate from the whole analysis
                // and is appended exactly as returned.
                text = text + GetFatTypeStringUpdate(analysis) + sSpec;
                // Ten status columns follow, alternating muscle mass and body fat mass for left
                // arm, right arm, left leg, right leg and trunk. Each is "1" when the segment
                // value is strictly below its low boundary, "3" when strictly above its top
                // boundary, and "2" otherwise. A value equal to either boundary therefore counts
                // as "2". Example: an ArmLeftValue of 2.8 with ArmBoundaryLow 3.0 writes "1", and
                // exactly 3.0 writes "2".
                if (analysis.MuscleMass.ArmLeftValue < analysis.MuscleMass.ArmBoundaryLow)
                {
                    text = text + "1" + sSpec;
                }
                else if (analysis.MuscleMass.ArmLeftValue > analysis.MuscleMass.ArmBoundaryTop)
                {
                    text = text + "3" + sSpec;
                }
                else
                {
                    text = text + "2" + sSpec;
                }
                // Left-arm body fat gets the same three-way test. The arm boundaries are single
                // fields, so both arms are judged against one shared range.
                if (analysis.BodyFatMass.ArmLeftValue < analysis.BodyFatMass.ArmBoundaryLow)
                {
                    text = text + "1" + sSpec;
                }
                else if (analysis.BodyFatMass.ArmLeftValue > analysis.BodyFatMass.ArmBoundaryTop)
                {
                    text = text + "3" + sSpec;
                }
                else
                {
                    text = text + "2" + sSpec;
                }
                // The right arm reuses ArmBoundaryLow and ArmBoundaryTop from the left-arm test,
                // because these objects hold no side-specific arm boundaries.
                if (analysis.MuscleMass.ArmRightValue < analysis.MuscleMass.ArmBoundaryLow)
                {
                    text = text + "1" + sSpec;
                }
                else if (analysis.MuscleMass.ArmRightValue > analysis.MuscleMass.ArmBoundaryTop)
                {
                    text = text + "3" + sSpec;
                }
                else
                {
                    text = text + "2" + sSpec;
                }
                if (analysis.BodyFatMass.ArmRightValue < analysis.BodyFatMass.ArmBoundaryLow)
                {
                    text = text + "1" + sSpec;
                }
                else if (analysis.BodyFatMass.ArmRightValue > analysis.BodyFatMass.ArmBoundaryTop)
                {
                    text = text + "3" + sSpec;
                }
                else
                {
                    text = text + "2" + sSpec;
                }
                // The legs follow the same pattern, with LegBoundaryLow and LegBoundaryTop shared
                // by the left and right leg for both muscle and fat.
                if (analysis.MuscleMass.LegLeftValue < analysis.MuscleMass.LegBoundaryLow)
                {
                    text = text + "1" + sSpec;
                }
                else if (analysis.MuscleMass.LegLeftValue > analysis.MuscleMass.LegBoundaryTop)
                {
                    text = text + "3" + sSpec;
                }
                else
                {
                    text = text + "2" + sSpec;
                }
                if (analysis.BodyFatMass.LegLeftValue < analysis.BodyFatMass.LegBoundaryLow)
                {
                    text = text + "1" + sSpec;
                }
                else if (analysis.BodyFatMass.LegLeftValue > analysis.BodyFatMass.LegBoundaryTop)
                {
                    text = text + "3" + sSpec;
                }
                else
                {
                    text = text + "2" + sSpec;
                }
                if (analysis.MuscleMass.LegRightValue < analysis.MuscleMass.LegBoundaryLow)
                {
                    text = text + "1" + sSpec;
                }
                else if (analysis.MuscleMass.LegRightValue > analysis.MuscleMass.LegBoundaryTop)
                {
                    text = text + "3" + sSpec;
                }
                else
                {
                    text = text + "2" + sSpec;
                }
                if (analysis.BodyFatMass.LegRightValue < analysis.BodyFatMass.LegBoundaryLow)
                {
                    text = text + "1" + sSpec;
                }
                else if (analysis.BodyFatMass.LegRightValue > analysis.BodyFatMass.LegBoundaryTop)
                {
                    text = text + "3" + sSpec;
                }
                else
                {
                    text = text + "2" + sSpec;
                }
                // The trunk has its own TrunkBoundaryLow and TrunkBoundaryTop. This muscle/fat
                // pair closes the ten status columns, and the raw values that produced them are
                // listed next.
                if (analysis.MuscleMass.TrunkValue < analysis.MuscleMass.TrunkBoundaryLow)
                {
                    text = text + "1" + sSpec;
                }
                else if (analysis.MuscleMass.TrunkValue > analysis.MuscleMass.TrunkBoundaryTop)
                {
                    text = text + "3" + sSpec;
                }
                else
                {
                    text = text + "2" + sSpec;
                }
                if (analysis.BodyFatMass.TrunkValue < analysis.BodyFatMass.TrunkBoundaryLow)
                {
                    text = text + "1" + sSpec;
                }
                else if (analysis.BodyFatMass.TrunkValue > analysis.BodyFatMass.TrunkBoundaryTop)
                {
                    text = text + "3" + sSpec;
                }
                else
                {
                    text = text + "2" + sSpec;
                }
                // These are the ten segment values behind the status codes, in the same
                // alternating muscle/fat order from left arm to trunk, now with two decimals.
                // Status column n and value column n+10 of this block refer to the same segment
                // and measure.
                text = text + string.Format(format2, analysis.MuscleMass.ArmLeftValue) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.ArmLeftValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.ArmRightValue) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.ArmRightValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegLeftValue) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.LegLeftValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegRightValue) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.LegRightValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.TrunkValue) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.TrunkValue) + sSpec;
                // Only the right-side systolic and diastolic pressures are exported here, followed
                // by pulse and PressureRateProduct. Left-side pressures appear only in the
                // machine-specific layouts, and PressureRateProduct appears only in this one.
                text = text + analysis.Pressure.RightSystolicPressure + sSpec;
                text = text + analysis.Pressure.RightDiastolicPressure + sSpec;
                text = text + analysis.Pressure.Pulse + sSpec;
                text = text + analysis.Pressure.PressureRateProduct + sSpec;
                // Control values come in weight, muscle, fat order here. The Mb, Mf and Ma layouts
                // write the same three in fat, muscle, weight order, so a shared reader cannot
                // assume one order.
                text = text + string.Format(format, analysis.Weight.ControlValue) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.ControlValue) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.ControlValue) + sSpec;
                text = text + string.Format(format, analysis.TargetToControl) + sSpec;
                // This empty field holds a column slot between TargetToControl and
                // WeekTimeForCalory. Removing it would shift every later column one position to
                // the left.
                text = text + string.Empty + sSpec;
                // These five values are written with their default string conversion, not the
                // one-decimal pattern. Their text therefore carries whatever precision and culture
                // formatting their own ToString produces.
                text = text + analysis.WeekTimeForCalory + sSpec;
                text = text + analysis.BasalMetabolicRate + sSpec;
                text = text + analysis.Calory + sSpec;
                text = text + analysis.BodyAge + sSpec;
                text = text + analysis.ImpedanceQuantity + sSpec;
                // Five empty fields pad the end of the record to its fixed column count. Like
                // every other field, the last one is still followed by sSpec.
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
            }
            else if (analysis.Machine.MachineCode.Equals("Mg") || analysis.Machine.MachineCode.Equals("Mv") || analysis.Machine.MachineCode.Equals("Mh") || analysis.Machine.MachineCode.Equals("Mi") || analysis.Machine.MachineCode.Equals("Mj") || analysis.Machine.MachineCode.Equals("Mo"))
            {
                // Layout for machine codes Mg, Mv, Mh, Mi, Mj and Mo. It opens with name, ID, date
                // and time. It lists segmental values with their ranges instead of status codes
                // and writes three-frequency impedance and both sides' pressures. It always ends
                // with SMI, ASMI, FFMI and ASM, with no language check.
                text = text + analysis.Member.Name + sSpec;
                text = text + analysis.Member.IdNumber + sSpec;
                text = text + analysis.AnalysisDate.Substring(0, 4) + "-" + analysis.AnalysisDate.Substring(4, 2) + "-" + analysis.AnalysisDate.Substring(6, 2) + sSpec;
                text = text + analysis.AnalysisDate.Substring(8, 2) + ":" + analysis.AnalysisDate.Substring(10, 2) + ":00" + sSpec;
                // Height and weight come before age here. Weight's boundaries are split off from
                // its value and only start after the gender column.
                text = text + string.Format(format, analysis.Height) + sSpec;
                text = text + string.Format(format, analysis.Weight.Value) + sSpec;
                text = text + analysis.Age + sSpec;
                if (analysis.Gender.ToLower().Equals("male"))
                {
                    text = text + Resources.Male + sSpec;
                }
                else
                {
                    text = text + Resources.Female + sSpec;
                }
                // Weight boundaries come first, then the same six value/low/top triplets, in the
                // same order, as the measured-file layout: lean body mass, muscle, total body
                // water, protein, mineral and body fat mass.
                text = text + string.Format(format, analysis.Weight.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.Weight.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Weight.BoundaryStandard) + sSpec;
                text = text + string.Format(format, analysis.LeanBodyMass.Value) + sSpec;
                text = text + string.Format(format, analysis.LeanBodyMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.LeanBodyMass.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.Value) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.TotBodyWater.Value) + sSpec;
                text = text + string.Format(format, analysis.TotBodyWater.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.TotBodyWater.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Protein.Value) + sSpec;
                text = text + string.Format(format, analysis.Protein.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.Protein.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Mineral.Value) + sSpec;
                text = text + string.Format(format, analysis.Mineral.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.Mineral.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.Value) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.BoundaryTop) + sSpec;
                // Weight repeats beside its bar value. Skeletal muscle, BMI, body fat rate and
                // waist-hip ratio then follow as groups of a value, two range fields and a
                // GetGraphPercent bar, with the waist-hip fields at two decimals.
                text = text + string.Format(format, analysis.Weight.Value) + sSpec;
                text = text + GetGraphPercent(analysis.Weight.Value, analysis.Weight.BoundaryMin, analysis.Weight.BoundaryMax) + sSpec;
                text = text + string.Format(format, analysis.SkelMusMass.Value) + sSpec;
                text = text + string.Format(format, analysis.SkelMusMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.SkelMusMass.BoundaryTop) + sSpec;
                text = text + GetGraphPercent(analysis.SkelMusMass.Value, analysis.SkelMusMass.BoundaryMin, analysis.SkelMusMass.BoundaryMax) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.Value) + sSpec;
                text = text + GetGraphPercent(analysis.BodyFatMass.Value, analysis.BodyFatMass.BoundaryMin, analysis.BodyFatMass.BoundaryMax) + sSpec;
                text = text + string.Format(format, analysis.BodyMassIdx.Value) + sSpec;
                text = text + string.Format(format, analysis.BodyMassIdx.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.BodyMassIdx.BoundaryTop) + sSpec;
                text = text + GetGraphPercent(analysis.BodyMassIdx.Value, analysis.BodyMassIdx.BoundaryMin, analysis.BodyMassIdx.BoundaryMax) + sSpec;
                text = text + string.Format(format, analysis.BodyFatRate.Value) + sSpec;
                text = text + string.Format(format, analysis.BodyFatRate.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.BodyFatRate.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.BodyFatRate.Value, analysis.BodyFatRate.BoundaryMin, analysis.BodyFatRate.BoundaryMax) + sSpec;
                text = text + string.Format(format2, analysis.WaistHipRatio.Value) + sSpec;
                text = text + string.Format(format2, analysis.WaistHipRatio.BoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.WaistHipRatio.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.WaistHipRatio.Value, analysis.WaistHipRatio.BoundaryMin, analysis.WaistHipRatio.BoundaryMax) + sSpec;
                // As in the measured-file layout, the level is charted against the fixed 0 to 20
                // range. The visceral fat area and its low and top bounds are then written in
                // default form before its bar.
                text = text + analysis.WaistHipRatio.Level + sSpec;
                text = text + GetGraphPercent((decimal)analysis.WaistHipRatio.Level, 0m, 20m) + sSpec;
                text = text + analysis.VisFatArea.Value + sSpec;
                text = text + analysis.VisFatArea.BoundaryLow + sSpec;
                text = text + analysis.VisFatArea.BoundaryTop + sSpec;
                text = text + GetGraphPercent(analysis.VisFatArea.Value, analysis.VisFatArea.BoundaryMin, analysis.VisFatArea.BoundaryMax) + sSpec;
                // Fifteen muscle-mass columns follow: each segment's two-decimal value, then its
                // low and top boundaries, in left arm, right arm, left leg, right leg and trunk
                // order. Arms share one boundary pair and legs share another, so those pairs are
                // written twice.
                text = text + string.Format(format2, analysis.MuscleMass.ArmLeftValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.ArmBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.ArmBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.ArmRightValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.ArmBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.ArmBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegLeftValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegRightValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.TrunkValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.TrunkBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.TrunkBoundaryTop) + sSpec;
                // The same fifteen-column block for body fat mass, with the same segment order and
                // shared arm and leg boundaries, taken from BodyFatMass's own fields.
                text = text + string.Format(format2, analysis.BodyFatMass.ArmLeftValue) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.ArmBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.ArmBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.ArmRightValue) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.ArmBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.ArmBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.LegLeftValue) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.LegBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.LegBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.LegRightValue) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.LegBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.LegBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.TrunkValue) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.TrunkBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.TrunkBoundaryTop) + sSpec;
                // Summary scalars follow. Fat type, body age, BMR and calory are written in
                // default form, then body cell, visceral fat, Fat and waist with one decimal.
                // TotalScore has no pattern here, while the Mw-group layout formats it to one
                // decimal.
                text = text + GetFatTypeStringUpdate(analysis) + sSpec;
                text = text + analysis.BodyAge + sSpec;
                text = text + analysis.BasalMetabolicRate + sSpec;
                text = text + analysis.Calory + sSpec;
                text = text + string.Format(format, analysis.BodyCell.Value) + sSpec;
                text = text + string.Format(format, analysis.VisceralFat.Value) + sSpec;
                text = text + string.Format(format, analysis.Fat) + sSpec;
                text = text + string.Format(format, analysis.WaistMeasurement) + sSpec;
                text = text + analysis.TotalScore + sSpec;
                // Upper and lower body balance use two decimals. WeightRecommend and the control
                // values in weight, muscle, fat order follow with one decimal.
                text = text + string.Format(format2, analysis.UppBodyBal.Value) + sSpec;
                text = text + string.Format(format2, analysis.LowBodyBal.Value) + sSpec;
                text = text + string.Format(format, analysis.Weight.WeightRecommend) + sSpec;
                text = text + string.Format(format, analysis.Weight.ControlValue) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.ControlValue) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.ControlValue) + sSpec;
                // Edema uses the three-decimal pattern for its value and all four bounds, in min,
                // low, top, max order. For example, 0.3852 prints as "0.385".
                text = text + string.Format(format3, analysis.Edema.Value) + sSpec;
                text = text + string.Format(format3, analysis.Edema.BoundaryMin) + sSpec;
                text = text + string.Format(format3, analysis.Edema.BoundaryLow) + sSpec;
                text = text + string.Format(format3, analysis.Edema.BoundaryTop) + sSpec;
                text = text + string.Format(format3, analysis.Edema.BoundaryMax) + sSpec;
                // A second fifteen-column segment block follows. It repeats the MuscleMass segment
                // values, but pairs each with low and top boundaries taken from MuscleMassWT
                // instead of MuscleMass. The same segment values therefore appear twice in this
                // layout, against two different boundary sets.
                text = text + string.Format(format2, analysis.MuscleMass.ArmLeftValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMassWT.ArmBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMassWT.ArmBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.ArmRightValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMassWT.ArmBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMassWT.ArmBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegLeftValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMassWT.LegBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMassWT.LegBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegRightValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMassWT.LegBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMassWT.LegBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.TrunkValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMassWT.TrunkBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMassWT.TrunkBoundaryTop) + sSpec;
                // ImpedanceQuantity comes first. Each limb and the trunk then get one field
                // holding the 5k, 50k and 250k readings joined by "^", with no caret after the
                // last reading. A consumer splits the record on sSpec first, then each field on
                // "^", to get three readings per segment.
                text = text + analysis.ImpedanceQuantity + sSpec;
                text = text + analysis.Impedance.LeftHand5k + "^" + analysis.Impedance.LeftHand50k + "^" + analysis.Impedance.LeftHand250k + sSpec;
                text = text + analysis.Impedance.RightHand5k + "^" + analysis.Impedance.RightHand50k + "^" + analysis.Impedance.RightHand250k + sSpec;
                text = text + analysis.Impedance.LeftFoot5k + "^" + analysis.Impedance.LeftFoot50k + "^" + analysis.Impedance.LeftFoot250k + sSpec;
                text = text + analysis.Impedance.RightFoot5k + "^" + analysis.Impedance.RightFoot50k + "^" + analysis.Impedance.RightFoot250k + sSpec;
                text = text + analysis.Impedance.Trunk5k + "^" + analysis.Impedance.Trunk50k + "^" + analysis.Impedance.Trunk250k + sSpec;
                // Both sides' systolic and diastolic pressures are exported, right side first,
                // then pulse. This layout has no PressureRateProduct column.
                text = text + analysis.Pressure.RightSystolicPressure + sSpec;
                text = text + analysis.Pressure.RightDiastolicPressure + sSpec;
                text = text + analysis.Pressure.LeftSystolicPressure + sSpec;
                text = text + analysis.Pressure.LeftDiastolicPressure + sSpec;
                text = text + analysis.Pressure.Pulse + sSpec;
                // ApVersion is exported raw. It is also the input behind the language code
                // computed at the top, but this branch never reads that code.
                text = text + analysis.Machine.ApVersion + sSpec;
                // SMI, ASMI, FFMI and ASM close this layout with two decimals and are written for
                // every machine in the group. In the Mw-group, Mb, Mf and Ma layouts, SMI, ASMI
                // and FFMI instead depend on the language code.
                text = text + string.Format(format2, analysis.SMI) + sSpec;
                text = text + string.Format(format2, analysis.ASMI) + sSpec;
                text = text + string.Format(format2, analysis.FFMI) + sSpec;
                text = text + string.Format(format2, analysis.ASM) + sSpec;
            }
            else if (analysis.Machine.MachineCode.Equals("Mw") || analysis.Machine.MachineCode.Equals("Mx") || analysis.Machine.MachineCode.Equals("Mt") || analysis.Machine.MachineCode.Equals("Mc") || analysis.Machine.MachineCode.Equals("Md") || analysis.Machine.MachineCode.Equals("Mk"))
            {
                // Layout for machine codes Mw, Mx, Mt, Mc, Md and Mk. It adds skeletal muscle and
                // intracellular and extracellular water triplets, gives each segment both a mass
                // bar and a percentage bar, and writes six-frequency impedance. Its tail varies:
                // three of the codes get a phase-angle column, and some languages add SMI-type
                // columns. TotalScore and ASM therefore have no fixed index counted from the
                // start.
                text = text + analysis.Member.Name + sSpec;
                text = text + analysis.Member.IdNumber + sSpec;
                text = text + analysis.AnalysisDate.Substring(0, 4) + "-" + analysis.AnalysisDate.Substring(4, 2) + "-" + analysis.AnalysisDate.Substring(6, 2) + sSpec;
                text = text + analysis.AnalysisDate.Substring(8, 2) + ":" + analysis.AnalysisDate.Substring(10, 2) + ":00" + sSpec;
                // The header follows the Mg-group order: name, ID, date, time, height, weight, age
                // and gender, with height and weight at one decimal.
                text = text + string.Format(format, analysis.Height) + sSpec;
                text = text + string.Format(format, analysis.Weight.Value) + sSpec;
                text = text + analysis.Age + sSpec;
                if (analysis.Gender.ToLower().Equals("male"))
                {
                    text = text + Resources.Male + sSpec;
                }
                else
                {
                    text = text + Resources.Female + sSpec;
                }
                text = text + string.Format(format, analysis.Weight.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.Weight.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Weight.BoundaryStandard) + sSpec;
                text = text + string.Format(format, analysis.LeanBodyMass.Value) + sSpec;
                text = text + string.Format(format, analysis.LeanBodyMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.LeanBodyMass.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.Value) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.BoundaryTop) + sSpec;
                // Skeletal muscle and the two cellular water triplets are inserted around total
                // body water. From skeletal muscle onward, this layout's column positions
                // therefore differ from those in the Mg-group layout.
                text = text + string.Format(format, analysis.SkelMusMass.Value) + sSpec;
                text = text + string.Format(format, analysis.SkelMusMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.SkelMusMass.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.TotBodyWater.Value) + sSpec;
                text = text + string.Format(format, analysis.TotBodyWater.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.TotBodyWater.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.IntCellWater.Value) + sSpec;
                text = text + string.Format(format, analysis.IntCellWater.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.IntCellWater.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.ExtCellWater.Value) + sSpec;
                text = text + string.Format(format, analysis.ExtCellWater.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.ExtCellWater.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Protein.Value) + sSpec;
                text = text + string.Format(format, analysis.Protein.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.Protein.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Mineral.Value) + sSpec;
                text = text + string.Format(format, analysis.Mineral.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.Mineral.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.Value) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.BoundaryTop) + sSpec;
                // Five bar values in a row, with no numeric values beside them: weight, BMI, body
                // fat rate, muscle mass and skeletal muscle, each charted against its own
                // BoundaryMin and BoundaryMax.
                text = text + GetGraphPercent(analysis.Weight.Value, analysis.Weight.BoundaryMin, analysis.Weight.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.BodyMassIdx.Value, analysis.BodyMassIdx.BoundaryMin, analysis.BodyMassIdx.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.BodyFatRate.Value, analysis.BodyFatRate.BoundaryMin, analysis.BodyFatRate.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMass.Value, analysis.MuscleMass.BoundaryMin, analysis.MuscleMass.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.SkelMusMass.Value, analysis.SkelMusMass.BoundaryMin, analysis.SkelMusMass.BoundaryMax) + sSpec;
                // Level with its fixed 0 to 20 bar comes first, then the visceral fat area with
                // its bar. The waist-hip ratio follows at two decimals, charted against its stored
                // min and max.
                text = text + analysis.WaistHipRatio.Level + sSpec;
                text = text + GetGraphPercent((decimal)analysis.WaistHipRatio.Level, 0m, 20m) + sSpec;
                text = text + analysis.VisFatArea.Value + sSpec;
                text = text + GetGraphPercent(analysis.VisFatArea.Value, analysis.VisFatArea.BoundaryMin, analysis.VisFatArea.BoundaryMax) + sSpec;
                text = text + string.Format(format2, analysis.WaistHipRatio.Value) + sSpec;
                text = text + GetGraphPercent(analysis.WaistHipRatio.Value, analysis.WaistHipRatio.BoundaryMin, analysis.WaistHipRatio.BoundaryMax) + sSpec;
                // Visceral fat and subcutaneous fat mass are written with one decimal and no
                // boundaries or bars.
                text = text + string.Format(format, analysis.VisceralFat.Value) + sSpec;
                text = text + string.Format(format, analysis.SubcuFatMass.Value) + sSpec;
                // Each segment gets four columns: the two-decimal muscle mass, its bar against the
                // segment's min and max, the MuscleMassP value in default form, and that value's
                // bar against the fixed range 70 to 180. Example: a MuscleMassP.ArmLeftValue of 95
                // is charted with min 70 and max 180, whatever the analysis' own boundaries are.
                text = text + string.Format(format2, analysis.MuscleMass.ArmLeftValue) + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMass.ArmLeftValue, analysis.MuscleMass.ArmBoundaryMin, analysis.MuscleMass.ArmBoundaryMax) + sSpec;
                text = text + analysis.MuscleMassP.ArmLeftValue + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMassP.ArmLeftValue, 70m, 180m) + sSpec;
                // The right arm uses the same shared ArmBoundaryMin and ArmBoundaryMax as the left
                // arm for its mass bar, and the same fixed 70 to 180 range for its percentage bar.
                text = text + string.Format(format2, analysis.MuscleMass.ArmRightValue) + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMass.ArmRightValue, analysis.MuscleMass.ArmBoundaryMin, analysis.MuscleMass.ArmBoundaryMax) + sSpec;
                text = text + analysis.MuscleMassP.ArmRightValue + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMassP.ArmRightValue, 70m, 180m) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegLeftValue) + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMass.LegLeftValue, analysis.MuscleMass.LegBoundaryMin, analysis.MuscleMass.LegBoundaryMax) + sSpec;
                text = text + analysis.MuscleMassP.LegLeftValue + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMassP.LegLeftValue, 70m, 180m) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegRightValue) + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMass.LegRightValue, analysis.MuscleMass.LegBoundaryMin, analysis.MuscleMass.LegBoundaryMax) + sSpec;
                text = text + analysis.MuscleMassP.LegRightValue + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMassP.LegRightValue, 70m, 180m) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.TrunkValue) + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMass.TrunkValue, analysis.MuscleMass.TrunkBoundaryMin, analysis.MuscleMass.TrunkBoundaryMax) + sSpec;
                text = text + analysis.MuscleMassP.TrunkValue + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMassP.TrunkValue, 70m, 180m) + sSpec;
                // Five empty placeholder columns keep the positions of the following edema fields
                // stable.
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                // The five segmental edema values come first, then whole-body edema, all at three
                // decimals. Unlike the Mg-group layout, no edema bounds are written here.
                text = text + string.Format(format3, analysis.Edema.ArmLeftValue) + sSpec;
                text = text + string.Format(format3, analysis.Edema.ArmRightValue) + sSpec;
                text = text + string.Format(format3, analysis.Edema.LegLeftValue) + sSpec;
                text = text + string.Format(format3, analysis.Edema.LegRightValue) + sSpec;
                text = text + string.Format(format3, analysis.Edema.TrunkValue) + sSpec;
                text = text + string.Format(format3, analysis.Edema.Value) + sSpec;
                // Total body water, lean body mass, body fat mass, muscle mass, skeletal muscle,
                // protein and mineral are written a second time as triplets. The order differs
                // from the first block, and each of these seven measures appears twice in the
                // record.
                text = text + string.Format(format, analysis.TotBodyWater.Value) + sSpec;
                text = text + string.Format(format, analysis.TotBodyWater.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.TotBodyWater.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.LeanBodyMass.Value) + sSpec;
                text = text + string.Format(format, analysis.LeanBodyMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.LeanBodyMass.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.Value) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.Value) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.SkelMusMass.Value) + sSpec;
                text = text + string.Format(format, analysis.SkelMusMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.SkelMusMass.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Protein.Value) + sSpec;
                text = text + string.Format(format, analysis.Protein.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.Protein.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Mineral.Value) + sSpec;
                text = text + string.Format(format, analysis.Mineral.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.Mineral.BoundaryTop) + sSpec;
                // Body cell is written with one decimal, followed by two empty placeholders.
                text = text + string.Format(format, analysis.BodyCell.Value) + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                // BMR, calory and body age are written in default form.
                text = text + analysis.BasalMetabolicRate + sSpec;
                text = text + analysis.Calory + sSpec;
                text = text + analysis.BodyAge + sSpec;
                // Each segment field holds six readings at 1k, 5k, 50k, 250k, 550k and 1m, joined
                // by "^". Every reading, including the last, is followed by a caret, so the field
                // ends in "^". Splitting it on "^" gives six readings plus a trailing empty
                // string.
                text = text + analysis.Impedance.LeftHand1k + "^" + analysis.Impedance.LeftHand5k + "^" + analysis.Impedance.LeftHand50k + "^" + analysis.Impedance.LeftHand250k + "^" + analysis.Impedance.LeftHand550k + "^" + analysis.Impedance.LeftHand1m + "^" + sSpec;
                text = text + analysis.Impedance.RightHand1k + "^" + analysis.Impedance.RightHand5k + "^" + analysis.Impedance.RightHand50k + "^" + analysis.Impedance.RightHand250k + "^" + analysis.Impedance.RightHand550k + "^" + analysis.Impedance.RightHand1m + "^" + sSpec;
                text = text + analysis.Impedance.LeftFoot1k + "^" + analysis.Impedance.LeftFoot5k + "^" + analysis.Impedance.LeftFoot50k + "^" + analysis.Impedance.LeftFoot250k + "^" + analysis.Impedance.LeftFoot550k + "^" + analysis.Impedance.LeftFoot1m + "^" + sSpec;
                text = text + analysis.Impedance.RightFoot1k + "^" + analysis.Impedance.RightFoot5k + "^" + analysis.Impedance.RightFoot50k + "^" + analysis.Impedance.RightFoot250k + "^" + analysis.Impedance.RightFoot550k + "^" + analysis.Impedance.RightFoot1m + "^" + sSpec;
                text = text + analysis.Impedance.Trunk1k + "^" + analysis.Impedance.Trunk5k + "^" + analysis.Impedance.Trunk50k + "^" + analysis.Impedance.Trunk250k + "^" + analysis.Impedance.Trunk550k + "^" + analysis.Impedance.Trunk1m + "^" + sSpec;
                // Both sides' systolic and diastolic pressures are written, right side first, then
                // pulse.
                text = text + analysis.Pressure.RightSystolicPressure + sSpec;
                text = text + analysis.Pressure.RightDiastolicPressure + sSpec;
                text = text + analysis.Pressure.LeftSystolicPressure + sSpec;
                text = text + analysis.Pressure.LeftDiastolicPressure + sSpec;
                text = text + analysis.Pressure.Pulse + sSpec;
                // The body fat rate value appears here with one decimal; earlier only its bar was
                // written. ImpedanceQuantity, fat type and ApVersion follow.
                text = text + string.Format(format, analysis.BodyFatRate.Value) + sSpec;
                text = text + analysis.ImpedanceQuantity + sSpec;
                text = text + GetFatTypeStringUpdate(analysis) + sSpec;
                text = text + analysis.Machine.ApVersion + sSpec;
                // The BMI value/low/top triplet is followed by WeightRecommend, the weight, muscle
                // and fat control values, and Fat, all with one decimal.
                text = text + string.Format(format, analysis.BodyMassIdx.Value) + sSpec;
                text = text + string.Format(format, analysis.BodyMassIdx.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.BodyMassIdx.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Weight.WeightRecommend) + sSpec;
                text = text + string.Format(format, analysis.Weight.ControlValue) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.ControlValue) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.ControlValue) + sSpec;
                text = text + string.Format(format, analysis.Fat) + sSpec;
                // Phase angle is written only for Mw, Mx and Mc. Mt, Md and Mk skip this column,
                // so every later column for those three codes sits one position earlier.
                if (analysis.Machine.MachineCode.Equals("Mw") || analysis.Machine.MachineCode.Equals("Mx") || analysis.Machine.MachineCode.Equals("Mc"))
                {
                    text = text + string.Format(format, analysis.PhaseangleQuantity) + sSpec;
                }
                // SMI, ASMI and FFMI are added when the language code is "JP", for every machine
                // in this group, or when it is "TW" and the code is Mw. Worked counts before
                // TotalScore: Mw with "TW" gets four extra columns (phase angle plus three), Mx
                // with "TW" gets one (phase angle only), Mt with "JP" gets three, and Mk with any
                // other code gets none.
                if (languageCodeFromApVersion.Equals("JP"))
                {
                    text = text + string.Format(format2, analysis.SMI) + sSpec;
                    text = text + string.Format(format2, analysis.ASMI) + sSpec;
                    text = text + string.Format(format2, analysis.FFMI) + sSpec;
                }
                else if (languageCodeFromApVersion.Equals("TW") && analysis.Machine.MachineCode.Equals("Mw"))
                {
                    // The "TW" case writes the same three two-decimal columns as the "JP" case.
                    // Any other language code, including "TW" on another machine in this group,
                    // writes none.
                    text = text + string.Format(format2, analysis.SMI) + sSpec;
                    text = text + string.Format(format2, analysis.ASMI) + sSpec;
                    text = text + string.Format(format2, analysis.FFMI) + sSpec;
                }
                // TotalScore and ASM are always the last two fields of this layout. Counting back
                // from the end, past the empty item after the final separator, finds them
                // regardless of the optional columns above.
                text = text + string.Format(format, analysis.TotalScore) + sSpec;
                text = text + string.Format(format2, analysis.ASM) + sSpec;
            }
            else if (analysis.Machine.MachineCode.Equals("Mb"))
            {
                // Layout for machine code Mb only. None of its numbers go through a format
                // pattern. Heights, masses, boundaries and ratios are concatenated in their
                // default string form, so their decimal places are whatever the values carry, with
                // no rounding as in the formatted layouts. For example, a weight held as 72.345
                // stays "72.345" here but becomes "72.3" in the Ma layout.
                text = text + analysis.Member.Name + sSpec;
                text = text + analysis.Member.IdNumber + sSpec;
                text = text + analysis.AnalysisDate.Substring(0, 4) + "-" + analysis.AnalysisDate.Substring(4, 2) + "-" + analysis.AnalysisDate.Substring(6, 2) + sSpec;
                text = text + analysis.AnalysisDate.Substring(8, 2) + ":" + analysis.AnalysisDate.Substring(10, 2) + ":00" + sSpec;
                text = text + analysis.Height + sSpec;
                text = text + analysis.Weight.Value + sSpec;
                text = text + analysis.Age + sSpec;
                if (analysis.Gender.ToLower().Equals("male"))
                {
                    text = text + Resources.Male + sSpec;
                }
                else
                {
                    text = text + Resources.Female + sSpec;
                }
                // Weight boundaries come first. Then come value/low/top triplets in the same order
                // as the Mw-group's first block, including skeletal muscle and both cellular water
                // measures.
                text = text + analysis.Weight.BoundaryLow + sSpec;
                text = text + analysis.Weight.BoundaryTop + sSpec;
                text = text + analysis.Weight.BoundaryStandard + sSpec;
                text = text + analysis.LeanBodyMass.Value + sSpec;
                text = text + analysis.LeanBodyMass.BoundaryLow + sSpec;
                text = text + analysis.LeanBodyMass.BoundaryTop + sSpec;
                text = text + analysis.MuscleMass.Value + sSpec;
                text = text + analysis.MuscleMass.BoundaryLow + sSpec;
                text = text + analysis.MuscleMass.BoundaryTop + sSpec;
                text = text + analysis.SkelMusMass.Value + sSpec;
                text = text + analysis.SkelMusMass.BoundaryLow + sSpec;
                text = text + analysis.SkelMusMass.BoundaryTop + sSpec;
                text = text + analysis.TotBodyWater.Value + sSpec;
                text = text + analysis.TotBodyWater.BoundaryLow + sSpec;
                text = text + analysis.TotBodyWater.BoundaryTop + sSpec;
                text = text + analysis.IntCellWater.Value + sSpec;
                text = text + analysis.IntCellWater.BoundaryLow + sSpec;
                text = text + analysis.IntCellWater.BoundaryTop + sSpec;
                text = text + analysis.ExtCellWater.Value + sSpec;
                text = text + analysis.ExtCellWater.BoundaryLow + sSpec;
                text = text + analysis.ExtCellWater.BoundaryTop + sSpec;
                text = text + analysis.Protein.Value + sSpec;
                text = text + analysis.Protein.BoundaryLow + sSpec;
                text = text + analysis.Protein.BoundaryTop + sSpec;
                text = text + analysis.Mineral.Value + sSpec;
                text = text + analysis.Mineral.BoundaryLow + sSpec;
                text = text + analysis.Mineral.BoundaryTop + sSpec;
                text = text + analysis.BodyFatMass.Value + sSpec;
                text = text + analysis.BodyFatMass.BoundaryLow + sSpec;
                text = text + analysis.BodyFatMass.BoundaryTop + sSpec;
                // The five bar values come without their numbers, as in the Mw-group layout,
                // followed by the level with its fixed 0 to 20 bar and the visceral fat area with
                // its bar.
                text = text + GetGraphPercent(analysis.Weight.Value, analysis.Weight.BoundaryMin, analysis.Weight.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.BodyMassIdx.Value, analysis.BodyMassIdx.BoundaryMin, analysis.BodyMassIdx.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.BodyFatRate.Value, analysis.BodyFatRate.BoundaryMin, analysis.BodyFatRate.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMass.Value, analysis.MuscleMass.BoundaryMin, analysis.MuscleMass.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.SkelMusMass.Value, analysis.SkelMusMass.BoundaryMin, analysis.SkelMusMass.BoundaryMax) + sSpec;
                text = text + analysis.WaistHipRatio.Level + sSpec;
                text = text + GetGraphPercent((decimal)analysis.WaistHipRatio.Level, 0m, 20m) + sSpec;
                text = text + analysis.VisFatArea.Value + sSpec;
                text = text + GetGraphPercent(analysis.VisFatArea.Value, analysis.VisFatArea.BoundaryMin, analysis.VisFatArea.BoundaryMax) + sSpec;
                // The waist-hip ratio and the waist measurement are written raw. The ratio's text
                // is not cut to two decimals here.
                text = text + analysis.WaistHipRatio.Value + sSpec;
                text = text + GetGraphPercent(analysis.WaistHipRatio.Value, analysis.WaistHipRatio.BoundaryMin, analysis.WaistHipRatio.BoundaryMax) + sSpec;
                text = text + analysis.WaistMeasurement + sSpec;
                // The four-column segment groups mirror the Mw-group layout: mass, mass bar,
                // MuscleMassP value and its bar on the fixed 70 to 180 range. All numbers are
                // written unformatted.
                text = text + analysis.MuscleMass.ArmLeftValue + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMass.ArmLeftValue, analysis.MuscleMass.ArmBoundaryMin, analysis.MuscleMass.ArmBoundaryMax) + sSpec;
                text = text + analysis.MuscleMassP.ArmLeftValue + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMassP.ArmLeftValue, 70m, 180m) + sSpec;
                text = text + analysis.MuscleMass.ArmRightValue + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMass.ArmRightValue, analysis.MuscleMass.ArmBoundaryMin, analysis.MuscleMass.ArmBoundaryMax) + sSpec;
                text = text + analysis.MuscleMassP.ArmRightValue + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMassP.ArmRightValue, 70m, 180m) + sSpec;
                text = text + analysis.MuscleMass.LegLeftValue + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMass.LegLeftValue, analysis.MuscleMass.LegBoundaryMin, analysis.MuscleMass.LegBoundaryMax) + sSpec;
                text = text + analysis.MuscleMassP.LegLeftValue + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMassP.LegLeftValue, 70m, 180m) + sSpec;
                text = text + analysis.MuscleMass.LegRightValue + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMass.LegRightValue, analysis.MuscleMass.LegBoundaryMin, analysis.MuscleMass.LegBoundaryMax) + sSpec;
                text = text + analysis.MuscleMassP.LegRightValue + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMassP.LegRightValue, 70m, 180m) + sSpec;
                text = text + analysis.MuscleMass.TrunkValue + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMass.TrunkValue, analysis.MuscleMass.TrunkBoundaryMin, analysis.MuscleMass.TrunkBoundaryMax) + sSpec;
                text = text + analysis.MuscleMassP.TrunkValue + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMassP.TrunkValue, 70m, 180m) + sSpec;
                // Control values appear here in fat, muscle, weight order, the reverse of the
                // order in the measured-file and Mg-group layouts.
                text = text + analysis.BodyFatMass.ControlValue + sSpec;
                text = text + analysis.MuscleMass.ControlValue + sSpec;
                text = text + analysis.Weight.ControlValue + sSpec;
                // Fifteen body-fat segment columns of value, low and top follow, with the arm and
                // leg boundary pairs each written twice because both sides share them.
                text = text + analysis.BodyFatMass.ArmLeftValue + sSpec;
                text = text + analysis.BodyFatMass.ArmBoundaryLow + sSpec;
                text = text + analysis.BodyFatMass.ArmBoundaryTop + sSpec;
                text = text + analysis.BodyFatMass.ArmRightValue + sSpec;
                text = text + analysis.BodyFatMass.ArmBoundaryLow + sSpec;
                text = text + analysis.BodyFatMass.ArmBoundaryTop + sSpec;
                text = text + analysis.BodyFatMass.LegLeftValue + sSpec;
                text = text + analysis.BodyFatMass.LegBoundaryLow + sSpec;
                text = text + analysis.BodyFatMass.LegBoundaryTop + sSpec;
                text = text + analysis.BodyFatMass.LegRightValue + sSpec;
                text = text + analysis.BodyFatMass.LegBoundaryLow + sSpec;
                text = text + analysis.BodyFatMass.LegBoundaryTop + sSpec;
                text = text + analysis.BodyFatMass.TrunkValue + sSpec;
                text = text + analysis.BodyFatMass.TrunkBoundaryLow + sSpec;
                text = text + analysis.BodyFatMass.TrunkBoundaryTop + sSpec;
                // The balance values come next. Whole-body edema precedes the five segmental edema
                // values, the reverse of the Mw-group layout, where the whole-body value comes
                // last.
                text = text + analysis.UppBodyBal.Value + sSpec;
                text = text + analysis.LowBodyBal.Value + sSpec;
                text = text + analysis.Edema.Value + sSpec;
                text = text + analysis.Edema.ArmLeftValue + sSpec;
                text = text + analysis.Edema.ArmRightValue + sSpec;
                text = text + analysis.Edema.LegLeftValue + sSpec;
                text = text + analysis.Edema.LegRightValue + sSpec;
                text = text + analysis.Edema.TrunkValue + sSpec;
                // Body cell is followed by two empty placeholders, then BMR and calory. This
                // layout writes no body age column.
                text = text + analysis.BodyCell.Value + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                text = text + analysis.BasalMetabolicRate + sSpec;
                text = text + analysis.Calory + sSpec;
                // Each segment field holds four readings at 5k, 50k, 250k and 550k, each followed
                // by "^", so the field ends with a caret. There is no 1k or 1m reading, unlike the
                // Mw-group layout.
                text = text + analysis.Impedance.LeftHand5k + "^" + analysis.Impedance.LeftHand50k + "^" + analysis.Impedance.LeftHand250k + "^" + analysis.Impedance.LeftHand550k + "^" + sSpec;
                text = text + analysis.Impedance.RightHand5k + "^" + analysis.Impedance.RightHand50k + "^" + analysis.Impedance.RightHand250k + "^" + analysis.Impedance.RightHand550k + "^" + sSpec;
                text = text + analysis.Impedance.LeftFoot5k + "^" + analysis.Impedance.LeftFoot50k + "^" + analysis.Impedance.LeftFoot250k + "^" + analysis.Impedance.LeftFoot550k + "^" + sSpec;
                text = text + analysis.Impedance.RightFoot5k + "^" + analysis.Impedance.RightFoot50k + "^" + analysis.Impedance.RightFoot250k + "^" + analysis.Impedance.RightFoot550k + "^" + sSpec;
                text = text + analysis.Impedance.Trunk5k + "^" + analysis.Impedance.Trunk50k + "^" + analysis.Impedance.Trunk250k + "^" + analysis.Impedance.Trunk550k + "^" + sSpec;
                text = text + analysis.Pressure.RightSystolicPressure + sSpec;
                text = text + analysis.Pressure.RightDiastolicPressure + sSpec;
                text = text + analysis.Pressure.LeftSystolicPressure + sSpec;
                text = text + analysis.Pressure.LeftDiastolicPressure + sSpec;
                text = text + analysis.Pressure.Pulse + sSpec;
                // Body fat rate, ImpedanceQuantity, fat type, ApVersion, the BMI triplet,
                // WeightRecommend and Fat follow, all unformatted.
                text = text + analysis.BodyFatRate.Value + sSpec;
                text = text + analysis.ImpedanceQuantity + sSpec;
                text = text + GetFatTypeStringUpdate(analysis) + sSpec;
                text = text + analysis.Machine.ApVersion + sSpec;
                text = text + analysis.BodyMassIdx.Value + sSpec;
                text = text + analysis.BodyMassIdx.BoundaryLow + sSpec;
                text = text + analysis.BodyMassIdx.BoundaryTop + sSpec;
                text = text + analysis.Weight.WeightRecommend + sSpec;
                text = text + analysis.Fat + sSpec;
                // Only "JP" adds SMI, ASMI and FFMI here, unformatted. No TotalScore or ASM
                // follows, so with any other language code the record ends at Fat.
                if (languageCodeFromApVersion.Equals("JP"))
                {
                    text = text + analysis.SMI + sSpec;
                    text = text + analysis.ASMI + sSpec;
                    text = text + analysis.FFMI + sSpec;
                }
            }
            else if (analysis.Machine.MachineCode.Equals("Mf"))
            {
                // Layout for machine code Mf only, unformatted like Mb. It shares Mb's header and
                // most triplets but leaves out the cellular water triplets. It adds target and
                // weekly-time columns, writes value/low/top segment triples instead of bar groups,
                // and uses three-frequency impedance. It ends with edema bounds before the
                // optional "JP" columns.
                text = text + analysis.Member.Name + sSpec;
                text = text + analysis.Member.IdNumber + sSpec;
                text = text + analysis.AnalysisDate.Substring(0, 4) + "-" + analysis.AnalysisDate.Substring(4, 2) + "-" + analysis.AnalysisDate.Substring(6, 2) + sSpec;
                text = text + analysis.AnalysisDate.Substring(8, 2) + ":" + analysis.AnalysisDate.Substring(10, 2) + ":00" + sSpec;
                text = text + analysis.Height + sSpec;
                text = text + analysis.Weight.Value + sSpec;
                text = text + analysis.Age + sSpec;
                if (analysis.Gender.ToLower().Equals("male"))
                {
                    text = text + Resources.Male + sSpec;
                }
                else
                {
                    text = text + Resources.Female + sSpec;
                }
                text = text + analysis.Weight.BoundaryLow + sSpec;
                text = text + analysis.Weight.BoundaryTop + sSpec;
                text = text + analysis.Weight.BoundaryStandard + sSpec;
                text = text + analysis.LeanBodyMass.Value + sSpec;
                text = text + analysis.LeanBodyMass.BoundaryLow + sSpec;
                text = text + analysis.LeanBodyMass.BoundaryTop + sSpec;
                text = text + analysis.MuscleMass.Value + sSpec;
                text = text + analysis.MuscleMass.BoundaryLow + sSpec;
                text = text + analysis.MuscleMass.BoundaryTop + sSpec;
                text = text + analysis.SkelMusMass.Value + sSpec;
                text = text + analysis.SkelMusMass.BoundaryLow + sSpec;
                text = text + analysis.SkelMusMass.BoundaryTop + sSpec;
                text = text + analysis.TotBodyWater.Value + sSpec;
                text = text + analysis.TotBodyWater.BoundaryLow + sSpec;
                text = text + analysis.TotBodyWater.BoundaryTop + sSpec;
                text = text + analysis.Protein.Value + sSpec;
                text = text + analysis.Protein.BoundaryLow + sSpec;
                text = text + analysis.Protein.BoundaryTop + sSpec;
                text = text + analysis.Mineral.Value + sSpec;
                text = text + analysis.Mineral.BoundaryLow + sSpec;
                text = text + analysis.Mineral.BoundaryTop + sSpec;
                text = text + analysis.BodyFatMass.Value + sSpec;
                text = text + analysis.BodyFatMass.BoundaryLow + sSpec;
                text = text + analysis.BodyFatMass.BoundaryTop + sSpec;
                // The five whole-body bars, the level with its fixed 0 to 20 bar, and the visceral
                // fat area with its bar match the Mb layout up to this point.
                text = text + GetGraphPercent(analysis.Weight.Value, analysis.Weight.BoundaryMin, analysis.Weight.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.BodyMassIdx.Value, analysis.BodyMassIdx.BoundaryMin, analysis.BodyMassIdx.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.BodyFatRate.Value, analysis.BodyFatRate.BoundaryMin, analysis.BodyFatRate.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMass.Value, analysis.MuscleMass.BoundaryMin, analysis.MuscleMass.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.SkelMusMass.Value, analysis.SkelMusMass.BoundaryMin, analysis.SkelMusMass.BoundaryMax) + sSpec;
                text = text + analysis.WaistHipRatio.Level + sSpec;
                text = text + GetGraphPercent((decimal)analysis.WaistHipRatio.Level, 0m, 20m) + sSpec;
                text = text + analysis.VisFatArea.Value + sSpec;
                text = text + GetGraphPercent(analysis.VisFatArea.Value, analysis.VisFatArea.BoundaryMin, analysis.VisFatArea.BoundaryMax) + sSpec;
                text = text + analysis.WaistHipRatio.Value + sSpec;
                text = text + GetGraphPercent(analysis.WaistHipRatio.Value, analysis.WaistHipRatio.BoundaryMin, analysis.WaistHipRatio.BoundaryMax) + sSpec;
                text = text + analysis.WaistMeasurement + sSpec;
                // Control values come in fat, muscle, weight order. TargetToControl,
                // WeekTimeForCalory and Calory follow, then four empty placeholder columns.
                text = text + analysis.BodyFatMass.ControlValue + sSpec;
                text = text + analysis.MuscleMass.ControlValue + sSpec;
                text = text + analysis.Weight.ControlValue + sSpec;
                text = text + analysis.TargetToControl + sSpec;
                text = text + analysis.WeekTimeForCalory + sSpec;
                text = text + analysis.Calory + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                // Segment blocks here are value, low and top triples, first for muscle and then
                // for fat, as in the Mg-group layout. This replaces the bar and percentage groups
                // used by Mb.
                text = text + analysis.MuscleMass.ArmLeftValue + sSpec;
                text = text + analysis.MuscleMass.ArmBoundaryLow + sSpec;
                text = text + analysis.MuscleMass.ArmBoundaryTop + sSpec;
                text = text + analysis.MuscleMass.ArmRightValue + sSpec;
                text = text + analysis.MuscleMass.ArmBoundaryLow + sSpec;
                text = text + analysis.MuscleMass.ArmBoundaryTop + sSpec;
                text = text + analysis.MuscleMass.LegLeftValue + sSpec;
                text = text + analysis.MuscleMass.LegBoundaryLow + sSpec;
                text = text + analysis.MuscleMass.LegBoundaryTop + sSpec;
                text = text + analysis.MuscleMass.LegRightValue + sSpec;
                text = text + analysis.MuscleMass.LegBoundaryLow + sSpec;
                text = text + analysis.MuscleMass.LegBoundaryTop + sSpec;
                text = text + analysis.MuscleMass.TrunkValue + sSpec;
                text = text + analysis.MuscleMass.TrunkBoundaryLow + sSpec;
                text = text + analysis.MuscleMass.TrunkBoundaryTop + sSpec;
                text = text + analysis.BodyFatMass.ArmLeftValue + sSpec;
                text = text + analysis.BodyFatMass.ArmBoundaryLow + sSpec;
                text = text + analysis.BodyFatMass.ArmBoundaryTop + sSpec;
                text = text + analysis.BodyFatMass.ArmRightValue + sSpec;
                text = text + analysis.BodyFatMass.ArmBoundaryLow + sSpec;
                text = text + analysis.BodyFatMass.ArmBoundaryTop + sSpec;
                text = text + analysis.BodyFatMass.LegLeftValue + sSpec;
                text = text + analysis.BodyFatMass.LegBoundaryLow + sSpec;
                text = text + analysis.BodyFatMass.LegBoundaryTop + sSpec;
                text = text + analysis.BodyFatMass.LegRightValue + sSpec;
                text = text + analysis.BodyFatMass.LegBoundaryLow + sSpec;
                text = text + analysis.BodyFatMass.LegBoundaryTop + sSpec;
                text = text + analysis.BodyFatMass.TrunkValue + sSpec;
                text = text + analysis.BodyFatMass.TrunkBoundaryLow + sSpec;
                text = text + analysis.BodyFatMass.TrunkBoundaryTop + sSpec;
                // Balance values are followed by whole-body edema only; no segmental edema is
                // written. Body cell, two empty placeholders, BMR and body age come next.
                text = text + analysis.UppBodyBal.Value + sSpec;
                text = text + analysis.LowBodyBal.Value + sSpec;
                text = text + analysis.Edema.Value + sSpec;
                text = text + analysis.BodyCell.Value + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                text = text + analysis.BasalMetabolicRate + sSpec;
                text = text + analysis.BodyAge + sSpec;
                // Three readings per segment at 5k, 50k and 250k are joined by "^", with no
                // trailing caret, as in the Mg-group layout.
                text = text + analysis.Impedance.LeftHand5k + "^" + analysis.Impedance.LeftHand50k + "^" + analysis.Impedance.LeftHand250k + sSpec;
                text = text + analysis.Impedance.RightHand5k + "^" + analysis.Impedance.RightHand50k + "^" + analysis.Impedance.RightHand250k + sSpec;
                text = text + analysis.Impedance.LeftFoot5k + "^" + analysis.Impedance.LeftFoot50k + "^" + analysis.Impedance.LeftFoot250k + sSpec;
                text = text + analysis.Impedance.RightFoot5k + "^" + analysis.Impedance.RightFoot50k + "^" + analysis.Impedance.RightFoot250k + sSpec;
                text = text + analysis.Impedance.Trunk5k + "^" + analysis.Impedance.Trunk50k + "^" + analysis.Impedance.Trunk250k + sSpec;
                text = text + analysis.Pressure.RightSystolicPressure + sSpec;
                text = text + analysis.Pressure.RightDiastolicPressure + sSpec;
                text = text + analysis.Pressure.LeftSystolicPressure + sSpec;
                text = text + analysis.Pressure.LeftDiastolicPressure + sSpec;
                text = text + analysis.Pressure.Pulse + sSpec;
                // After body fat rate and ImpedanceQuantity, an empty placeholder precedes the fat
                // type. Measured from ImpedanceQuantity, the fat type therefore sits one column
                // later than in the Mb layout.
                text = text + analysis.BodyFatRate.Value + sSpec;
                text = text + analysis.ImpedanceQuantity + sSpec;
                text = text + string.Empty + sSpec;
                text = text + GetFatTypeStringUpdate(analysis) + sSpec;
                text = text + analysis.Machine.ApVersion + sSpec;
                // The BMI triplet and WeightRecommend are followed by TargetToControl and
                // WeekTimeForCalory written a second time, then Fat.
                text = text + analysis.BodyMassIdx.Value + sSpec;
                text = text + analysis.BodyMassIdx.BoundaryLow + sSpec;
                text = text + analysis.BodyMassIdx.BoundaryTop + sSpec;
                text = text + analysis.Weight.WeightRecommend + sSpec;
                text = text + analysis.TargetToControl + sSpec;
                text = text + analysis.WeekTimeForCalory + sSpec;
                text = text + analysis.Fat + sSpec;
                // The edema bounds close the fixed part of this layout in min, low, top, max
                // order, unformatted.
                text = text + analysis.Edema.BoundaryMin + sSpec;
                text = text + analysis.Edema.BoundaryLow + sSpec;
                text = text + analysis.Edema.BoundaryTop + sSpec;
                text = text + analysis.Edema.BoundaryMax + sSpec;
                // Only "JP" appends SMI, ASMI and FFMI, so an Mf record with any other language
                // code ends at the edema maximum.
                if (languageCodeFromApVersion.Equals("JP"))
                {
                    text = text + analysis.SMI + sSpec;
                    text = text + analysis.ASMI + sSpec;
                    text = text + analysis.FFMI + sSpec;
                }
            }
            else if (analysis.Machine.MachineCode.Equals("Ma"))
            {
                // Layout for machine code Ma, formatted with one or two decimals. Its header,
                // triplets, bars and control values follow the Mf plan closely, and it uses
                // value/low/top segment triples. Unlike Mb and Mf, it places the body fat rate
                // triplet after the optional "JP" columns, so those three columns move by three
                // positions depending on the language code.
                text = text + analysis.Member.Name + sSpec;
                text = text + analysis.Member.IdNumber + sSpec;
                text = text + analysis.AnalysisDate.Substring(0, 4) + "-" + analysis.AnalysisDate.Substring(4, 2) + "-" + analysis.AnalysisDate.Substring(6, 2) + sSpec;
                text = text + analysis.AnalysisDate.Substring(8, 2) + ":" + analysis.AnalysisDate.Substring(10, 2) + ":00" + sSpec;
                text = text + string.Format(format, analysis.Height) + sSpec;
                text = text + string.Format(format, analysis.Weight.Value) + sSpec;
                text = text + analysis.Age + sSpec;
                if (analysis.Gender.ToLower().Equals("male"))
                {
                    text = text + Resources.Male + sSpec;
                }
                else
                {
                    text = text + Resources.Female + sSpec;
                }
                text = text + string.Format(format, analysis.Weight.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.Weight.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Weight.BoundaryStandard) + sSpec;
                text = text + string.Format(format, analysis.LeanBodyMass.Value) + sSpec;
                text = text + string.Format(format, analysis.LeanBodyMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.LeanBodyMass.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.Value) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.SkelMusMass.Value) + sSpec;
                text = text + string.Format(format, analysis.SkelMusMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.SkelMusMass.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.TotBodyWater.Value) + sSpec;
                text = text + string.Format(format, analysis.TotBodyWater.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.TotBodyWater.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Protein.Value) + sSpec;
                text = text + string.Format(format, analysis.Protein.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.Protein.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Mineral.Value) + sSpec;
                text = text + string.Format(format, analysis.Mineral.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.Mineral.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.Value) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.BodyFatMass.BoundaryTop) + sSpec;
                text = text + GetGraphPercent(analysis.Weight.Value, analysis.Weight.BoundaryMin, analysis.Weight.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.BodyMassIdx.Value, analysis.BodyMassIdx.BoundaryMin, analysis.BodyMassIdx.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.BodyFatRate.Value, analysis.BodyFatRate.BoundaryMin, analysis.BodyFatRate.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.MuscleMass.Value, analysis.MuscleMass.BoundaryMin, analysis.MuscleMass.BoundaryMax) + sSpec;
                text = text + GetGraphPercent(analysis.SkelMusMass.Value, analysis.SkelMusMass.BoundaryMin, analysis.SkelMusMass.BoundaryMax) + sSpec;
                text = text + analysis.WaistHipRatio.Level + sSpec;
                text = text + GetGraphPercent((decimal)analysis.WaistHipRatio.Level, 0m, 20m) + sSpec;
                text = text + analysis.VisFatArea.Value + sSpec;
                text = text + GetGraphPercent(analysis.VisFatArea.Value, analysis.VisFatArea.BoundaryMin, analysis.VisFatArea.BoundaryMax) + sSpec;
                text = text + string.Format(format2, analysis.WaistHipRatio.Value) + sSpec;
                text = text + GetGraphPercent(analysis.WaistHipRatio.Value, analysis.WaistHipRatio.BoundaryMin, analysis.WaistHipRatio.BoundaryMax) + sSpec;
                text = text + string.Format(format, analysis.WaistMeasurement) + sSpec;
                // Control values come in fat, muscle, weight order, then Calory and four empty
                // placeholders. Calory is written a second time after the BMR further down.
                text = text + string.Format(format, analysis.BodyFatMass.ControlValue) + sSpec;
                text = text + string.Format(format, analysis.MuscleMass.ControlValue) + sSpec;
                text = text + string.Format(format, analysis.Weight.ControlValue) + sSpec;
                text = text + analysis.Calory + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                // The muscle and body fat segment triples use two decimals, with the shared arm
                // and leg boundary pairs each written twice.
                text = text + string.Format(format2, analysis.MuscleMass.ArmLeftValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.ArmBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.ArmBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.ArmRightValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.ArmBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.ArmBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegLeftValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegRightValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.LegBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.TrunkValue) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.TrunkBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.MuscleMass.TrunkBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.ArmLeftValue) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.ArmBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.ArmBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.ArmRightValue) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.ArmBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.ArmBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.LegLeftValue) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.LegBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.LegBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.LegRightValue) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.LegBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.LegBoundaryTop) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.TrunkValue) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.TrunkBoundaryLow) + sSpec;
                text = text + string.Format(format2, analysis.BodyFatMass.TrunkBoundaryTop) + sSpec;
                // Balance values and body cell use two decimals here. The Mg-group and Mw-group
                // layouts write body cell with one decimal.
                text = text + string.Format(format2, analysis.UppBodyBal.Value) + sSpec;
                text = text + string.Format(format2, analysis.LowBodyBal.Value) + sSpec;
                text = text + string.Format(format2, analysis.BodyCell.Value) + sSpec;
                text = text + string.Empty + sSpec;
                text = text + string.Empty + sSpec;
                // BMR, calory and body age are written in default form, followed by
                // three-frequency impedance fields with no trailing caret.
                text = text + analysis.BasalMetabolicRate + sSpec;
                text = text + analysis.Calory + sSpec;
                text = text + analysis.BodyAge + sSpec;
                text = text + analysis.Impedance.LeftHand5k + "^" + analysis.Impedance.LeftHand50k + "^" + analysis.Impedance.LeftHand250k + sSpec;
                text = text + analysis.Impedance.RightHand5k + "^" + analysis.Impedance.RightHand50k + "^" + analysis.Impedance.RightHand250k + sSpec;
                text = text + analysis.Impedance.LeftFoot5k + "^" + analysis.Impedance.LeftFoot50k + "^" + analysis.Impedance.LeftFoot250k + sSpec;
                text = text + analysis.Impedance.RightFoot5k + "^" + analysis.Impedance.RightFoot50k + "^" + analysis.Impedance.RightFoot250k + sSpec;
                text = text + analysis.Impedance.Trunk5k + "^" + analysis.Impedance.Trunk50k + "^" + analysis.Impedance.Trunk250k + sSpec;
                text = text + analysis.Pressure.RightSystolicPressure + sSpec;
                text = text + analysis.Pressure.RightDiastolicPressure + sSpec;
                text = text + analysis.Pressure.LeftSystolicPressure + sSpec;
                text = text + analysis.Pressure.LeftDiastolicPressure + sSpec;
                text = text + analysis.Pressure.Pulse + sSpec;
                // ApVersion comes next, then the one-decimal BMI triplet, WeightRecommend and Fat.
                text = text + analysis.Machine.ApVersion + sSpec;
                text = text + string.Format(format, analysis.BodyMassIdx.Value) + sSpec;
                text = text + string.Format(format, analysis.BodyMassIdx.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.BodyMassIdx.BoundaryTop) + sSpec;
                text = text + string.Format(format, analysis.Weight.WeightRecommend) + sSpec;
                text = text + string.Format(format, analysis.Fat) + sSpec;
                // "JP" inserts three two-decimal columns here, before the body fat rate triplet. A
                // reader must check the language-dependent column count before locating body fat
                // rate.
                if (languageCodeFromApVersion.Equals("JP"))
                {
                    text = text + string.Format(format2, analysis.SMI) + sSpec;
                    text = text + string.Format(format2, analysis.ASMI) + sSpec;
                    text = text + string.Format(format2, analysis.FFMI) + sSpec;
                }
                // The body fat rate value and its low and top boundaries are always the last three
                // fields of this layout.
                text = text + string.Format(format, analysis.BodyFatRate.Value) + sSpec;
                text = text + string.Format(format, analysis.BodyFatRate.BoundaryLow) + sSpec;
                text = text + string.Format(format, analysis.BodyFatRate.BoundaryTop) + sSpec;
            }
            // An unmatched machine code with the flag false reaches this point untouched and
            // yields string.Empty rather than an exception.
            return text;
        }
    }
}
