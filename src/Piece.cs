/*
 * Builds a draggable piece from a block-shape template and decides where it may land. NewPiece
 * copies the template, resolving random-colour cells to one colour, lays out a block per non-empty
 * cell centred on the piece, and parents it to the tray. Hold, SetPosition, Cancel and Place form
 * the drag cycle the controller drives. Hold records the resting position and scale that Cancel
 * restores, and Place locks each block onto the grid cell that CheckAvailable last assigned as its
 * candidate.
 */
using System.Collections.Generic;
using UnityEngine;
using Blocks;

public class Piece : MonoBehaviour
{
    public Piece() { }

    /// <summary>
    /// Scales the per-frame lerp toward the pointer in SetPosition.
    /// </summary>
    private static readonly float dragCoefficient = 20;

    private List<Block> blocks = new List<Block>();
    private Data[][] pieceData;
    private Board board;
    private PieceTray pieceTray;

    private float width;
    private float height;
    private float cubesize;
    private float spacing;
    private Vector3 startScale;
    private Vector3 startPos;

    /// <summary>
    /// Bounding box, in template indices, of the non-empty cells, computed once in
    /// calculatePositions.
    /// </summary>
    private int minLeft = int.MaxValue;
    private int maxRight = int.MinValue;
    private int minTop = int.MaxValue;
    private int maxBottom = int.MinValue;

    public static Piece NewPiece(Data[][] pieceData, Board board, PieceTray aPieceTray)
    {
        GameObject realParent = new GameObject("Piece");
        Piece newPiece = realParent.AddComponent<Piece>();
        newPiece.pieceData = clonePieceData(pieceData);
        newPiece.board = board;
        newPiece.pieceTray = aPieceTray;
        // Init runs before the object is parented, and the piece is then placed at the tray's
        // origin.
        newPiece.Init();

        realParent.transform.parent = newPiece.pieceTray.gameObject.transform;
        realParent.transform.localPosition = Vector3.zero;
        return newPiece;
    }
    private static Data[][] clonePieceData(Data[][] pieceData)
    {
        // One colour is drawn per piece, so every RANDOM_COLOR cell in it matches; the copy leaves
        // the shared template unchanged.
        Type randomColor = Blocks.Util.ColorUtil.GetRandomBasicColor();
        Data[][] newPiece = new Data[pieceData.Length][];
        for (int i = 0; i < pieceData.Length; i++)
        {
            newPiece[i] = new Data[pieceData[i].Length];
            for (int j = 0; j < pieceData[i].Length; j++)
            {
                newPiece[i][j] = new Data();
                newPiece[i][j].blockId = pieceData[i][j].blockId;
                newPiece[i][j].type = pieceData[i][j].type;
                if (newPiece[i][j].type == Blocks.Type.RANDOM_COLOR)
                {
                    newPiece[i][j].type = randomColor;
                }
            }
        }
        return newPiece;
    }
    public void Init()
    {
        cubesize = Board.GetCubeSize();
        spacing = Board.GetSpacing();

        calculatePositions();
        drawBlocks();
        addCollider();
    }

