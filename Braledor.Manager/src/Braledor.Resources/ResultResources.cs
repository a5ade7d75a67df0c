/*
 * Looks up resources embedded in this assembly by joining a fixed prefix to a name and an
 * extension, and returns xml or rtf content as a string or png content as a Bitmap. Each public
 * method goes through Open. A missing resource gives a null stream there, which each public method
 * turns into a null result.
 */
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Braledor.Resources
{
    /// <summary>
    /// 결과지 문서(xml), 배경 그림(png), 약관(rtf)을 프로그램에 포함된 리소스(Result 폴더)에서 이름으로 읽는다.
    /// 없는 이름이면 null 을 돌려준다.
    /// </summary>
    public static class ResultResources
    {
        private const string ResourcePrefix = "Braledor.Resources.Result.";

        public static string GetResultXaml(string name) => ReadText(name + ".xml");

        public static string GetResultRtf(string name) => ReadText(name + ".rtf");

        /// <param name="name">"BC300_EN_KG_A4_1P_png" 또는 "FOOD_JP_KG_A4_1P" 처럼 확장자 없는 이름</param>
        public static Bitmap GetResultImage(string name)
        {
            if (name.EndsWith("_png"))
            {
                // Drops the four characters "_png", so "BC300_EN_KG_A4_1P_png" opens
                // "BC300_EN_KG_A4_1P.png"; a name without that suffix just gets ".png" appended.
                name = name.Substring(0, name.Length - 4);
            }

            Stream stream = Open(name + ".png");
            return stream == null ? null : new Bitmap(stream);
        }

        private static string ReadText(string fileName)
        {
            using (Stream stream = Open(fileName))
            {
                if (stream == null)
                {
                    return null;
                }

                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private static Stream Open(string fileName) =>
            Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourcePrefix + fileName);
    }
}
