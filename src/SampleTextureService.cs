/*
 * Caches one sample sprite per piece_id and renders missing ones on demand.
 * RenderSampleSpritesForPieces spawns a SamplePieceRenderer prefab and stores each sprite in the
 * dictionary as it arrives. On completion it clears and destroys the renderer, then calls back.
 * GetSpriteFor answers from the cache when it can, and otherwise renders that single piece first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static LevelMetaData.Pieces;
using Newtonsoft.Json;
using UnityEngine;

public class SampleTextureService {

    private EditorData editorData;

    /// <summary>
    /// Keyed by piece_id. Rendering a piece again replaces its entry.
    /// </summary>
    public Dictionary<Int32, Sprite> sprites = new Dictionary<Int32, Sprite>();

    public SampleTextureService(EditorData data)
    {
        editorData = data;
    }
    public IEnumerator LoadAvailable(String basePath, Action onLoadedAction)
    {
        yield return null;
    }

    void RenderPieceList(List<PieceInfo> piecesToLoad, string saveLocation, Action onLoadedAction)
    {
        RenderSampleSpritesForPieces(piecesToLoad,()=>
        {
            SaveSpriteTextures(sprites, saveLocation);
            onLoadedAction();
        });

    }
    private void SaveSpriteTextures(Dictionary<int, Sprite> dictionary, string saveLocation)
    {
    }
    /// <summary>
    /// A cache hit calls back at once. A miss calls back later, after the render coroutine has
    /// finished.
    /// </summary>
    public void GetSpriteFor(PieceInfo pieceInfo, Action<Sprite> onRenderComplete)
    {
        if (!sprites.ContainsKey(pieceInfo.piece_id))
        {
            RenderSampleSpritesForPieces(new List<PieceInfo>() {pieceInfo}, () =>
            {
                onRenderComplete(sprites[pieceInfo.piece_id]);
            });
        }
        else
        {  
            onRenderComplete(sprites[pieceInfo.piece_id]);
        }
    }

    public void RenderSampleSpritesForPieces(List<PieceInfo> pieces, Action onRenderComplete)
    {
        // An empty list completes at once, without creating a renderer.
        if (pieces.Count == 0)
        {
            onRenderComplete();
            return;
        }

        GameObject pieceRendererGO = UnityEngine.Object.Instantiate(Resources.Load("LevelEditor/SamplePieceRenderer"), Vector3.zero, Quaternion.identity) as GameObject;
        SamplePieceRenderer renderer = pieceRendererGO.GetComponent<SamplePieceRenderer>();
        renderer.Init();
        // Every sprite is already in the dictionary before onRenderComplete runs, because
        // OnPieceRendered stores each one as it is produced.
        renderer.RenderPieces(pieces, OnPieceRendered ,() =>
        {
            renderer.Clear();
            UnityEngine.Object.Destroy(pieceRendererGO);
            onRenderComplete();
        });
       
    }

    void OnPieceRendered(int id, Sprite pieceSprite)
    {
        sprites[id] = pieceSprite;
    }
}