    public Vector3 GetPosition()
    {
        return gameObject.transform.position;
    }
    public void SetPosition(Vector3 pos)
    {
        // The target sits above the pointer by the board's drag shift plus half the piece height,
        // and 0.1 toward negative z. At 60 frames per second the factor is 20/60, about 0.33, so a
        // third of the remaining gap closes each frame; at 20 frames per second or slower it
        // reaches 1 and the piece snaps to the target.
        Vector3 target = new Vector3(pos.x, pos.y + board.GetDragShift() + height / 2, pos.z - 0.1f);
        gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, target, Time.deltaTime * dragCoefficient);
    }
    public void Hold()
    {
        startScale = gameObject.transform.localScale;
        startPos = gameObject.transform.position;
        gameObject.transform.localScale = Vector3.one;
        // Without its BoxCollider the dragged piece is no raycast target; Cancel adds a new one
        // back.
        Destroy(gameObject.GetComponent<BoxCollider>());
        foreach (Block block in blocks)
        {
            block.SetDrag(true);
        }
    }
    public void Cancel()
    {
        gameObject.transform.position = startPos;
        gameObject.transform.localScale = startScale;
        addCollider();
        foreach (Block block in blocks)
        {
            block.SetDrag(false);
        }
    }
    private void addCollider()
    {
        BoxCollider b = gameObject.AddComponent<BoxCollider>();
        // Sized to a 5 by 5 cell area whatever the piece's shape, giving every piece the same grab
        // area in the tray.
        b.size = new Vector3(5 * cubesize + 4 * spacing, 5 * cubesize + 4 * spacing, 0.1f);
    }
    public void Place()
    {
        foreach (Block block in blocks)
        {
            // Relies on parent candidates assigned by a successful CheckAvailable, or
            // CheckAvailableByPos with setCandidate true; the piece leaves the tray before its
            // object is destroyed.
            block.LockPieceOnCandidate(true);
        }
        pieceTray.RemovePiece(this);
        Destroy();
    }
    public float GetWidth()
    {
        return width;
    }
    public float GetHeight()
    {
        return height;
    }

    private void drawBlocks()
    {
        for (int i = 0; i < pieceData.Length; i++)
        {
            for (int j = 0; j < pieceData[i].Length; j++)
            {
                if (blockNotEmpty(pieceData[i][j]))
                {
                    // Blocks keep their template column and row as X and Y, which
                    // CheckAvailableByPos uses as offsets; positions start at -width/2 and
                    // height/2, so the piece is centred on its transform.
                    Vector3 pos = Util.GetPositionForGridIndex(j - minLeft, i - minTop, -width / 2, height / 2, cubesize, spacing);
                    Block block = Block.NewBlock(pieceData[i][j], transform, pos, j, i);
                    blocks.Add(block);
                }
            }
        }
    }
    private void calculatePositions()
    {
        float cubesize = Board.GetCubeSize();
        float spacing = Board.GetSpacing();
        for (int i = 0; i < pieceData.Length; i++)
        {
            for (int j = 0; j < pieceData[i].Length; j++)
            {
                if (i < minTop && blockNotEmpty(pieceData[i][j]))
                    minTop = i;
                if (i > maxBottom && blockNotEmpty(pieceData[i][j]))
                    maxBottom = i;
                if (j < minLeft && blockNotEmpty(pieceData[i][j]))
                    minLeft = j;
                if (j > maxRight && blockNotEmpty(pieceData[i][j]))
                    maxRight = j;
            }
        }

        int widthInBlocks = maxRight - minLeft + 1;
        int heightInBlocks = maxBottom - minTop + 1;
        // Example: cells in columns 0 to 2 and rows 0 to 1, with cubesize 1 and spacing 0.1, give
        // width 3.2 and height 2.1.
        if (widthInBlocks > 0 && heightInBlocks > 0)
        {
            width = widthInBlocks * cubesize + (widthInBlocks - 1) * spacing;
            height = heightInBlocks * cubesize + (heightInBlocks - 1) * spacing;
        }
    }

    private bool blockNotEmpty(Data blockInfo)
    {
        return blockInfo.type != Type.EMPTY;
    }
    public bool CheckAvailable(GridBlock[][] gridBlocks)
    {
        // The first block, the first non-empty cell in row-major order, is the anchor; a ray from
        // its world position along +z, up to 100 units, finds the cell under it.
        Block anchorBlock = blocks[0];

        Vector3 castPos = anchorBlock.GetPosition();
        Ray ray = new Ray(castPos, new Vector3(0, 0, 100));

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100))
        {
            GridBlock grid = hit.transform.gameObject.GetComponent<GridBlock>();
            if (grid != null)
            {
                return CheckAvailableByPos(gridBlocks, grid.GetX(), grid.GetY(), true);
            }
        }
        return false;
    }
    public bool CheckAvailableByPos(GridBlock[][] gridBlocks, int x, int y, bool setCandidate = false)
    {
        Block anchorBlock = blocks[0];
        int anchorX = anchorBlock.GetX();
        int anchorY = anchorBlock.GetY();

        int gridX = x;
        int gridY = y;

        // Each block keeps its template offset from the anchor. Example: anchor at (1,0) and block
        // at (2,1), with the anchor on cell (4,3), put the block on (5,4). Any block outside the
        // rows, past its row's length, on a non-NORMAL cell or on an occupied cell rejects the
        // placement.
        foreach (Block currentBlock in blocks)
        {
            int diffX = anchorX - currentBlock.GetX();
            int diffY = anchorY - currentBlock.GetY();
            int newBlockGridX = gridX - diffX;
            int newBlockGridY = gridY - diffY;
            if (newBlockGridY < 0 || newBlockGridY >= gridBlocks.Length ||
                newBlockGridX < 0 || newBlockGridX >= gridBlocks[newBlockGridY].Length ||
                gridBlocks[newBlockGridY][newBlockGridX] == null ||
                !gridBlocks[newBlockGridY][newBlockGridX].IsAvailable(currentBlock))
            {
                return false;
            }
            if (setCandidate)
            {
                currentBlock.SetParentCandidate(gridBlocks[newBlockGridY][newBlockGridX]);
            }
        }
        return true;
    }
    public void Destroy()
    {
        GameObject.Destroy(gameObject);
    }

}
