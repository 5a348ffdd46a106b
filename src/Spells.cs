/*
 * Spell implementations that act on a grid indexed grid[y][x]: each one stores the grid and target
 * cell in Init and, in Execute, finds the cells it covers and calls Hit on them, either at once or
 * through a LeanTween delay, except PlaceBlock, which swaps a new block into the target cell after
 * a queued wait. Cells may be null, so every class checks bounds and nulls before hitting or
 * replacing one.
 */
using Blocks;
using Effects;
using static MessageBus;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hits the occupied cells in the rectangle from GetMinForRange to GetMaxForRange around the target
/// on both axes.
/// </summary>
class Area : Spell {

    private GridBlock[][] grid;
    private int x;
    private int y;

    private int range = 1;

    public Area(int range) {
        this.range = range;
    }

    /// <summary>
    /// Controller and board are ignored; only the grid reference and target are kept, so the spell
    /// sees later changes to the same grid.
    /// </summary>
    public void Init(SpellController aController, Board aBoard, GridBlock[][] currentGrid, int aX, int aY) {
        grid = currentGrid;
        x = aX;
        y = aY;
    }

    public void Execute() {
        // Bounds come from Util and may fall outside the grid; isValid filters them per cell, so
        // no clamping is needed here.
        int minY = Util.GetMinForRange(range, y);
        int maxY = Util.GetMaxForRange(range, y);
        int minX = Util.GetMinForRange(range, x);
        int maxX = Util.GetMaxForRange(range, x);

        // Cells are read and HasBlock checked only when the 0.7 s delay ends, so the grid state at
        // that moment decides what gets hit.
        LeanTween.delayedCall(0.7f, () => {
            GridBlock center = grid[y][x];
            MessageBus messageBus = center.GetGrid().GetBoard().GetMessageBus();

            for (int i = minY; i <= maxY; i++) {
                for (int j = minX; j <= maxX; j++) {
                    if (isValid(j, i) && grid[i][j] != null) {
                        GridBlock block = grid[i][j];
                        if (grid[i][j].HasBlock()) {
                            block.Hit();
                        }
                    }
                }
            }
        });
    }

    private bool isValid(int xToCheck, int yToCheck) {
        // Row bounds are tested before grid[yToCheck] is indexed; && short-circuits, so an
        // out-of-range row never reaches the column test.
        return xToCheck > -1 && yToCheck > -1 && yToCheck < grid.Length && xToCheck < grid[yToCheck].Length &&
                    grid[yToCheck][xToCheck] != null;
    }

    private void requestParticlePath(MessageBus bus, Vector3 startPos, Vector3 targetPos, System.Action onComplete) {
        bus.Publish(new Event(Topic.EFFECTS_REQUEST, this, new Dictionary<string, object> {
            {"request", new EffectRequest(EffectType.PARTICLE_PATH, true, 0, this, new Dictionary<string, object>{
                    {"position", startPos},
                    {"targetPosition", targetPos}
                }, onComplete)}
        }));
    }
}

/// <summary>
/// Clears a plus shape: whole rows within range of y and whole columns within range of x.
/// </summary>
class Cross : Spell {

    private GridBlock[][] grid;
    private int x;
    private int y;

    private int range = 1;

    public Cross(int range) {
        this.range = range;
    }

    public void Init(SpellController aController, Board aBoard, GridBlock[][] currentGrid, int aX, int aY) {
        grid = currentGrid;
        x = aX;
        y = aY;
    }

