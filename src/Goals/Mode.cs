/*
 * One goal entry: its type and the settings dictionary given to that goal's Init.
 */
using System.Collections.Generic;

namespace Goals
{
    public class Mode
    {
        public GoalType type;
        public Dictionary<string, object> data = new Dictionary<string, object>();
    }
}
