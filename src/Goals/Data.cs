/*
 * Holds a list of integers named stars and a list of goal modes.
 */
using System.Collections.Generic;

namespace Goals
{
    public class Data
    {
        public List<int> stars = new List<int>();
        public List<Mode> modes = new List<Mode>();
    }
}
