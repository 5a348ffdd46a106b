/*
 * Builds and runs the playing field. NewGrid creates a container object, lays out one GridBlock
 * per NORMAL cell of the shape centred on the bounding box of those cells, then locks the level's
 * starting blocks into their cells. gridBlocks is indexed [row][column] and holds null for
 * non-NORMAL cells, and every scan below skips those nulls. After a placement, HitComplete finds
 * fully filled rows and columns, hits their blocks with distances measured from the newly placed
 * ones, publishes a DESTROY_LINE event on the board's bus and clears the dirty marks. Lock flags
 * set by the random selection persist until UnlockGridBlock.
 */
using com.brataren.audio;
using System;
using System.Collections.Generic;
using UnityEngine;
using Blocks;

public class Grid : MonoBehaviour
{
    /// <summary>
    /// Compared by reference, so two Positions with equal x and y still count as different objects.
    /// </summary>
    public class Position
    {
        public int x;
        public int y;
        public Position(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
    public Grid() { }

    /// <summary>
    /// Span, in cells, of the minimum margin; minMargin is half that span in world units.
    /// </summary>
    private const int MIN_MARGIN_BLOCK_SIZE = 7;

    private GridType[][] grid;
    private Board board;
    private GridBlock[][] gridBlocks;

    private float leftmost;
    private float topmost;
    private float cubesize;
    private float spacing;
    private float minMargin;


    /// <summary>
    /// Bounding box of the NORMAL cells in array indices; the extreme start values are replaced by
    /// the first NORMAL cell found.
    /// </summary>
    private int minLeft = int.MaxValue;
    private int minTop = int.MaxValue;
    private int maxRight = int.MinValue;
    private int maxBottom = int.MinValue;

    public static Grid NewGrid(GridType[][] gridShape, List<InitialBlock> initialBlocks, Board board, Transform parent)
    {
        GameObject baseContainer = new GameObject("Base Container");
        baseContainer.transform.parent = parent;
        Grid component = baseContainer.AddComponent<Grid>();
        // Init must run before setInitialBlocks, because it allocates and fills gridBlocks, which
        // the starting blocks are attached to.
        component.Init(gridShape, board);
        component.setInitialBlocks(initialBlocks);
        return component;
    }

    public void Init(GridType[][] gridShape, Board parent)
    {
        board = parent;
        cubesize = Board.GetCubeSize();
        spacing = Board.GetSpacing();

        grid = gridShape;
        // Rows may differ in length; each row of gridBlocks copies the length of its row in the
        // shape.
        gridBlocks = new GridBlock[grid.Length][];
        for (int i = 0; i < grid.Length; i++)
        {
            gridBlocks[i] = new GridBlock[grid[i].Length];
        }

        calculatePositions();
        drawBase();
    }
    /// <summary>
    /// topmost and leftmost are the half-height and negative half-width, so this returns the larger
    /// half-extent of the board, but never less than minMargin.
    /// </summary>
    public float GetMaxMargin()
    {
        return Mathf.Max(
        new float[] {
                Mathf.Abs(topmost),
                Mathf.Abs(leftmost),
                minMargin});
    }
    public float GetTopPosition()
    {
        return topmost;
    }
    public float GetLeftPosition()
    {
        return leftmost;
    }
    public GridBlock[][] GetGridBlocks()
    {
        return gridBlocks;
    }
    public Board GetBoard()
    {
        return board;
    }
    public void Destroy()
    {
        for (int i = 0; i < gridBlocks.Length; i++)
        {
            for (int j = 0; j < gridBlocks[i].Length; j++)
            {
                if (gridBlocks[i][j] != null) gridBlocks[i][j].Destroy();
            }
        }
    }

    private void calculatePositions()
    {
        for (int i = 0; i < grid.Length; i++)
        {
            for (int j = 0; j < grid[i].Length; j++)
            {
                if (j < minLeft && grid[i][j] == GridType.NORMAL)
                    minLeft = j;
                if (j > maxRight && grid[i][j] == GridType.NORMAL)
                    maxRight = j;
                if (i < minTop && grid[i][j] == GridType.NORMAL)
                    minTop = i;
                if (i > maxBottom && grid[i][j] == GridType.NORMAL)
                    maxBottom = i;
            }
        }

        // Example: with cubesize 1 and spacing 0.1, NORMAL cells spanning columns 1 to 3 give
        // widthInBlocks 3 and width 3 + 2 × 0.1 = 3.2, so leftmost is -1.6; the 7-cell minMargin
        // is (7 + 0.6) / 2 = 3.8.
        if (grid.Length > 0)
        {
            int widthInBlocks = maxRight - minLeft + 1;
            int heightInBlocks = maxBottom - minTop + 1;

            float height = heightInBlocks * cubesize + (heightInBlocks - 1) * spacing;
            float width = widthInBlocks * cubesize + (widthInBlocks - 1) * spacing;

            minMargin = (MIN_MARGIN_BLOCK_SIZE * cubesize + (MIN_MARGIN_BLOCK_SIZE - 1) * spacing) / 2;
            leftmost = -width / 2;
            topmost = height / 2;
        }
    }
    private void drawBase()
    {
        for (int i = 0; i < grid.Length; i++)
        {
            for (int j = 0; j < grid[i].Length; j++)
            {
                if (grid[i][j] == GridType.NORMAL)
                {
                    // (i + j) % 2 alternates between prefabs GridBase0 and GridBase1 in a
                    // checkerboard; indices are passed relative to the bounding box, together with
                    // leftmost and topmost as its corner.
                    GameObject gridBlock = (GameObject)GameObject.Instantiate(
                        Locator.GetResourceCache().GetResource<GameObject>("Prefabs/GridBase" + ((i + j) % 2)),
                        Util.GetPositionForGridIndex(j - minLeft, i - minTop, leftmost, topmost, cubesize, spacing),
                        Quaternion.identity);
                    gridBlock.transform.parent = gameObject.transform;

                    GridBlock block = gridBlock.AddComponent<GridBlock>();
                    // The cell records its array column j as x and row i as y, which is why
                    // lookups elsewhere read gridBlocks[y][x].
                    block.Init(j, i, cubesize, spacing, this);
                    gridBlocks[i][j] = block;
                }
            }
        }
    }
    private void setInitialBlocks(List<InitialBlock> initialBlocks)
    {
        foreach (InitialBlock block in initialBlocks)
        {
            // block_id selects a definition from Blocks.blockDict; the new block is attached to
            // cell [y][x] and locked there straight away.
            Block b = Block.NewBlock(Blocks.Blocks.blockDict[block.block_id], transform, Vector3.zero, 0, 0);
            b.SetParentCandidate(gridBlocks[block.y][block.x]);
            b.LockPieceOnCandidate(true);
        }
    }

    public bool IsPlacementAvailable(Piece piece)
    {
        return piece.CheckAvailable(gridBlocks);
    }
    public List<Position> GetEmptyPosition(int count = 1)
    {
        List<Position> positions = new List<Grid.Position>();
        for (int i = 0; i < gridBlocks.Length; i++)
        {
            for (int j = 0; j < gridBlocks[i].Length; j++)
            {
                if (gridBlocks[i][j] != null && !gridBlocks[i][j].HasBlock())
                {
                    positions.Add(new Position(gridBlocks[i][j].GetX(), gridBlocks[i][j].GetY()));
                }
            }
        }
        // Draws up to count distinct free cells at random; a repeated pick decrements n so the
        // draw is retried, and the loop also stops once every free cell is taken. Example: 2 free
        // cells and count 5 return both; no free cells return an empty list.
        List<Position> returnVal = new List<Position>();
        for (int n = 0; n < count && returnVal.Count < positions.Count; ++n)
        {
            Position p = positions[UnityEngine.Random.Range(0, positions.Count)];
            if (!returnVal.Contains(p))
            {
                returnVal.Add(p);
            }
            else
            {
                n--;
            }
        }
        return returnVal;
    }

    public List<GridBlock> GetRandomFullPriorityGridBlocks(int count = 1)
    {
        List<GridBlock> fullBlocks = new List<GridBlock>();
        List<GridBlock> emptyBlocks = new List<GridBlock>();

        for (int i = 0; i < gridBlocks.Length; i++)
        {
            for (int j = 0; j < gridBlocks[i].Length; j++)
            {
                if (gridBlocks[i][j] != null)
                {
                    GridBlock b = gridBlocks[i][j];
                    if (b.HasBlock())
                    {
                        if (b.GetBlockFuncType().IsBasic() && !b.IsLocked())
                            fullBlocks.Add(b);
                    }
                    else if (!b.IsLocked())
                    {
                        emptyBlocks.Add(b);
                    }
                }
            }
        }
        // Fills up to count picks, first from unlocked cells holding a basic-type block, then from
        // unlocked empty cells. Each pick is locked so later calls skip it, and every drawn
        // candidate is removed, so both loops end. Example: count 3 with one eligible full cell
        // returns it plus two random empty cells.
        List<GridBlock> returnVal = new List<GridBlock>();
        int priority = 0;
        while (fullBlocks.Count > 0 && priority < count)
        {
            GridBlock chosen = fullBlocks[UnityEngine.Random.Range(0, fullBlocks.Count)];
            if (!chosen.IsLocked())
            {
                returnVal.Add(chosen);
                chosen.Lock();
                priority++;
            }
            fullBlocks.Remove(chosen);
        }

        while (emptyBlocks.Count > 0 && priority < count)
        {
            GridBlock chosen = emptyBlocks[UnityEngine.Random.Range(0, emptyBlocks.Count)];
            if (!chosen.IsLocked())
            {
                returnVal.Add(chosen);
                chosen.Lock();
                priority++;
            }
            emptyBlocks.Remove(chosen);
        }
        return returnVal;
    }

    /// <summary>
    /// Order matters: hitBlocks uses the dirty flags to find where the last placement landed, so
    /// cleanDirt must run after it.
    /// </summary>
    public void HitComplete()
    {
        List<List<GridBlock>> linesInPlay = getBlockStrings();
        List<List<GridBlock>> blocksToHit = getStringsToHit(linesInPlay);

        hitBlocks(blocksToHit);

        popCharacterMessage(blocksToHit.Count);

        cleanDirt();
    }
    /// <summary>
    /// Completed-line counts 1 to 5 each map to their own combo message and 6 or more share
    /// COMBO_6; the message reaches the UI 0.15 s later, and zero lines send nothing.
    /// </summary>
    private void popCharacterMessage(int count)
    {
        if (count > 0)
        {
            CharacterTalk message = CharacterTalk.COMBO_1;

            if (count == 1)
            {
                message = CharacterTalk.COMBO_1;
            }
            else if (count == 2)
            {
                message = CharacterTalk.COMBO_2;
            }
            else if (count == 3)
            {
                message = CharacterTalk.COMBO_3;
            }
            else if (count == 4)
            {
                message = CharacterTalk.COMBO_4;
            }
            else if (count == 5)
            {
                message = CharacterTalk.COMBO_5;
            }
            else if(count > 5)
            {
                message = CharacterTalk.COMBO_6;
            }

            LeanTween.delayedCall(0.15f, () =>
            {
                UICom.NotifyUI(GameEvent.POP_MESSAGE, new Dictionary<string, object>() { { "message", message } });
            });
        }
    }

    /// <summary>
    /// Rows first, then columns; a cell where a row and a column cross appears in one string of
    /// each.
    /// </summary>
    private List<List<GridBlock>> getBlockStrings()
    {
        List<List<GridBlock>> allStrings = new List<List<GridBlock>>();

        List<List<GridBlock>> rows = getRowStrings();
        allStrings.AddRange(rows);

        List<List<GridBlock>> cols = getColStrings();
        allStrings.AddRange(cols);

        return allStrings;
    }

    private List<List<GridBlock>> getRowStrings()
    {
        List<List<GridBlock>> rowStrings = new List<List<GridBlock>>();

        // Each row is split into runs of consecutive non-null cells, so holes in the shape end a
        // line. Example: a row A, B, null, C yields [A, B] and [C]; the while loop stops on the
        // null and the for loop's increment steps past it.
        for (int row = 0; row < gridBlocks.Length; row++)
        {
            for (int col = 0; col < gridBlocks[row].Length; col++)
            {
                List<GridBlock> rowString = new List<GridBlock>();
                while (col < gridBlocks[row].Length && gridBlocks[row][col] != null)
                {
                    rowString.Add(gridBlocks[row][col++]);
                }
                if (rowString.Count > 0)
                    rowStrings.Add(rowString);
            }
        }
        return rowStrings;
    }
    private List<List<GridBlock>> getColStrings()
    {
        List<List<GridBlock>> colStrings = new List<List<GridBlock>>();

        // Same splitting as rows, walking down each column; the column range comes from the length
        // of row 0.
        for (int col = 0; col < gridBlocks[0].Length; col++)
        {
            for (int row = 0; row < gridBlocks.Length; row++)
            {
                List<GridBlock> colString = new List<GridBlock>();
                while (row < gridBlocks.Length && gridBlocks[row][col] != null)
                {
                    colString.Add(gridBlocks[row++][col]);
                }
                if (colString.Count > 0)
                    colStrings.Add(colString);
            }
        }
        return colStrings;
    }

    private List<List<GridBlock>> getStringsToHit(List<List<GridBlock>> strings)
    {
        List<List<GridBlock>> stringsToHit = new List<List<GridBlock>>();
        foreach (List<GridBlock> blockString in strings)
        {
            if (isStringComplete(blockString))
            {
                stringsToHit.Add(blockString);
            }
        }
        return stringsToHit;
    }

    /// <summary>
    /// True only when every cell in the string holds a block; the loop stops at the first empty
    /// cell.
    /// </summary>
    private bool isStringComplete(List<GridBlock> blockString)
    {
        bool isComplete = true;
        for (int i = 0; i < blockString.Count && isComplete; i++)
        {
            isComplete = isComplete && blockString[i].HasBlock();
        }
        return isComplete;
    }

    private void hitBlocks(List<List<GridBlock>> stringsToHit)
    {
        // Origins are the dirty cells, those filled since the last cleanDirt, found inside
        // completed lines, each listed once.
        List<GridBlock> originBlocks = new List<GridBlock>();

        foreach (List<GridBlock> blockString in stringsToHit)
        {
            foreach (GridBlock block in blockString)
            {
                if (block.IsDirty() && !originBlocks.Contains(block))
                {
                    originBlocks.Add(block);
                }
            }
        }

        // These return the rounded mean of the origin coordinates. Example: origins at x 2 and 4
        // give 3; each hit cell then gets its straight-line distance from the origin point, so
        // (3,0) to (0,4) is 5.
        int originMedianX = getMedianX(originBlocks);
        int originMedianY = getMedianY(originBlocks);
        foreach (List<GridBlock> blockString in stringsToHit)
        {
            foreach (GridBlock block in blockString)
            {
                int diffX = originMedianX - block.GetX();
                int diffY = originMedianY - block.GetY();
                float distance = Mathf.Sqrt(diffX * diffX + diffY * diffY);
                block.SetDistanceToEvent(distance);

                // Cells at a row-column crossing are visited twice, receiving the same distance
                // and a second Hit.
                block.Hit();
            }
        }
        if (stringsToHit.Count > 0)
        {
            // Subscribers read the completed lines under "strings" and the origin cells under
            // "origins"; LeaderboardController scores by the number of strings.
            MessageBus.Event hitEvent = new MessageBus.Event(MessageBus.Topic.DESTROY_LINE, this, new Dictionary<string, object>() { { "strings", stringsToHit }, { "origins", originBlocks } });
            Locator.GetAudio().PlayEffect(Effect.SFX_LINE_COMPLETE);
            Locator.GetAudio().PlayEffect(Effect.SFX_LINE_WATER);
            GetBoard().GetMessageBus().Publish(hitEvent);
        }
    }

    public void ClearDistances()
    {
        for (int i = 0; i < gridBlocks.Length; i++)
        {
            for (int j = 0; j < gridBlocks[i].Length; j++)
            {
                if (gridBlocks[i][j] != null)
                    gridBlocks[i][j].SetDistanceToEvent(0);
            }
        }
    }
    public bool HasBomb()
    {
        for (int i = 0; i < gridBlocks.Length; i++)
        {
            for (int j = 0; j < gridBlocks[i].Length; j++)
            {
                if (gridBlocks[i][j] != null && gridBlocks[i][j].HasBlock() &&
                    gridBlocks[i][j].GetBlockFuncType().IsBomb())
                {
                    return true;
                }
            }
        }
        return false;
    }

    private int getMedianX(List<GridBlock> blocks)
    {
        int total = 0;
        foreach (GridBlock block in blocks)
        {
            total += block.GetX();
        }
        return Mathf.RoundToInt((float)total / blocks.Count);
    }
    private int getMedianY(List<GridBlock> blocks)
    {
        int total = 0;
        foreach (GridBlock block in blocks)
        {
            total += block.GetY();
        }
        return Mathf.RoundToInt((float)total / blocks.Count);
    }

    private void cleanDirt()
    {
        for (int i = 0; i < gridBlocks.Length; i++)
        {
            for (int j = 0; j < gridBlocks[i].Length; j++)
            {
                if(gridBlocks[i][j] != null)
                    gridBlocks[i][j].Clean();
            }
        }
    }

    /// <summary>
    /// Clears every lock set by GetRandomFullPriorityGridBlocks.
    /// </summary>
    public void UnlockGridBlock()
    {
        for (int i = 0; i < gridBlocks.Length; i++)
        {
            for (int j = 0; j < gridBlocks[i].Length; j++)
            {
                if (gridBlocks[i][j] != null)
                    gridBlocks[i][j].Unlock();
            }
        }
    }

}
