/*
 * Runs an ice-crack animation on top of a block that stays on the board. Init extracts the
 * position, sorting order and the block GameObject from the data dictionary for Run. Run hides the
 * block, spawns the prefab with its animator disabled and sets its sorting layer. When the delay
 * ends, the sound plays and the animation starts. After 0.5 more seconds the prefab goes, the
 * block reappears and the callback runs.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brataren.audio;

namespace Effects
{
    namespace Impl
    {
	class CarrotIceCrack3 : Effect
	{
	    private EffectController controller;
        	    
	    private float delay;
	    private object origin;
	    private System.Collections.Generic.Dictionary<string, object> data;
	    private System.Action onComplete;

	    private com.brataren.audio.Effect sfxEffect = com.brataren.audio.Effect.SFX_ICE_CRACK2;

	    private Vector3 startPos;
	    private Blocks.Type block;
	    private int sortingOrder;
	    private GameObject targetBlock;
	    
	    public CarrotIceCrack3()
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
		// Hidden for the length of the effect; a null origin entry throws here.
		targetBlock.SetActive(false);

		GameObject container = (GameObject) UnityEngine.Object.Instantiate (Locator.GetResourceCache().GetResource<GameObject>("Prefabs/Blocks/BerryIce3Destroy"), startPos, Quaternion.identity);
		Animator animator = container.GetComponent<Animator>();
		// Paused until the delay passes, so the crack starts in step with the sound; both
		// components must exist on the prefab.
		animator.enabled = false;
	    
		BlockSortingUtil sort = container.GetComponent<BlockSortingUtil>();
		sort.BlockSortingLayerName = "Game_Block";
		sort.BlockSortingOrder = sortingOrder;
		
		LeanTween.delayedCall (this.delay, () => {
		    Locator.GetAudio().PlayEffect(sfxEffect);
                    
		    animator.enabled = true;

		    LeanTween.delayedCall(0.5f, () => {
			GameObject.Destroy(container);
                        
			// Unity reports a destroyed block as null, so a block removed in the meantime is
			// skipped.
			if (targetBlock != null)
			{
			    targetBlock.SetActive(true);
			}

			this.onComplete();
		    });
		});    					
                
		// A delay of 0.4 returns 0.9.
		return this.delay + 0.5f;
	    }
	}
    }
}
