/*
 * Represents one grid cell: it remembers its column and row and holds at most one block. A dirty
 * flag is set when a block is added and cleared by Clean, and a lock flag serves the grid's random
 * selection.
 */
using UnityEngine;

public class GridBlock : MonoBehaviour
{
    public GridBlock() { }

    private int gridX;
    private int gridY;
    private float size;
    private Blocks.Block block;

    private Grid parent;
    private bool isDirty;
    private bool isLocked;
    private float distance;
    public void Init(int x, int y, float cubesize, float spacing, Grid aParent)
    {
        parent = aParent;
        gridX = x;
        gridY = y;
        size = cubesize;
        BoxCollider b = gameObject.AddComponent<BoxCollider>();
        // This collider is what the piece's raycast hits to find its target cell; it is the cube
        // size scaled by 1 + spacing, so cubesize 1 and spacing 0.1 give 1.1 wide and tall.
        b.size = new Vector3(size * (1 + spacing), size * (1 + spacing), 0.1f);
        StaticBatchingUtility.Combine(new GameObject[] { gameObject }, parent.gameObject);
    }

    public void SetDistanceToEvent(float dist)
    {
        distance = dist;
    }

    public float GetDistanceToEvent()
    {
        return distance;
    }
    public int GetX()
    {
        return gridX;
    }
    public int GetY()
    {
        return gridY;
    }
    /// <summary>
    /// Only emptiness decides; the block argument is not consulted.
    /// </summary>
    public bool IsAvailable(Blocks.Block aBlock)
    {
        return block == null;
    }
    public void Clean()
    {
        isDirty = false;
    }
    public bool IsDirty()
    {
        return isDirty;
    }
    public bool IsLocked()
    {
        return isLocked;
    }
    public void Lock()
    {
        isLocked = true;
    }

    public void Unlock()
    {
        isLocked = false;
    }

    public void AddBlock(Blocks.Block childBlock)
    {
        isDirty = true;
        block = childBlock;
        block.SetPositionInParent(gridX, gridY);
    }
    public void RemoveBlock(Blocks.Block childBlock)
    {
        // A request for a different block is ignored, so an outdated removal cannot clear a newer
        // occupant.
        if (block == childBlock)
        {
            block = null;
        }
    }
    public bool HasBlock()
    {
        return block != null;
    }
    /// <summary>
    /// Requires HasBlock to be true, as the grid's callers check first.
    /// </summary>
    public Blocks.Type GetBlockFuncType()
    {
        return block.GetFuncType();
    }
    public Blocks.Functionality GetBlockFunctionality()
    {
        return block.GetFunctionality();
    }
    public void Hit()
    {
        if (HasBlock())
        {
            block.Hit();
        }
    }

    public void Clear()
    {
        if (HasBlock())
        {
            block.Destroy();
            block = null;
        }
    }
    public Grid GetGrid()
    {
        return parent;
    }
    public void Destroy()
    {
        if (block != null)
        {
            block.Destroy();
        }
        Destroy(gameObject);
    }
}
