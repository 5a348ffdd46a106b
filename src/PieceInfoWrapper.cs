/*
 * The JSON shape of the piece data file: the piece list plus a lastIndex counter stored beside it.
 */
using System.Collections.Generic;
using static LevelMetaData.Pieces;

public class PieceInfoWrapper
{
    public List<PieceInfo> arr;
    public int lastIndex;
}
