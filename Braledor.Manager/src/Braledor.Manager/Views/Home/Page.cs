/*
 * Five static integer fields give the named pages the sequential codes 0 through 4.
 */
namespace Braledor.Manager.Views.Home
{
    public class Page
    {
        public Page() { }
        public static int Home = 0;
        public static int Member = 1;
        public static int Measure = 2;
        public static int Connected = 3;
        public static int Analyze = 4;
    }
}
