/*
 * On start, maps the child objects "Down" and "Normal" as skins and applies CommonButtonStyle to
 * the sibling StyleButton.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommonButtonBehavior : MonoBehaviour {
    void Start() {
        Dictionary<string, GameObject> buttonSkins = new Dictionary<string, GameObject>() 
        {
            { "Down", transform.FindChild("Down").gameObject },
            { "Normal", transform.FindChild("Normal").gameObject },                        
        };

        var comp = GetComponent<StyleButton>();
        comp.SetStyle( typeof( CommonButtonStyle ), buttonSkins );
    }
}
