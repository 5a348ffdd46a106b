/*
 * Spawns the background prefab for a level theme as a child of this object, falling back to the
 * Zone 1 prefab for any unlisted theme. SetTheme adds a new child on every call and removes none,
 * so backgrounds stack until Reset clears them.
 */
using UnityEngine;

public class InGameBackground : MonoBehaviour 
{
	public GameObject zone01Prefab;
	public GameObject zone02Prefab;
	public GameObject zone03Prefab;
	public GameObject zone04Prefab;
	public GameObject zone05Prefab;
	public GameObject zone06Prefab;

	GameObject go;

	public void SetTheme(LevelTheme character)
	{
		switch (character) 
		{
		case LevelTheme.Zone_1:
			go = Instantiate(zone01Prefab, Vector3.zero , Quaternion.identity) as GameObject;
			break;
		case LevelTheme.Zone_2:
			go = Instantiate(zone02Prefab, Vector3.zero , Quaternion.identity) as GameObject;
			break;
		case LevelTheme.Zone_3:
			go = Instantiate(zone03Prefab, Vector3.zero , Quaternion.identity) as GameObject;
			break;
		case LevelTheme.Zone_4:
			go = Instantiate(zone04Prefab, Vector3.zero , Quaternion.identity) as GameObject;
			break;
		case LevelTheme.Zone_5:
			go = Instantiate(zone05Prefab, Vector3.zero , Quaternion.identity) as GameObject;
			break;
		case LevelTheme.Zone_6:
			go = Instantiate(zone06Prefab, Vector3.zero , Quaternion.identity) as GameObject;
			break;
		default:
			go = Instantiate(zone01Prefab, Vector3.zero , Quaternion.identity) as GameObject;
			break;
		}
		go.transform.SetParent(this.transform, false);
	}
	
	public void Reset()
	{
		// Detaching before Destroy matters: Destroy only takes effect at the end of the frame, so
		// without SetParent(null) childCount would never drop and this loop would not end.
		while (transform.childCount > 0)
		{
			Transform child = transform.GetChild(0);
			child.SetParent(null);
			Destroy(child.gameObject);
		}
	}
}
