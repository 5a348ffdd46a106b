/*
 * Scrolls a vertical map built from stacked sections that are described by MapConfig.MapData and
 * kept in children, keyed by index. OnMove shifts every loaded section by the same amount, clamped
 * at the ends of the map. It then unloads sections that are not visible and loads any that are
 * needed. FocusLevel either jumps straight to a level's knob or sets a target that Update eases
 * toward each frame. While an animated focus runs, the drag Controller is removed, and
 * EnableControls adds it back one frame end later. Progress moves the avatar between knobs and,
 * after one second, tells the UI which level or gate was reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SocialMap {

    class Map: MonoBehaviour {
        public const int BASE_SORT = 1000;
        const float WIDTH = 10.0f;

        /// <summary>
        /// Static, so it outlives any one map; -1 means it has not yet been read from level
        /// progress.
        /// </summary>
        public static int lastProgressLevel = -1;

        GameObject mapContainer;

        Controller mapController = null;

        bool hasFocus = false;
        bool focusTween = false;
        Transform targetTransform;

        /// <summary>
        /// Set to the extremes so the first loaded index sets both. They only widen;
        /// RemoveComponent leaves them as they are.
        /// </summary>
        int maxIndex = int.MinValue;
        int minIndex = int.MaxValue;
        Dictionary<int, MapComponent> children = new Dictionary<int, MapComponent>();

        Coroutine _enableCoroutine = null;

        public static Map DrawMap() {
            GameObject container = new GameObject ("Map");
            return container.AddComponent<Map>();
        }
        /// <summary>
        /// OnMove(0) shifts nothing, but it runs the load check before FocusLevel looks up knobs.
        /// </summary>
        public void Start() {
            mapContainer = this.gameObject;
            Locator.GetGating ().AddGateOpenListener (onGateOpen);
            this.OnMove (0);

            if (lastProgressLevel == -1) {
                lastProgressLevel = Locator.GetLevelProgress ().GetCurrentLevel ();
            }

            FocusLevel (lastProgressLevel, false);

            this.EnableControls ();
        }

        public void Progress(int targetLevel, bool isGate, System.Action onProgressComplete) {
            if (targetLevel != lastProgressLevel) {
                // Jumps without animation to the previous level so the move starts from there.
                // FindKnob then loads sections if a knob is not yet present.
                this.FocusLevel (targetLevel - 1, false);

                Knob oldFocus = this.FindKnob (targetLevel - 1);
                Knob newFocus = this.FindKnob (targetLevel);
                // The avatars are first swapped back without animation, so the old knob shows it.
                // The animated swap that follows runs as the focus tween starts.
                newFocus.HideAvatar (false);

                oldFocus.ShowAvatar (false);

                this.FocusLevel (targetLevel);

                oldFocus.HideAvatar (true);
                newFocus.ShowAvatar (true);

                // UI stays disabled for one second. The delayed call sends GATECLICK with gateId
                // or MAPCLICK with level, then re-enables the UI.
                UICom.NotifyUI (GameEvent.DISABLE_UI, null);
                LeanTween.delayedCall (1.0f, delegate() {
                    if (isGate) {
                        UICom.NotifyUI(GameEvent.GATECLICK, new Dictionary<string, object> { {"gateId", targetLevel}});
                    } else {
                        UICom.NotifyUI(GameEvent.MAPCLICK, new Dictionary<string, object> { {"level", targetLevel}});
                    }
                    UICom.NotifyUI (GameEvent.ENABLE_UI, null);
                    if (onProgressComplete != null) {
                        onProgressComplete();
                    }
                });

                // Stored at once, not in the delayed call, so a second call for the same level
                // during the delay only runs its callback.
                lastProgressLevel = targetLevel;
            } else {
                if (onProgressComplete != null) {
                    onProgressComplete();
                }
            }
        }

        /// <summary>
        /// A gate whose knob is not on screen is ignored. Otherwise its knob is redrawn and the map
        /// animates to it.
        /// </summary>
        void onGateOpen(int gateId) {
            if (Knob.IsOnScreen (gateId)) {
                Knob.Redraw (new int[] {
                    gateId
                });
                this.FocusLevel (gateId, true);
            }
        }

        /// <summary>
        /// The progress callback is empty. When the current level equals lastProgressLevel, nothing
        /// moves.
        /// </summary>
        public void OnFacebookUpdate() {
            MapPart.UpdateMaps ();
            Gate.UpdateGates ();
            
            this.Progress (Locator.GetLevelProgress ().GetCurrentLevel (), false, delegate() {

            });
        }

        /// <summary>
        /// Any level below 3 is raised to 3, so FocusLevel(1) focuses on knob 3. Without animation,
        /// every section shifts by minus the knob's world y, subject to OnMove's end clamp.
        /// </summary>
        public void FocusLevel(int levelId, bool animate = true) {
            //To maintain minimum height
            levelId = Mathf.Max(levelId, 3);

            if (animate) {
                this.DisableControls();
                targetTransform = FindKnob (levelId).gameObject.transform;
                hasFocus = true;
                focusTween = false;
            } else {
                OnMove(- FindKnob(levelId).gameObject.transform.position.y);
            }
        }

        /// <summary>
        /// Loads sections above the top, or below the bottom, until the level falls within the knob
        /// range. Each failed load steps the level one back toward the range, so a level beyond the
        /// last section ends at the highest (or lowest) knob. At least one section must be loaded,
        /// because children[up] and children[down] are read directly.
        /// </summary>
        public Knob FindKnob(int levelId) {
            if(Knob.IsOnScreen(levelId)) {
                return Knob.GetKnob (levelId);
            }

            //Create gaps
            while (levelId > Knob.GetMax ()) {
                int up = getUp ();
                if (!loadComponent (new MapComponent.MapRequired (up + 1, this.children [up].gameObject.transform.position.y, false))) {
                    levelId --;
                }
            }

            while (levelId < Knob.GetMin ()) {
                int down = getDown ();
                // Loads the next section below the bottom one; when none can be loaded the target
                // is stepped back up.
                if (!loadComponent (new MapComponent.MapRequired (down - 1, this.children [down].gameObject.transform.position.y, true))) {
                    levelId ++;
                }
            }

            return Knob.GetKnob (levelId);
        }

        /// <summary>
        /// Highest loaded key, or int.MinValue when none is loaded. Unlike maxIndex, it drops when
        /// sections are removed.
        /// </summary>
        int getUp() {
            int up = int.MinValue;
            foreach (KeyValuePair<int, MapComponent> kvp in this.children) {
                if(kvp.Key > up) {
                    up = kvp.Key;
                }
            }

            return up;
        }

        /// <summary>
        /// Lowest loaded key, or int.MaxValue when none is loaded.
        /// </summary>
        int getDown() {

            int down =  int.MaxValue;
            foreach (KeyValuePair<int, MapComponent> kvp in this.children) {
                if(kvp.Key < down) {
                    down = kvp.Key;
                }
            }

            return down;
        }

        /// <summary>
        /// Each frame moves a tenth of the knob's distance from y 0: a target at y 5 gives -0.5,
        /// then -0.45, and so on. Steps are at least 0.001 in size. Below 0.25, the bounce runs
        /// once; below 0.01, that is within 0.1 of the target, controls return and focusing ends.
        /// </summary>
        void Update() {
            if (hasFocus) {
                float moveAmt = Mathf.Lerp(0.0f, - targetTransform.position.y, 0.1f);

                if(Mathf.Abs(moveAmt) < 0.001f) {
                    if(moveAmt < 0) {
                        moveAmt = -0.001f;
                    } else {
                        moveAmt = 0.001f;
                    }
                }

                this.OnMove(moveAmt);

                if(Mathf.Abs(moveAmt) < 0.25f && focusTween == false) {
                    focusTween = true;
                    // Scales the knob to 1.2 with a bounce over 0.25 s, then back to 1 over
                    // another 0.25 s.
                    LeanTween.scale(targetTransform.gameObject, Vector3.one * 1.2f, 0.25f).setEase(LeanTweenType.easeOutBounce).setOnComplete(delegate() {
                        LeanTween.scale(targetTransform.gameObject, Vector3.one, 0.25f).setEase(LeanTweenType.easeInBounce);
                    });
                }

                if(Mathf.Abs(moveAmt) < 0.01f) {
                    this.EnableControls();
                    hasFocus = false;
                }
            }
        }

        /// <summary>
        /// Returns false when MapData has no entry for the index and throws for an unknown
        /// component type. A bottom section is centred half its height below the bottom of the
        /// section above it. For example, a neighbour bottom of -10 and a height of 5.38 place it
        /// at -12.69; a top section goes above its neighbour the same way. With no neighbour
        /// loaded, the offset stays 0. Dictionary.Add throws if the index is already loaded.
        /// </summary>
        bool loadComponent(MapComponent.MapRequired required) {
            if(!MapConfig.MapData.ContainsKey(required.Index)) {
                return false;
            }

            MapConfig.MapEntry data = MapConfig.MapData[required.Index];

            MapComponent newComponent;
            if (data.CType == ComponentType.MAP_PART) {
                newComponent = MapPart.NewMapPart (data.Index, data.Height, data.MapPartId);
            } else if (data.CType == ComponentType.GATE) {
                newComponent = Gate.NewGate (data.Index, data.Height, data.GateId);
            } else if (data.CType == ComponentType.COMING_SOON) {
                newComponent = ComingSoon.NewComingSoon (data.Index, data.Height);
            } else {
                throw new System.Exception ("MapComponent type not configured.");
            }

            float dist = 0;

            if(required.IsBottom) {
                if(children.ContainsKey(required.Index + 1)) {

                    //How far is it from the bottom
                    dist = children[required.Index + 1].GetBottom() - newComponent.GetHeight()/2;
                }

            } else {
                if(children.ContainsKey(required.Index - 1)) {

                    //How far is it from the top
                    dist = children[required.Index - 1].GetTop() + newComponent.GetHeight()/2;
                }
            }


            newComponent.Init (this, dist);
            children.Add (required.Index, newComponent);

            if(required.Index < minIndex) {
                minIndex = required.Index;
            }

            if(required.Index > maxIndex) {
                maxIndex = required.Index;
            }

            return true;
        }

        /// <summary>
        /// At most one wait is pending at a time.
        /// </summary>
        public void EnableControls () {

            if (_enableCoroutine == null) {
                _enableCoroutine = StartCoroutine (EnableControlsCoroutine ());
            }
        }

        public IEnumerator EnableControlsCoroutine () {

            // By the end of the frame, a Controller destroyed earlier in the frame by
            // DisableControls is gone, so the check below can add a fresh one.
            yield return new WaitForEndOfFrame ();
            // Cleared before the check so a later EnableControls can start a new wait.
            _enableCoroutine = null;
            
            if (mapContainer.GetComponent<Controller> () == null) {
                mapController = mapContainer.AddComponent<Controller> ();
                mapController.AddOnMovement (this.OnMove);
            }
        }

        public GameObject GetContainer() {
            return mapContainer;
        }

        public void DisableControls() {
            GameObject.Destroy (this.mapController);
        }

        /// <summary>
        /// Every index must be loaded, since children[index] is read without a check.
        /// </summary>
        public void RemoveComponent(List<int> indexes) {
            foreach (int index in indexes) {
                children [index].Destroy ();
                children.Remove (index);
            }
        }

        /// <summary>
        /// When an end section is loaded and has no further entry in MapData, movement is held
        /// between minus its top margin and minus its bottom margin. With a bottom margin of 2, a
        /// movement of -1 becomes -2, while -3 passes unchanged.
        /// </summary>
        public void OnMove(float movement) {
            if (children.ContainsKey (minIndex) && MapConfig.MapData.ContainsKey (minIndex - 1) == false && children [minIndex].GetBotMargin () > -movement) {
                movement = -children [minIndex].GetBotMargin ();
            }

            if (children.ContainsKey (maxIndex) && MapConfig.MapData.ContainsKey (maxIndex + 1) == false && children [maxIndex].GetTopMargin () < -movement) {
                movement = -children [maxIndex].GetTopMargin ();
            }

            foreach (KeyValuePair<int, MapComponent> kvp in this.children) {
                kvp.Value.Move (movement);
            }

            // Unloading waits while focusing, so the target knob's section is not destroyed before
            // the ease reaches it.
            if (!hasFocus) {
                this.checkRemove ();
            }

            this.checkAdd ();
        }

        void checkRemove() {
            List<int> removeIndex = new List<int> ();

            foreach (KeyValuePair<int, MapComponent> kvp in this.children) {
                if(kvp.Value.IsVisible() == false) {
                    removeIndex.Add(kvp.Key);
                }
            }

            this.RemoveComponent (removeIndex);
        }

        /// <summary>
        /// Keeps loading while a top section is required and configured, then does the same for the
        /// bottom. Each load refreshes the requirement.
        /// </summary>
        void checkAdd() {
            MapComponent.MapRequired topRequirement = MapComponent.IsTopRequired (children);
            while ((topRequirement != null) && MapConfig.MapData.ContainsKey (topRequirement.Index)) {
                loadComponent (topRequirement);
                topRequirement = MapComponent.IsTopRequired (children);
            }

            MapComponent.MapRequired botRequirement = MapComponent.IsBottomRequired (children);
            while ((botRequirement != null) && MapConfig.MapData.ContainsKey (botRequirement.Index)) {
                loadComponent (botRequirement);
                botRequirement = MapComponent.IsBottomRequired (children);
            }
        }

        public float GetCameraSize() {
            // Half the world height that shows WIDTH units across the screen. A 1080 x 1920 screen
            // gives 10 * 1920 / 1080 * 0.5 ≈ 8.89.
            return (Map.WIDTH * Screen.height / Screen.width) * 0.5f;
        }

        public void Destroy () {
            Locator.GetGating ().RemoveGateOpenListener (onGateOpen);
            GameObject.Destroy(mapContainer);
        }
    }
}
