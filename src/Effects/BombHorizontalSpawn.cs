/*
 * Shows a horizontal-bomb spawn animation after a delay. Init takes the position, sorting order
 * and piece type from the data dictionary, and Run must follow Init. Once the delay passes, the
 * rise prefab is shown with a spawn sound. A second later the prefab is destroyed and the
 * completion callback runs.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brataren.audio;

namespace Effects
{
    namespace Impl
    {
	class BombHorizontalSpawn : Effect
	{
	    private float _delay;
	    private int _sortingOrder;
	    private Vector3 _startPos;
	    private Blocks.Type _block;
	    private System.Action _onComplete;
		
	    public BombHorizontalSpawn()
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
		    GameObject effect=(GameObject)UnityEngine.Object.Instantiate(Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Blocks/RainbowHorizontalRise"), _startPos, Quaternion.identity);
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
		// Returns the delay plus the one second tail, e.g. 0.3 gives 1.3.
		return _delay+1f;
	    }
	}
    }
}
