/*
 * Orders Forest objects by ascending ForestHeight, ignoring all their other values.
 */
using System.Collections.Generic;

namespace SystemFrameworks.DataObject
{
    public class ForestCompare:IComparer<Forest>
    {
        public int Compare(Forest x, Forest y)
        {
            return x.ForestHeight.CompareTo(y.ForestHeight);
        }

    }
}
