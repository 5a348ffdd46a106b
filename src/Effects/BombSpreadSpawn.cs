/*
 * Shows a spreading-bomb spawn animation after a delay. Init reads the position, sorting order and
 * piece type from the data dictionary, and Run relies on those fields. Once the delay has passed,
 * the rise prefab appears with a spawn sound. After 0.3 seconds the prefab is destroyed and the
 * callback fires.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brataren.audio;

namespace Effects
{
    namespace Impl
    {
	class BombSpreadSpawn : Effect
	{
	    private float _delay;
	    private int _sortingOrder;
	    private Vector3 _startPos;
	    private Blocks.Type _block;
	    private System.Action _onComplete;
		
	    public BombSpreadSpawn()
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
		    GameObject effect=(GameObject)UnityEngine.Object.Instantiate(Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Blocks/LightBoxRise"), _startPos, Quaternion.identity);
		    BlockSortingList sorter = effect.GetComponent<BlockSortingList>();
		    if(sorter != null)
		    {
			sorter.SortOrder(_sortingOrder);
		    }
		    Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_SPECIAL_SPAWN);
		    LeanTween.delayedCall (0.3f, () => {
			UnityEngine.Object.Destroy(effect);
			_onComplete();
		    });
		});
		// This tail is shorter than the one second used by the other spawn effects: a delay of 0.2
		// returns 0.5.
		return _delay + 0.3f;
	    }
	}
    }
}
