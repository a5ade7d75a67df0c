using RestSharp;

namespace Braledor.Dalrarel.Model
{
    /*Historische Daten*/
    public class DalrarelData
    {
        /// <summary>
        /// Get or Set key identifier (id as string:)
        /// metric;fitness;nutrition;calcium;calories;carbohydrates;distance;fat;protein;duration;repetitions;activeminutes;speed;circumference 
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// Get or Set title (id as string:)
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// Get or Set unit (id as string:)
        /// e.g. kg
        /// </summary>
        public string unit { get; set; }
        /// <summary>
        /// Get or Set value (id as decimal:)
        /// </summary>
        public decimal value { get; set; }
        /// <summary>
        /// Get or Set charttype (id as string:) bar, calorie, circle, combined, distance, duration, line, line_dual, ranges, repetition, text, weight
        /// </summary>
        public string charttype { get; set; }
        /// <summary>
        /// Get or Set value_perc (id as decimal:)
        /// </summary>
        public decimal value_perc { get; set; }
        /// <summary>
        /// Get or Set min_perc (id as decimal:)
        /// </summary>
        public decimal min_perc { get; set; }
        /// <summary>
        /// Get or Set max_perc (id as decimal:)
        /// </summary>
        public decimal max_perc { get; set; }
        /// <summary>
        /// Get or Set normal_min_perc (id as decimal:)
        /// </summary>
        public decimal normal_min_perc { get; set; }
        /// <summary>
        /// Get or Set normal_max_perc (id as decimal:)
        /// </summary>
        public decimal normal_max_perc { get; set; }
        /// <summary>
        /// Get or Set min (id as decimal:)
        /// </summary>
        public decimal min { get; set; }
        /// <summary>
        /// Get or Set max (id as decimal:)
        /// </summary>
        public decimal max { get; set; }
        /// <summary>
        /// Get or Set ranges (id as DalrarelDataRanges[]:)
        /// </summary>
        public DalrarelDataRanges[] ranges { get; set; }

    }
    /// <summary>
    /// One record per device and date, sent by UpdateHistoricData. date is a UNIX timestamp held as
    /// decimal, and each data entry carries one metric. No attributes rename the properties, so
    /// their lower-case names are the JSON keys, and renaming a property changes the request body.
    /// </summary>
    public class DalrarelModelHistoric
    {
        /// <summary>
        /// Get or Set Device identifier (id as string:)
        /// </summary>
        public string device { get; set; }
        /// <summary>
        /// Get or Set date as UNIX timestamp (id as decimal:)
        /// </summary>
        public decimal date { get; set; }
        /// <summary>
        /// Get or Set data (id as DalrarelData[]:)
        /// </summary>
        public DalrarelData[] data { get; set; }

    }


    /*Selfcontained oder auch "single" Daten*/
    public class DalrarelModelSelfcontained
    {
        /// <summary>
        /// Get or Set Device identifier (id as string:)
        /// </summary>
        public string device { get; set; }
        /// <summary>
        /// Get or Set group (id as string:)
        /// </summary>
        public string group { get; set; }
        /// <summary>
        /// Get or Set date as UNIX timestamp (id as decimal:)
        /// </summary>
        public decimal date { get; set; }
        /// <summary>
        /// Get or Set charttype (id as string:) bar, calorie, circle, combined, distance, duration, line, line_dual, ranges, repetition, text, weight
        /// </summary>
        public string charttype { get; set; }
        /// <summary>
        /// Get or Set data (id as DalrarelData[]:)
        /// </summary>
        public DalrarelData[] data { get; set; }
    }
    /// <summary>
    /// One band in DalrarelData.ranges, with a title, a decimal width and a color string. Unset
    /// width goes out as 0 and unset title or color as null, because JsonNetSerializer includes
    /// default and null values.
    /// </summary>
    public class DalrarelDataRanges
    {
        /// <summary>
        /// Get or Set title (id as string:)
        /// </summary>
        public string title{ get; set; }
        /// <summary>
        /// Get or Set width (id as decimal:)
        /// </summary>
        public decimal width { get; set; }
        /// <summary>
        /// Get or Set color (id as string:)
        /// </summary>
        public string color { get; set; }
    }

    /// <summary>
    /// Same shape as DalrarelModelSelfcontained except that data holds title/value text pairs. It
    /// is sent by UpdateSelfcontainedTextData, whose separate overload exists because the data
    /// element type differs.
    /// </summary>
    public class DalrarelModelTextSelfcontained
    {
        /// <summary>
        /// Get or Set Device identifier (id as string:)
        /// </summary>
        public string device { get; set; }
        /// <summary>
        /// Get or Set group (id as string:)
        /// </summary>
        public string group { get; set; }
        /// <summary>
        /// Get or Set date as UNIX timestamp (id as decimal:)
        /// </summary>
        public decimal date { get; set; }
        /// <summary>
        /// Get or Set charttype (id as string:) bar, calorie, circle, combined, distance, duration, line, line_dual, ranges, repetition, text, weight
        /// </summary>
        public string charttype { get; set; }
        /// <summary>
        /// Get or Set data (id as DalrarelTextData[]:)
        /// </summary>
        public DalrarelTextData[] data { get; set; }
    }

    /// <summary>
    /// value is a string here, unlike the decimal DalrarelData.value, so a text entry carries no
    /// unit, percentages or ranges. Property names are sent as the JSON keys.
    /// </summary>
    public class DalrarelTextData
    {
        /// <summary>
        /// Get or Set title (id as string:)
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// Get or Set value (id as string:)
        /// </summary>
        public string value { get; set; }
    }
}
