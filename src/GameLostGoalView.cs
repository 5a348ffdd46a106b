/*
 * Builds one goal row per entry in each mode's data and marks each row done or not from the goal
 * results. The view then stays at zero scale until AnimateIn pops it back to its saved scale.
 * SetGoal must run before AnimateIn, because it fills the item list and caches the scale.
 */
using System;
using Goals;
using System.Collections.Generic;
using UnityEngine;

public class GameLostGoalView: MonoBehaviour
{

	public RectTransform GoalContainer;
	public List<GoalViewItem> items;
	private Vector3 scaleCache;

	public void SetGoal( List<Mode> modes, List<Dictionary<string, object>> goalResults )
	{
		this.items = new List<GoalViewItem>();
		foreach(Mode current in modes)
		{
			foreach(KeyValuePair<string, object> kayVal in current.data)
			{
				GameObject obj = UnityEngine.Object.Instantiate( Resources.Load( "UI/PopUp/HD/GoalViewItem" ), default( Vector3 ), Quaternion.identity ) as GameObject;
				GoalViewItem poppupItem = obj.GetComponent<GoalViewItem>();
				// Each entry's value is shown as text, and its key names the goal type used for
				// the done check.
				poppupItem.SetGoal( kayVal.Value.ToString(), kayVal.Key );
				poppupItem.SetDone( GoalViewHelper.isDone( kayVal.Key, goalResults ) );
				obj.transform.SetParent( this.GoalContainer, true );
				obj.transform.localScale = Vector3.one;
				this.items.Add( poppupItem );
			}
		}
		this.scaleCache = base.transform.localScale;
		base.transform.localScale = Vector3.zero;
	}

	public void AnimateIn()
	{
		base.transform.localScale = Vector3.zero;
		LeanTween.scale( base.gameObject, this.scaleCache, 0.38f ).setEase( LeanTweenType.easeOutBack );
		Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_BUTTON_APPEAR);

		float delay = 0.1f;
		foreach( GoalViewItem current in this.items )
		{
			current.AnimateIn( delay );
			// Rows start 0.06 s apart after an initial 0.1 s, so the third row starts at 0.22 s.
			delay += 0.06f;
		}
	}

	public void Clear()
	{
		LeanTween.cancel( base.gameObject );
		int count = this.items.Count;
		for( int i = 0; i < count; i++ )
		{
			this.items[ i ].Clear();
			this.items[ i ].transform.SetParent( null );
			UnityEngine.Object.Destroy( this.items[ i ].gameObject );
		}
	}
	
}
