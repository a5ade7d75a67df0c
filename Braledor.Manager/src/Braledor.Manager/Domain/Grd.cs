namespace Braledor.Manager
{
    /// <summary>측정 항목의 등급 (Analysis 의 *.Grade 값): 1 = 표준 이하, 2 = 표준, 3 = 표준 이상</summary>
    public enum Grd
    {
        /// <summary>
        /// Members start at 1, so default(Grd) is 0 and names no member.
        /// </summary>
        Under = 1,
        Normal = 2,
        Good = 3,
    }
}
