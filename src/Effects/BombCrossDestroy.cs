/*
 * Replaces a board piece with a cross-destroy animation. Init pulls the position, sorting order
 * and piece type from the data dictionary. Run, called after Init, draws a copy of the piece at
 * once so it stays visible through the delay. After the delay it swaps that copy for the effect
 * prefab and plays a sound. The prefab's removal and the completion callback run on separate
 * timers, so the returned duration follows the callback, not the prefab's 1.6 second lifetime.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brataren.audio;

namespace Effects
{
    namespace Impl
    {
	class BombCrossDestroy : Effect
	{
	    private float _delay;
	    private int _sortingOrder;
	    private Vector3 _startPos;
	    private Blocks.Type _block;
	    private System.Action _onComplete;
		
	    public BombCrossDestroy()
	    {
	    }
		
	    public override void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, System.Action onComplete)
	    {
		_onComplete = onComplete;
		_delay = delay;
		_sortingOrder = (int)data["sortingOrder"];
		_startPos = (Vector3)data["position"];
		_block = (Blocks.Type)(int)data["type"];
	    }

	    public override float Run()
	    {
		// Uses the first prefab path listed for the piece type; an empty list would throw here.
		GameObject baseBlock = (GameObject)UnityEngine.Object.Instantiate(Locator.GetResourceCache().GetResource<GameObject>(BlockRendererConfigurator.GetPrefabs(_block)[0]), _startPos, Quaternion.identity);
		BlockSortingList sorter = baseBlock.GetComponent<BlockSortingList>();
		if(sorter != null)
		{
		    sorter.SortOrder(_sortingOrder);
		}
		
		LeanTween.delayedCall (_delay, () => {
		    UnityEngine.Object.Destroy(baseBlock);
		    
		    GameObject effect=(GameObject)UnityEngine.Object.Instantiate(Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Blocks/RainbowCrossDestroy"), _startPos, Quaternion.identity);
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
		return _delay+EffectFactory.BOMB_DESTROY_DELAY;
	    }
	}
    }
}
