/*
 * Holds a memo's title and content as two settable strings.
 */
namespace Braledor.Manager.Views.AnalyzePage
{
    public class MemoItem
    {
        public string MemoTitle { get; set; }
        public string MemoContent { get; set; }
    }
}
