/*
 * Replaces a board piece with a horizontal destroy animation. Init copies the position, sorting
 * order and piece type out of the data dictionary, and Run uses them afterwards. When the delay
 * ends, the placeholder piece is swapped for the effect prefab with a sound. The prefab is removed
 * after 1.6 seconds, while the callback follows its own BOMB_DESTROY_DELAY timer.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brataren.audio;

namespace Effects
{
    namespace Impl
    {
	class BombHorizontalDestroy : Effect
	{
	    private float _delay;
	    private int _sortingOrder;
	    private Vector3 _startPos;
	    private object _origin;
	    private Blocks.Type _block;
	    private System.Action _onComplete;
		
	    public BombHorizontalDestroy()
	    {
	    }
		
	    public override void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, System.Action onComplete)
	    {
		_onComplete = onComplete;
		_delay = delay;
		_sortingOrder = (int)data["sortingOrder"];
		_startPos = (Vector3)data["position"];
		_block = (Blocks.Type)(int)data["type"];
		_origin = origin;
	    }

	    public override float Run()
	    {
		// Shows a copy of the piece at once, sorted to its board order, so the spot is not empty
		// during the delay. The first path from GetPrefabs is used, and an empty list would throw.
		GameObject baseBlock = (GameObject)UnityEngine.Object.Instantiate(Locator.GetResourceCache().GetResource<GameObject>(BlockRendererConfigurator.GetPrefabs(_block)[0]), _startPos, Quaternion.identity);
		BlockSortingList sorter = baseBlock.GetComponent<BlockSortingList>();
		if(sorter != null)
		{
		    sorter.SortOrder(_sortingOrder);
		}
		
		LeanTween.delayedCall (_delay, () => {
		    UnityEngine.Object.Destroy(baseBlock);

		    GameObject effect=(GameObject)UnityEngine.Object.Instantiate(Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Blocks/RainbowHorizontalDestroy"), _startPos, Quaternion.identity);
		    BlockSortingList sorter2 = effect.GetComponent<BlockSortingList>();
		    if(sorter2 != null)
		    {
			sorter2.SortOrder(_sortingOrder);
		    }
		    Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_PACKAGE);
		    LeanTween.delayedCall (1.6f, () => {
			UnityEngine.Object.Destroy(effect);
		    });
		    LeanTween.delayedCall(EffectFactory.BOMB_DESTROY_DELAY, () => {
			_onComplete();
		    });
		});
		// Matches the callback timer, not the 1.6 second prefab lifetime.
		return _delay+EffectFactory.BOMB_DESTROY_DELAY;
	    }
	}
    }
}