    public void Execute() {
        int minY = Util.GetMinForRange(range, y);
        int maxY = Util.GetMaxForRange(range, y);
        int minX = Util.GetMinForRange(range, x);
        int maxX = Util.GetMaxForRange(range, x);

        // x and y must address a non-null cell inside the grid, since the center is dereferenced
        // without checks.
        GridBlock center = grid[y][x];
        MessageBus messageBus = center.GetGrid().GetBoard().GetMessageBus();

        int i = 0, j = 0;

        while (grid[0 + i][x] == null) i++;
        i = 0;
        while (grid[grid.Length - 1 - i][x] == null) i++;
        i = 0;
        while (grid[y][0 + i] == null) i++;
        i = 0;
        while (grid[y][grid[y].Length - 1 - i] == null) i++;

        // Rows start at minY clamped to 0 and stop at the last grid row, so a range running past
        // either edge is cut off.
        for (i = Mathf.Max(minY, 0); i <= maxY && i < grid.Length; i++) {
            for (j = 0; j < grid[i].Length; j++) {
                // HasBlock is tested now, while the hit is only scheduled, so occupancy is judged
                // when Execute runs, not when the hit fires.
                if (isValid(j, i) && grid[i][j].HasBlock()) {
                    GridBlock tempblock = grid[i][j];
                    // Hits are delayed 0.7 s; the column pass skips these rows, so a block in both
                    // is hit once.
                    LeanTween.delayedCall(0.7f, () => {
                        tempblock.Hit();
                    });
                }
            }
        }

        // Hits columns minX..maxX in the other rows; isValid rejects i equal to grid.Length.
        for (i = 0; i <= grid.Length; i++) {
            for (j = minX; j <= maxX; j++) {
                if (isValid(j, i) && (i < minY || i > maxY) && grid[i][j].HasBlock()) {
                    GridBlock tempblock = grid[i][j];
                    LeanTween.delayedCall(0.7f, () => {
                        tempblock.Hit();
                    });
                }
            }
        }
    }
    private bool isValid(int xToCheck, int yToCheck) {
        return xToCheck > -1 && yToCheck > -1 && yToCheck < grid.Length && xToCheck < grid[yToCheck].Length &&
                    grid[yToCheck][xToCheck] != null;
    }

    private void requestParticlePath(MessageBus bus, Vector3 startPos, Vector3 targetPos) {
        bus.Publish(new Event(Topic.EFFECTS_REQUEST, this, new Dictionary<string, object> {
            {"request", new EffectRequest(EffectType.PARTICLE_PATH, true, 0, this, 
                new Dictionary<string, object>{
                    {"position", startPos},
                    {"targetPosition", targetPos}
                }, () => {})}
        }));
    }
}

/// <summary>
/// Hits every bomb block on the grid immediately, ignoring the target cell.
/// </summary>
class Explode : Spell {

    private GridBlock[][] grid;
    private int x;
    private int y;

    public Explode() {
    }

    public void Init(SpellController aController, Board aBoard, GridBlock[][] currentGrid, int aX, int aY) {
        grid = currentGrid;
        x = aX;
        y = aY;
    }

    public void Execute() {
        for (int i = 0; i < grid.Length; i++) {
            for (int j = 0; j < grid[i].Length; j++) {
                // validPos runs first so isBomb only reads the type of a non-null cell that has a
                // block.
                if (validPos(j, i) && isBomb(j, i)) {
                    grid[i][j].Hit();
                }
            }
        }
    }

    private bool isBomb(int xToCheck, int yToCheck) {
        Blocks.Type type = grid[yToCheck][xToCheck].GetBlockFuncType();
        return type.IsBomb();
    }

    private bool validPos(int xToCheck, int yToCheck) {
        return xToCheck > -1 && yToCheck > -1 && yToCheck < grid.Length && xToCheck < grid[yToCheck].Length &&
                    grid[yToCheck][xToCheck] != null && grid[yToCheck][xToCheck].HasBlock();
    }
}

/// <summary>
/// Hits just the target cell, and only when it is inside the grid, non-null and occupied; otherwise
/// Execute does nothing.
/// </summary>
class HitSingle : Spell {
    private GridBlock[][] grid;
    private int x;
    private int y;

    public HitSingle() {
    }

    public void Init(SpellController aController, Board aBoard, GridBlock[][] currentGrid, int aX, int aY) {
        grid = currentGrid;
        x = aX;
        y = aY;
    }

    public void Execute() {
        if (validPos(x, y)) {
            grid[y][x].Hit();
        }
    }

    private bool validPos(int xToCheck, int yToCheck) {
        return xToCheck > -1 && yToCheck > -1 && yToCheck < grid.Length && xToCheck < grid[yToCheck].Length &&
                    grid[yToCheck][xToCheck] != null && grid[yToCheck][xToCheck].HasBlock();
    }
}

/// <summary>
/// Hits the full width of every row within range of y; x is used only to look up the center cell.
/// </summary>
class Horizontal : Spell {

    private GridBlock[][] grid;
    private int x;
    private int y;

    private int range = 1;

    public Horizontal(int range) {
        this.range = range;
    }

    public void Init(SpellController aController, Board aBoard, GridBlock[][] currentGrid, int aX, int aY) {
        grid = currentGrid;
        x = aX;
        y = aY;
    }

