/*
 * Plays a cross-bomb spawn animation once a delay has passed. Init reads the position, sorting
 * order and piece type from the data dictionary, and Run depends on those fields. After the delay
 * the rise prefab appears with a spawn sound. One second later the prefab is destroyed and the
 * completion callback fires.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brataren.audio;

namespace Effects
{
    namespace Impl
    {
	class BombCrossSpawn : Effect
	{
	    private float _delay;
	    private int _sortingOrder;
	    private Vector3 _startPos;
	    private Blocks.Type _block;
	    private System.Action _onComplete;
		
	    public BombCrossSpawn()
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
		LeanTween.delayedCall (_delay, () => {
		    GameObject effect=(GameObject)UnityEngine.Object.Instantiate(Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Blocks/RainbowCrossRise"), _startPos, Quaternion.identity);
		    BlockSortingList sorter = effect.GetComponent<BlockSortingList>();
		    if(sorter != null)
		    {
			sorter.SortOrder(_sortingOrder);
		    }
		    Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_SPECIAL_SPAWN);
		    LeanTween.delayedCall (1f, () => {
			UnityEngine.Object.Destroy(effect);
			_onComplete();
		    });
		});
		// A delay of 0.5 returns 1.5, the moment the callback runs.
		return _delay+1f;
	    }
	}
    }
}
