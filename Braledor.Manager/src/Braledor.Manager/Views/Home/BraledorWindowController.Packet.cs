using System;
using System.Collections.Generic;
using System.Globalization;
using Braledor.Io;

namespace Braledor.Manager.Views.Home
{
    public partial class BraledorWindowController
    {
        /// <summary>
        /// 측정 결과(기종 코드로 시작하는 CSV)를 Analysis.Create 에 넘길 값으로 만든다.
        /// 측정 일시(yyMMddHHmm)는 BC 계열 기종이면 [2], 그 외 기종은 [1] 항목, stdDate 는 측정 일시 + "00".
        /// </summary>
        internal static Dictionary<string, object> GetAnalysisParameters(string analysisData, string printFormat)
        {
            string[] fields = analysisData.Split(',');
            // ParseExact throws FormatException unless the field is exactly yyMMddHHmm, and too
            // few fields throw IndexOutOfRangeException; e.g. "2403151430" becomes "202403151430".
            string analysisDate = DateTime.ParseExact(fields[IoCommon.IsBCSeriesType(fields[0]) ? 2 : 1], "yyMMddHHmm", CultureInfo.InvariantCulture)
                                          .ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture);

            // stdDate appends "00" seconds, giving "20240315143000".
            return new Dictionary<string, object>
            {
                { "analysisData", analysisData },
                { "analysisDate", analysisDate },
                { "stdDate", analysisDate + "00" },
                { "printFormat", printFormat }
            };
        }
    }
}