    public void Execute() {
        int minY = Util.GetMinForRange(range, y);
        int maxY = Util.GetMaxForRange(range, y);

        GridBlock center = grid[y][x];
        MessageBus messageBus = center.GetGrid().GetBoard().GetMessageBus();

        int i = 0;

        while (grid[y][0 + i] == null) i++;
        i = 0;
        while (grid[y][grid[y].Length - 1 - i] == null) i++;

        // Same row clamp as Cross, with a 0.71 s delay instead of 0.7 s.
        for (i = Mathf.Max(minY, 0); i <= maxY && i < grid.Length; i++) {
            for (int j = 0; j < grid[i].Length; j++) {
                if (isValid(j, i) && grid[i][j].HasBlock()) {
                    GridBlock tempblock = grid[i][j];
                    LeanTween.delayedCall(0.71f, () => {
                        tempblock.Hit();
                    });
                }
            }
        }
    }

    private bool isValid(int xToCheck, int yToCheck) {
        return xToCheck > -1 && yToCheck > -1 && yToCheck < grid.Length && xToCheck < grid[yToCheck].Length &&
                    grid[yToCheck][xToCheck] != null;
    }

    private void requestParticlePath(MessageBus bus, Vector3 startPos, Vector3 targetPos) {
        bus.Publish(new Event(Topic.EFFECTS_REQUEST, this, new Dictionary<string, object> {
            {"request", new EffectRequest(EffectType.PARTICLE_PATH, true, 0, this, new Dictionary<string, object>{
                {"position", startPos},
                {"targetPosition", targetPos}
            }, () => { } )}
        }));
    }
}

/// <summary>
/// Hits every occupied cell on the grid immediately, regardless of the target.
/// </summary>
class Nuke : Spell {

    private GridBlock[][] grid;
    private int x;
    private int y;

    public Nuke() {
    }

    public void Init(SpellController aController, Board aBoard, GridBlock[][] currentGrid, int aX, int aY) {
        grid = currentGrid;
        x = aX;
        y = aY;
    }

    public void Execute() {
        for (int i = 0; i < grid.Length; i++) {
            for (int j = 0; j < grid[i].Length; j++) {
                if (validPos(j, i)) {
                    grid[i][j].Hit();
                }
            }
        }
    }

    private bool validPos(int xToCheck, int yToCheck) {
        return xToCheck > -1 && yToCheck > -1 && yToCheck < grid.Length && xToCheck < grid[yToCheck].Length &&
                    grid[yToCheck][xToCheck] != null && grid[yToCheck][xToCheck].HasBlock();
    }
}

/// <summary>
/// Replaces the target cell's contents with a new block built from
/// Blocks.Blocks.blockDict[blockId].
/// </summary>
class PlaceBlock : Spell {

    private GridBlock[][] grid;
    private int x;
    private int y;
    private int blockId;
    private Board board;

    public PlaceBlock(int blockId) {
        this.blockId = blockId;
    }

    public void Init(SpellController aController, Board aBoard, GridBlock[][] currentGrid, int aX, int aY) {
        board = aBoard;
        grid = currentGrid;
        x = aX;
        y = aY;
    }

    public void Execute() {
        // The swap runs in the callback of a WAIT_ON_QUEUE request with a 0.2 s delay, so the cell
        // is checked at that time, not when Execute is called.
        requestWait(board.GetMessageBus(), () => {
            if (isValid(x, y)) {
                // Steps run in this order: clear the old block, create the new one detached at the
                // origin, attach it to the cell as its candidate, lock it there, then unlock the
                // cell.
                if (grid[y][x].HasBlock()) {
                    grid[y][x].Clear();
                }
                // blockDict must contain blockId or the lookup throws; SpellController passes ids
                // 100 to 105.
                Blocks.Block newBlock = Blocks.Block.NewBlock(Blocks.Blocks.blockDict[blockId], null, Vector3.zero, 0, 0);
                newBlock.SetParentCandidate(grid[y][x]);
                newBlock.LockPieceOnCandidate(false);
                grid[y][x].Unlock();
            }
        });
    }

    private bool isValid(int xToCheck, int yToCheck) {
        // Unlike HitSingle's check, no block is required, so empty cells can receive a block too.
        return xToCheck > -1 && yToCheck > -1 && yToCheck < grid.Length && xToCheck < grid[yToCheck].Length &&
                    grid[yToCheck][xToCheck] != null;
    }

    private void requestWait(MessageBus bus, System.Action onComplete) {
        bus.Publish(new Event(Topic.EFFECTS_REQUEST, this, new Dictionary<string, object> {
            {"request", new EffectRequest(EffectType.WAIT_ON_QUEUE, true, 0.2f, this,
            new Dictionary<string, object>{}, onComplete)}
        }));
    }
}
