/*
 * Replaces a board piece with a spreading destroy animation. Init reads the position, sorting
 * order and piece type from the data dictionary before Run uses them. Run draws a placeholder copy
 * of the piece straight away. After the delay it destroys the copy, shows the destroy prefab and
 * plays a sound. The prefab's 1.6 second removal and the BOMB_DESTROY_DELAY callback are
 * independent timers.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brataren.audio;

namespace Effects
{
    namespace Impl
    {
	class BombSpreadDestroy : Effect
	{
	    private float _delay;
	    private int _sortingOrder;
	    private Vector3 _startPos;
	    private Blocks.Type _block;
	    private System.Action _onComplete;
		
	    public BombSpreadDestroy()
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
		// Uses the first prefab path for the piece type, sorted to its board order so it draws
		// correctly until the delay ends.
		GameObject baseBlock = (GameObject)UnityEngine.Object.Instantiate(Locator.GetResourceCache().GetResource<GameObject>(BlockRendererConfigurator.GetPrefabs(_block)[0]), _startPos, Quaternion.identity);
		BlockSortingList sorter = baseBlock.GetComponent<BlockSortingList>();
		if(sorter != null)
		{
		    sorter.SortOrder(_sortingOrder);
		}
		
		LeanTween.delayedCall (_delay, () => {
		    UnityEngine.Object.Destroy(baseBlock);
		    
		    GameObject effect=(GameObject)UnityEngine.Object.Instantiate(Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Blocks/LightBoxDestroy"), _startPos, Quaternion.identity);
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
		// The returned time tracks the callback timer.
		return _delay+EffectFactory.BOMB_DESTROY_DELAY;
	    }
	}
    }
}
