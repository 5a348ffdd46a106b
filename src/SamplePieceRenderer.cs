/*
 * Draws pieces one at a time on a 5×5 block grid and captures each as a sprite. Init must run
 * first to build the grid and cache its RectTransform. RenderPieces starts a coroutine that fills
 * the grid from a piece's comma-separated block ids and waits for the end of the frame so that
 * piece is on screen. It then copies a 256×256 screen region and hands the callback a sprite
 * cropped to the grid, keyed by piece_id. onComplete runs one frame end after the last piece.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static LevelMetaData.Pieces;
using UnityEngine;
using UnityEngine.UI;

public class SamplePieceRenderer : MonoBehaviour {
    public BlockGrid grid;
    public RectTransform gridTransform;

    void Start () {
    }

    void Update () {
    }

    public void Init( )
    {
        // 5×5 matches UpdataGrid, which walks grid.cells as 25 cells in row-major order.
        grid.BuildGridWith(5,5);
        gridTransform = grid.GetComponent<RectTransform>();
    }

    public void RenderPieces(List<PieceInfo> pieces, Action<int, Sprite> onPieceRendered,  Action onComplete)
    {
        StartCoroutine(RenderPieceList(pieces, onPieceRendered, onComplete));
    }

    /// <summary>
    /// The first wait lets the new grid lay out. In the loop, the frame end between filling the
    /// grid and reading pixels makes the read show this piece and not the previous one. An empty
    /// list still waits twice before calling onComplete.
    /// </summary>
    IEnumerator RenderPieceList(List<PieceInfo> pieces, Action<int, Sprite> onPieceRendered, Action onComplete)
    {
        yield return new WaitForEndOfFrame();
        foreach (var pieceInfo in pieces)
        {
            UpdataGrid(pieceInfo);
            
            yield return new WaitForEndOfFrame();

           SetAndRenderPiece(pieceInfo, onPieceRendered);
        }
        yield return new WaitForEndOfFrame(); 
        onComplete();
    }

    private void SetAndRenderPiece(PieceInfo pieceInfo, Action<int,Sprite> onPieceRendered)
    {
        // The region starts at x 0 and y Screen.height − 256; on a 1080-pixel-high screen that is
        // y 824. ReadPixels is only called after WaitForEndOfFrame, once rendering is done, and
        // Apply uploads the copied pixels.
        Texture2D texture = new Texture2D(256, 256,TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, Screen.height - 256, 256, 256), 0, 0);
        texture.Apply();

        // The sprite rect starts at y = 256 − grid height to keep the top of the captured square,
        // where the grid is. For example, a 210×210 grid gives Rect(0, 46, 210, 210).
        onPieceRendered(
            pieceInfo.piece_id,
            Sprite.Create(texture,
            new Rect(0,256-gridTransform.rect.height,
            gridTransform.rect.width,gridTransform.rect.height), Vector2.zero));
    }

    /// <summary>
    /// Once gridTransform is cleared, Init must run again before another render.
    /// </summary>
    public void Clear()
    {
        gridTransform = null;
        grid.ClearGrid();
    }
    /// <summary>
    /// Fills a 5×5 array row-major: entry i goes to row i/5, column i%5, so entry 7 lands at row 1,
    /// column 2. Missing entries stay 0, which means empty. More than 25 entries overflow the
    /// array, and a non-integer entry makes int.Parse throw.
    /// </summary>
    private void UpdataGrid(PieceInfo pieceInfo)
    {
        int[,] blockArray = new int[5, 5];
        string[] blocksString = pieceInfo.blocks.Split(',');

        int i = 0;

        for (i = 0; i < blocksString.Length; i++)
        {
            blockArray[Mathf.FloorToInt(i/5),i % 5] = int.Parse(blocksString[i]);
        }

        i = 0;
        // i walks grid.cells alongside r and c, so cell i is row r, column c. Every path,
        // including the early continue below, advances i exactly once per cell.
        for (int r = 0; r < 5; r++)
        {
            for (int c = 0; c < 5; c++)
            {
                var cell = grid.cells[i];

                // Zero is an empty cell: grey, emptySprite, no label. More than one child means
                // images were added beside the cell's own child, so they are cleared.
                if (blockArray[r, c] == 0)
                {
                    cell.textField.text = string.Empty;
                    cell.GetComponent<Image>().color = Color.grey;
                    cell.GetComponent<Image>().sprite = cell.emptySprite;
                
                    if (cell.GetComponent<RectTransform>().childCount > 1)
                    {
                        ClearCell(cell);
                    }
                }
                else
                {
                    cell.GetComponent<Image>().color = Color.white;

                    // A null entry only turns the cell white and keeps its previous label and
                    // sprite.
                    var block = Blocks.Blocks.blockDict[blockArray[r,c]];

                    if (block != null)
                    {
                        cell.textField.text = block.type.ToString();

                        // RANDOM_COLOR shows emptySprite. Other types show their base sprite, or
                        // failing that, sprites taken from the first prefab.
                        if (block.type != Blocks.Type.RANDOM_COLOR)
                        {
                            var sprite = BlockRendererConfigurator.GetBaseSprite(block.type);
                            
                            if (sprite == null)
                            {
                                string[] prefabs = BlockRendererConfigurator.GetPrefabs(block.type);
                                // A type with no prefab skips only this cell; the rest of the grid
                                // is still updated.
                                if (prefabs == null || prefabs.Length <= 0)
                                {
                                    i++;
                                    continue;
                                }

                                if (cell.GetComponent<RectTransform>().childCount > 1)
                                {
                                    ClearCell(cell);
                                }

                                // The prefab is instantiated only to read its sprites and is
                                // destroyed right after.
                                GameObject prefab1 = (GameObject)GameObject.Instantiate(Resources.Load(prefabs[0]), Vector3.zero, Quaternion.identity);

                                var blockTransform = prefab1.GetComponent<Transform>().Find("block");

                                if (blockTransform != null)
                                {
                                    // A SpriteRenderer on "block" itself supplies the cell sprite
                                    // directly. Otherwise each child SpriteRenderer becomes a
                                    // separate Image, and the cell's own sprite is left as it was.
                                    if (blockTransform.GetComponent<SpriteRenderer>() != null)
                                    {
                                        cell.GetComponent<Image>().sprite = blockTransform.GetComponent<SpriteRenderer>().sprite;
                                    }
                                    else
                                    {
                                        for (int c1 = 0; c1 < blockTransform.childCount; c1++)
                                        {
                                            var sprit = blockTransform.GetChild(c1).GetComponent<SpriteRenderer>();

                                            if (sprit != null)
                                            {
                                                GameObject spriteImage = new GameObject(block.type + "_sample_image_" + c1);
                                                var spriteTransform = spriteImage.AddComponent<RectTransform>();
                                                spriteTransform.SetParent(cell.GetComponent<RectTransform>());

                                                // Anchors 0 to 1 with zero offsets stretch the image
                                                // to fill the cell.
                                                spriteTransform.anchorMax = Vector2.one;
                                                spriteTransform.anchorMin = Vector2.zero;
                                                spriteTransform.offsetMax = Vector2.zero;
                                                spriteTransform.offsetMin = Vector2.zero;

                                                Image image = spriteImage.AddComponent<Image>();
                                                image.sprite = sprit.sprite;
                                                // As the first sibling the image is drawn before the
                                                // other children, so the label stays on top.
                                                spriteTransform.SetAsFirstSibling();
                                            }
                                        }
                                    }
                                }
                                GameObject.Destroy(prefab1);
                            }
                            else
                            {
                                //remove child sprites         
                                if (cell.GetComponent<RectTransform>().childCount > 1)
                                {
                                    ClearCell(cell);
                                }
                                cell.GetComponent<Image>().sprite = sprite;
                            }
                        }
                        else
                        {
                            if (cell.GetComponent<RectTransform>().childCount > 1)
                            {
                                ClearCell(cell);
                            }
                            cell.GetComponent<Image>().sprite = cell.emptySprite;
                        }                       
                    }
                }
                i++;
            }
        }
    }

    /// <summary>
    /// Children are gathered first and then detached and destroyed, because detaching inside the
    /// index loop would shift the indices. Text children are kept so the label survives. Detaching
    /// takes effect at once, while Destroy is deferred, so the childCount &gt; 1 checks made later
    /// see the cell already emptied.
    /// </summary>
    private void ClearCell(GridCell cell)
    {
        var cellRect = cell.GetComponent<RectTransform>();
        List<Transform> cellTransforms = new List<Transform>();

        for (int j = 0; j < cellRect.childCount; j++)//each cell   
        {
            if (cellRect.GetChild(j).GetComponent<Text>() == null)
            {
                cellTransforms.Add(cellRect.GetChild(j));
            }
        }

        for (int j = 0; j < cellTransforms.Count; j++)//each cell   
        {
            cellTransforms[j].SetParent(null);
            Destroy(cellTransforms[j].gameObject);
        }

    }
}
