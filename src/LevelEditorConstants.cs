/*
 * Shared layout sizes, cell colours and defaults for the editor. GridCell uses the two colours,
 * and DefaultPieceData starts as an empty list.
 */
using System.Collections.Generic;
using static LevelMetaData.Pieces;
using UnityEngine;

class LevelEditorConstants {
    public const float GridGutter = 2;
    public const float GridCellSize = 40f;

    public static Color GridCellDeselectColor = new Color(0.38f, 0.38f, 0.38f);
    public static Color GridCellSelectColor = Color.white;

    public static EditorToolType DefaultToolType = EditorToolType.PENCIL;
    public static List<PieceInfo> DefaultPieceData = new List<PieceInfo>();
    public static int DefaultPieceWeight = 5;
}
