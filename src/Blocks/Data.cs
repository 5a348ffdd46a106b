using System;

// Loose data object about the block. Keeps no reference on what the block actually is, only
// saves data about it.
// Loose meaning it has no real responsibilities, but does not connect with a block but is more
// like a data object. Should also only be stored in model objects. Holds data not logic.

namespace Blocks
{
    /// <summary>
    /// Holds a block's id and type.
    /// </summary>
    public class Data
    {
        public int blockId;
        public Type type;

        public Data()
        {
        }

        /// <summary>
        /// Stores the given id and type as they are; neither is checked.
        /// </summary>
        public Data(int id, Type type)
        {
            blockId = id;
            this.type = type;
        }
    }
}
