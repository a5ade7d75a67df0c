/*
 * Defines the body of an analysis upload: an envelope with a timestamp, a measurement id and a
 * nested data object. The properties are serialized under their own names, so these names are the
 * JSON keys that are sent.
 */
namespace Braledor.eGym20.Model
{
    public class eGym20ModelAnalysis
    {
        public long timestamp { get; set; }
        public string uniqueMeasurementId { get; set; }
        /// <summary>
        /// If data is left null, it is still sent as a JSON null, because the upload serializer
        /// includes null values.
        /// </summary>
        public eGym20ModelAnalysisData data { get; set; }
    }

    public class eGym20ModelAnalysisData
    {
        /// <summary>
        /// All numeric fields are non-nullable decimals, so an unset value goes out as 0 rather
        /// than being left out, since default values are included.
        /// </summary>
        public decimal height { get; set; }
        public decimal body_muscle_percents { get; set; }
        public decimal body_fat_percents { get; set; }
        public decimal body_water_low { get; set; }
        public decimal body_water_mid { get; set; }
        public decimal body_water_top { get; set; }
        public decimal bodyweight { get; set; }
        public decimal skeletalMuscleMass { get; set; }
        public decimal totalBodyWater { get; set; }
        public decimal totalBodyProtein { get; set; }
        public decimal totalBodyMinerals { get; set; }
        public decimal totalBodyFatMass { get; set; }
        public decimal fatFreeMass { get; set; }
        public decimal softLeanMass { get; set; }

        /// <summary>
        /// The segmental lean values are strings, not numbers, so they are sent as JSON strings in
        /// whatever format the caller fills in.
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

        /// <summary>
        /// Phase angle is also a string, unlike the decimal water values next to it.
        /// </summary>
        public string wholeBodyPhaseAngle { get; set; }
        public decimal intraCellularWater { get; set; }
        public decimal extraCellularWater { get; set; }

        public decimal bodyWeightMin { get; set; }
        public decimal bodyWeightLow { get; set; }
        public decimal bodyWeightTop { get; set; }
        public decimal bodyWeightMax { get; set; }

        public decimal softLeanMassLow { get; set; }
        public decimal softLeanMassTop { get; set; }

        public decimal skeletalMuscleMassMin { get; set; }
        public decimal skeletalMuscleMassLow { get; set; }
        public decimal skeletalMuscleMassTop { get; set; }
        public decimal skeletalMuscleMassMax { get; set; }
    }
}
