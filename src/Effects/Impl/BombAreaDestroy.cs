/*
 * Shows a bomb block at its position during the delay, then swaps it for a RainbowAreaDestroy
 * explosion with the SFX_PACKAGE sound, and signals completion after
 * EffectFactory.BOMB_DESTROY_DELAY.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Effects.Impl
{
  class BombAreaDestroy : Effect
  {
    private Blocks.Type     _block;
    private float           _delay;
    private Action          _onComplete;
    private int             _sortingOrder;
    private Vector3         _startPos;

    public override void Init( EffectController controller, float delay, object origin, Dictionary<string, object> data, Action onComplete )
    {
      _onComplete   = onComplete;
      _delay        = delay;
      _sortingOrder = (int)data[ "sortingOrder" ];
      _startPos     = (Vector3)data[ "position" ];
      _block        = (Blocks.Type)(int)data[ "type" ];
    }

    public override float Run()
    { 
      // Uses the first prefab listed for the block type; sorting is applied only when the prefab
      // carries a BlockSortingList.
      GameObject baseBlock = ( GameObject )UnityEngine.Object.Instantiate( Locator.GetResourceCache().GetResource<GameObject>( BlockRendererConfigurator.GetPrefabs( _block )[0] ), _startPos, Quaternion.identity );
      BlockSortingList bsl = baseBlock.GetComponent<BlockSortingList>();
      if( bsl != null )
      {
        bsl.SortOrder( _sortingOrder );
      }

      LeanTween.delayedCall( _delay, () => {
        UnityEngine.Object.Destroy( baseBlock );
        GameObject containers   = ( GameObject )UnityEngine.Object.Instantiate( Locator.GetResourceCache().GetResource<GameObject>( "Prefabs/Blocks/RainbowAreaDestroy" ), _startPos, Quaternion.identity );
        BlockSortingList rbsl   = containers.GetComponent<BlockSortingList>();
        if( rbsl != null )
        {
          rbsl.SortOrder( _sortingOrder );
        }
        Locator.GetAudio().PlayEffect( com.brataren.audio.Effect.SFX_PACKAGE );

        // The explosion is removed after a literal 1.6 s, separate from BOMB_DESTROY_DELAY, which
        // also holds 1.6.
        LeanTween.delayedCall( 1.6f, () => {
          UnityEngine.Object.Destroy( containers );
        });

        LeanTween.delayedCall( Effects.EffectFactory.BOMB_DESTROY_DELAY, () => {
          _onComplete();
        });
      });

      // Duration returned is the delay plus BOMB_DESTROY_DELAY, so a delay of 0.3 gives 1.9 s.
      return _delay + Effects.EffectFactory.BOMB_DESTROY_DELAY;
    }
  }
}
