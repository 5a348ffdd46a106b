/*
 * Holds the three tray slots below the board: it sizes the slots from the camera width, fills them
 * with pieces drawn from a PieceGenerator, tracks how many are still present, and answers whether
 * any present piece fits somewhere on a grid. NewPieceTray or Init must run before NewBatch, since
 * both the slot positions and the generator are created there.
 */
using com.brataren.analytics;
using com.brataren.audio;
using static MessageBus;
using System.Collections.Generic;
using UnityEngine;

public class PieceTray : MonoBehaviour {

    private Board board;

    /// <summary>
    /// Slot i holds a piece until RemovePiece nulls it; pos holds each slot's x offset.
    /// </summary>
    private Piece[] currentPieces = new Piece[3];
    private float[] pos = new float[3];

    private int pieceCount = 0;
    private float width;
    private float cubeScale = 1;

    private PieceGenerator pieceGenerator;

    public static PieceTray NewPieceTray(Dictionary<int, Blocks.Data[][]> pieceMap, 
                                          Dictionary<int, int> pieceWeights, 
                                          Dictionary<int, int> pieceSequence, 
                                          Board board,
                                          Transform parent, 
                                          Vector3 pos) {
        GameObject gameObject = new GameObject("Piece Tray");
        gameObject.transform.parent = parent;
        gameObject.transform.position = pos;

        PieceTray pieceTray = gameObject.AddComponent<PieceTray>();
        pieceTray.Init(pieceMap, pieceWeights, pieceSequence, board);
        return pieceTray;
    }

    public void Init(Dictionary<int, Blocks.Data[][]> pieceMap, 
                     Dictionary<int, int> pieceWeights, 
                     Dictionary<int, int> pieceSeq, 
                     Board parent) {
        this.board = parent;
        width = board.GetCameraSize();
        // cubeScale makes 17 scaled cubes span the camera width, so GetCubeSize() * cubeScale
        // equals width / 17.
        cubeScale = width / 17 / Board.GetCubeSize();

        for (int i = 0; i < 3; i++) {
            // Slots sit 6 cube widths apart after a 2.5-cube margin: with width 17 a scaled cube
            // is 1 unit and the slots land at -6, 0 and 6.
            pos[i] = (-width / 2) + (((i * 5) + i + 2.5f) * Board.GetCubeSize() * cubeScale);
        }
        pieceGenerator = new PieceGenerator(pieceMap, pieceWeights, pieceSeq);
    }



    /// <summary>
    /// count must not exceed 3, the slot array size; each piece grows from zero scale to cubeScale
    /// over 0.15 s.
    /// </summary>
    public void NewBatch(int count) {

        Locator.GetAudio().PlayEffect(Effect.SFX_NEWBATCH);
        for (int i = 0; i < count; i++) {
            currentPieces[i] = spawnNewRandomPiece();
            currentPieces[i].transform.localScale = Vector3.zero;
            LeanTween.scale(currentPieces[i].gameObject, new Vector3(cubeScale, cubeScale, 1), 0.15f)
                .setEase(LeanTweenType.easeOutBack);
            currentPieces[i].transform.localPosition = new Vector3(pos[i], 0, 0);
        }
    }

    private Piece spawnNewRandomPiece() {
        Blocks.Data[][] pieceData = pieceGenerator.GeneratePiece();

        // pieceCount counts pieces spawned and not yet removed; RemovePiece lowers it.
        pieceCount++;
        return Piece.NewPiece(pieceData, board, this);
    }

    public int GetPieceCount() {
        return pieceCount;
    }

    public void RemovePiece(Piece toRemove) {
        for (int i = 0; i < 3; i++) {
            if (currentPieces[i] != null && currentPieces[i] == toRemove) {
                currentPieces[i] = null;
                pieceCount--;
            }
        }
    }

    public bool HasAvailableMove(Grid grid) {
        GridBlock[][] gridBlocks = grid.GetGridBlocks();
        // Returns true at the first present piece that fits at any non-null grid cell; null slots
        // and null cells are skipped, and the cell indices are passed as (y, x).
        for (int pieceIndex = 0; pieceIndex < currentPieces.Length; pieceIndex++) {
            if (currentPieces[pieceIndex] != null) {
                for (int x = 0; x < gridBlocks.Length; x++) {
                    for (int y = 0; y < gridBlocks[x].Length; y++) {
                        if (gridBlocks[x][y] != null) {
                            if (currentPieces[pieceIndex].CheckAvailableByPos(gridBlocks, y, x)) {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same scan as HasAvailableMove for one slot, collecting every fitting cell; an empty slot
    /// yields an empty list.
    /// </summary>
    public List<GridBlock> GetAvailableGridBlocks(int pieceIndex, Grid grid) {
        List<GridBlock> available = new List<GridBlock>();
        GridBlock[][] gridBlocks = grid.GetGridBlocks();
        if (currentPieces[pieceIndex] != null) {
            for (int x = 0; x < gridBlocks.Length; x++) {
                for (int y = 0; y < gridBlocks[x].Length; y++) {
                    if (gridBlocks[x][y] != null) {
                        if (currentPieces[pieceIndex].CheckAvailableByPos(gridBlocks, y, x)) {
                            available.Add(gridBlocks[x][y]);
                        }
                    }
                }
            }
        }
        return available;
    }
}
