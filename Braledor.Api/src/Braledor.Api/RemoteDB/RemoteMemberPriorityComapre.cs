/*
 * Orders priority strings so that "2" sorts after every other value, and every other pair compares
 * equal. Each argument must parse as an int, or int.Parse throws.
 */
using System.Collections.Generic;

namespace Braledor.Api.RemoteDB
{
    internal class RemoteMemberPriorityComapre : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            var oriX = int.Parse(x);
            var oriY = int.Parse(y);

            if (oriX == 2 && oriY == 2)
            {
                return 0;
            }
            if (oriX == 2)
            {
                return 1;
            } 
            if (oriY == 2)
            {
                return -1;
            }
            // For example, "1" and "3" compare equal, so their relative order is left to the sort.
            return 0;
        }
    }
}
