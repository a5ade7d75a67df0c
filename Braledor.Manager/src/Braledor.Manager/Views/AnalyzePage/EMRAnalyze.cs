namespace Braledor.Manager.Views.AnalyzePage
{
    using Braledor.Api;
    using Braledor.Manager.Properties;
    using System.Drawing;
    using System.Windows;
    using Braledor.Api.Model;
    using GalaSoft.MvvmLight;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// XML 파일의 Wiget 노드에서 출력할 텍스트 정보를 담고 있는 구조체
    /// </summary>
    public struct TextData
    {
        /// <summary>
        /// 추가할 텍스트
        /// </summary>
        public string sTempData;

        /// <summary>
        /// 텍스트를 추가할 X, Y좌표
        /// </summary>
        public PointF fResPos;
    }

    /// <summary>
    /// Horizontal (Left, Right, Center) and vertical (Top, Bottom, Middle) alignments share one
    /// enum, so a single value sets only one axis.
    /// </summary>
    public enum enm_Align
    {
        Left,
        Right,
        Center,
        Top,
        Bottom,
        Middle,
    }
}
