using Dragablz;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// 분석 화면 탭을 창 밖으로 끌어냈을 때 새 창(TabHostWindow)을 주는 클라이언트.
    /// 지금의 TabablzControl 은 탭을 끌어내지 않으므로 줄 것이 없다.
    /// </summary>
    class CustomInterTabClient : IInterTabClient
    {
    }
}
