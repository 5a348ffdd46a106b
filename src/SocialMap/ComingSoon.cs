/*
 * Creates the map's coming-soon segment from a prefab and fills its text with the localized
 * MAP_COMINGSOON string. The segment subscribes to language changes to refresh that text and
 * unsubscribes in OnDestroy.
 */
using System.Text;
using UnityEngine;

namespace SocialMap {
	class ComingSoon : MapComponent {
		public static ComingSoon NewComingSoon(int index, float height) {
			GameObject obj = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/Map/ComingSoon"), Vector3.zero, Quaternion.identity);
			
			// The sort order is BASE_SORT - index, not scaled by 10 as in MapPart and Gate. For
			// example, index 3 gives BASE_SORT - 3.
			obj.transform.Find("Base").GetComponent<SpriteRenderer>().renderer.sortingOrder = Map.BASE_SORT - index;
			obj.transform.Find("Text").GetComponent<TextMesh>().text = Locator.GetLocalization().GetString(Dict.MAP_COMINGSOON);
			
			ComingSoon cs = obj.AddComponent<ComingSoon>();
			cs.height = height;
			cs.index = index;
			// The listener is added only after the component exists, because the callback writes
			// to this object's Text child.
			Locator.GetSettings().AddLanguageListener(cs.onLanguageUpdated);
			return cs;
		}
		
		public void OnDestroy() {
			Locator.GetSettings().RemoveLanguageListener(onLanguageUpdated);
		}
		
		private void onLanguageUpdated(Language language) {
			gameObject.transform.Find("Text").GetComponent<TextMesh>().text = Locator.GetLocalization().GetString(Dict.MAP_COMINGSOON);
		}
		
		public override void OnMove(float amount) { }
	}
}
