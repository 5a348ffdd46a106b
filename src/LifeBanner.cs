/*
 * Adds one heart per maximum life under this object and shows the Full child only on the first
 * current-lives hearts; with 3 of 5 lives, hearts 0 to 2 are full.
 */
using System;
using UnityEngine;

public class LifeBanner: MonoBehaviour
{

	public void SetView()
	{
		int currentLives = Locator.GetLife().GetCurrentLives();
		int maxLives = Locator.GetLife().GetMaxLives();
		for( int i = 0; i < maxLives; i++ )
		{
			GameObject heart = UnityEngine.Object.Instantiate( Resources.Load( "UI/PopUp/HD/Heart" ), default( Vector3 ), Quaternion.identity ) as GameObject;
			Transform full = heart.transform.Find("Full");
			if(full != null)
			{
				full.gameObject.SetActive(i < currentLives);
			}
			heart.transform.SetParent( base.transform );
		}
	}
}
