/*
 * Carries one body-composition analysis as a flat set of public properties. The REST client
 * serializes it as the JSON body of the analysis upload. Property names are lower camel case, so
 * they become the JSON keys unchanged. Mass, water and fat readings are decimals, while the
 * segmental lean values and the phase angle are strings. Several measures have four companion
 * properties ending in Min, Low, Top and Max.
 */
using RestSharp;

namespace Braledor.eGym.Model
{
    public class eGymModelAnalysis
    {
        /// <summary>
        /// Timestamp of the Workout according to RFC 3339, Section 5.6, in UTC time
        /// </summary>
        public long workoutTimestamp { get; set; }
        /// <summary>
        /// The product name of the eGymAnalysisDevice
        /// </summary>
        public string productName { get; set; }
        /// <summary>
        /// Decimal keeps readings in base ten, so a value such as 0.1 is written to JSON without
        /// binary rounding.
        /// </summary>
        public decimal totalBodyWater { get; set; }
        public decimal totalBodyProtein { get; set; }
        public decimal totalBodyMinerals { get; set; }
        public decimal totalBodyFatMass { get; set; }
        public decimal bodyWeight { get; set; }
        public decimal fatFreeMass { get; set; }
        public decimal softLeanMass { get; set; }
        public decimal skeletalMuscleMass { get; set; }
        /// <summary>
        /// These segmental values are strings, so they are sent as JSON strings exactly as set, not
        /// as numbers.
        /// </summary>
        public string segmentalLeanAnalysisRightArm { get; set; }
        public string segmentalLeanAnalysisLeftArm { get; set; }
        public string segmentalLeanAnalysisTrunk { get; set; }
        public string segmentalLeanAnalysisRightLeg { get; set; }
        public string segmentalLeanAnalysisLeftLeg { get; set; }
        public decimal ecwRatio { get; set; }
        public decimal visceralFatArea { get; set; }
        public decimal segmentalFatRightArm { get; set; }
        public decimal segmentalFatLeftArm { get; set; }
        public decimal segmentalFatTrunk { get; set; }
        public decimal segmentalFatRightLeg { get; set; } 
        public decimal segmentalFatLeftLeg { get; set; }
        public string wholeBodyPhaseAngle { get; set; }
        public decimal intraCellularWater { get; set; }
        public decimal extraCellularWater { get; set; }
        /// <summary>
        /// Properties that are never set are not left out. With the default JsonNetSerializer
        /// settings, an untouched decimal is sent as 0 and an untouched string as null.
        /// </summary>
        public decimal bodyWeightMin { get; set; }
        public decimal bodyWeightLow { get; set; }
        public decimal bodyWeightTop { get; set; }
        public decimal bodyWeightMax { get; set; }
        public decimal totalBodyFatMassMin { get; set; }
        public decimal totalBodyFatMassLow { get; set; }
        public decimal totalBodyFatMassTop { get; set; }
        public decimal totalBodyFatMassMax { get; set; }
        public decimal softLeanMassMin { get; set; }
        public decimal softLeanMassLow { get; set; }
        public decimal softLeanMassTop { get; set; }
        public decimal softLeanMassMax { get; set; }
        public decimal skeletalMuscleMassMin { get; set; }
        public decimal skeletalMuscleMassLow { get; set; }
        public decimal skeletalMuscleMassTop { get; set; }
        public decimal skeletalMuscleMassMax { get; set; }
    }

    
}
