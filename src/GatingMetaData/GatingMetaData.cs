/*
 * Plain data shapes for gate settings: each gate's level, required stars, price and name key, plus
 * a list of such gates.
 */
using System.Collections.Generic;

namespace GatingMetaData
{
    public class GateMetaData {
        public int level;
        public int stars;
        public int price;
        public string name_key;
    }

    public class GatesMetaData {
        public List<GateMetaData> gates;
    }
}
