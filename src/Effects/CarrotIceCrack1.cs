/*
 * Plays an ice-break animation over a block that already exists. Init must run before Run: it
 * reads the position, sorting order and the block GameObject from the data dictionary. Run hides
 * the block and places the prefab with its animation paused. After the delay it plays the sound
 * and starts the animation. Half a second later it destroys the prefab, shows the block again and
 * fires the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brataren.audio;

namespace Effects
{
    namespace Impl
    {
	class CarrotIceCrack1 : Effect
	{
	    private EffectController controller;
        	    
	    private float delay;
	    private object origin;
	    private System.Collections.Generic.Dictionary<string, object> data;
	    private System.Action onComplete;

	    private readonly com.brataren.audio.Effect sfxEffect = com.brataren.audio.Effect.SFX_ICE_BREAK;

	    private Vector3 startPos;
	    private Blocks.Type block;
	    private int sortingOrder;
	    private GameObject targetBlock;
	    
	    public CarrotIceCrack1()
	    {}
	    
	    public override void Init(EffectController controller, float delay, object origin, Dictionary<string, object> data, System.Action onComplete)
	    {
		this.controller = controller;
		this.delay = delay;
		this.origin = origin;
		this.data = data;
		this.onComplete = onComplete;
		
		startPos = (Vector3) data["position"];
		block = (Blocks.Type) ((int) data["type"]);
		sortingOrder = (int) data["sortingOrder"];
		targetBlock = (GameObject)data["origin"];
	    }
	    
	    public override float Run()
	    {
		// targetBlock must be non-null here, or this line throws.
		targetBlock.SetActive(false);

		GameObject container = (GameObject) UnityEngine.Object.Instantiate (Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Blocks/BerryIce1Destroy"), startPos, Quaternion.identity);
		Animator animator = container.GetComponent<Animator>();
		// The animator is disabled so the animation holds until the delay ends. The prefab must
		// carry an Animator and a BlockSortingUtil, or these lines throw.
		animator.enabled = false;
	    
		BlockSortingUtil sort = container.GetComponent<BlockSortingUtil>();
		sort.BlockSortingLayerName = "Game_Block";
		sort.BlockSortingOrder = sortingOrder;
		
		LeanTween.delayedCall (this.delay, () => {
		    Locator.GetAudio().PlayEffect(sfxEffect);
                    
		    animator.enabled = true;

		    LeanTween.delayedCall(0.5f, () => {
			GameObject.Destroy(container);
                        
			// Unity's null check also catches a block destroyed while the effect played, so only a
			// surviving block is shown again.
			if (targetBlock != null)
			{
			    targetBlock.SetActive(true);
			}

			this.onComplete();
		    });
		});
                
		// A delay of 0.3 returns 0.8, when the callback fires.
		return this.delay + 0.5f;
	    }
	}
    }
}
