/*
 * Shows a delayed spawn animation for a board piece. Init reads the position, sorting order and
 * piece type from the data dictionary. Run must come after Init: it waits the delay, shows the
 * rise prefab with a spawn sound for one second, then removes the prefab and fires the completion
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brataren.audio;

namespace Effects
{
    namespace Impl
    {
	class BombAreaSpawn : Effect
	{
	    private float _delay;
	    private int _sortingOrder;
	    private Vector3 _startPos;
	    private Blocks.Type _block;
	    private System.Action _onComplete;
		
	    public BombAreaSpawn()
	    {
	    }
		
	    public override void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, System.Action onComplete)
	    {
		_onComplete = onComplete;
		_delay = delay;
		// A missing key throws KeyNotFoundException, and each value must be boxed as the type it
		// is cast to.
		_sortingOrder = (int)data["sortingOrder"];
		_startPos = (Vector3)data["position"];
		_block = (Blocks.Type)(int)data["type"];
	    }

	    public override float Run()
	    {
		LeanTween.delayedCall (_delay, () => {
		    GameObject effect=(GameObject)UnityEngine.Object.Instantiate(Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Blocks/RainbowAreaRise"), _startPos, Quaternion.identity);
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
		// This is when the callback fires: a delay of 0.4 returns 1.4 seconds.
		return _delay+1f;
	    }
	}
    }
}
