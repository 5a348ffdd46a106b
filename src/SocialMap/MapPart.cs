/*
 * Builds a map segment from the prefab Map_<mapPartId> and sorts its base at (BASE_SORT - index) *
 * 10. It draws a Knob for each child of its Knobs container that carries a KnobPlaceholder.
 * UpdateMaps refreshes the knobs through Knob.UpdateKnobs.
 */
using UnityEngine;

namespace SocialMap {
	class MapPart : MapComponent {
		public static MapPart NewMapPart(int index, float height, int mapPartId) {
			// For example, mapPartId 3 loads Prefabs/Map/Map_3.
			GameObject obj = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/Map/Map_" + mapPartId), Vector3.zero, Quaternion.identity);
			
			obj.transform.Find("Base").GetComponent<SpriteRenderer>().renderer.sortingOrder = (Map.BASE_SORT - index) * 10;
			MapPart mp = obj.AddComponent<MapPart>();
			mp.height = height;
			mp.index = index;
			mp.drawKnobs();
			return mp;
		}
		
		public static void UpdateMaps() {
			Knob.UpdateKnobs();
		}
		
		private void drawKnobs() {
			Transform container = gameObject.transform.Find("Knobs");
			// A prefab without a Knobs child gets no knobs, and children without a placeholder are
			// skipped.
			if(container != null) {
				for(int i = 0; i < container.GetChildCount(); i++) {
					GameObject knob = container.GetChild(i).gameObject;
					var knobPlaceholder = knob.GetComponent<KnobPlaceholder>();
					if(knobPlaceholder != null) {
						Knob.DrawKnob(knobPlaceholder);
					}
				}
			}
		}
		
		
		
		private void animateObjects() {
			Transform container = gameObject.transform.Find("Objects");
			if(container != null) {
				for(int i = 0; i < container.GetChildCount(); i++) {
					GameObject obj = container.GetChild(i).gameObject;
					obj.AddComponent<WobbleAnimation>();
				}
			}
		}
		
		public override void OnMove(float amount) { }
	}
}
