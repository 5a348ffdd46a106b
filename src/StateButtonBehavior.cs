/*
 * Collects four named children and hands them to the StyleButton on the same object, using
 * StateButtonStyle. The children are DownImage, NormalImage, Icon and Shadow. Each one must exist,
 * because the lookup result is dereferenced at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateButtonBehavior : MonoBehaviour
{
    void Start()
    {
        Dictionary<string, GameObject> views = new Dictionary<string, GameObject>
        {
			{ "DownImage", transform.FindChild("DownImage").gameObject },
			{ "NormalImage", transform.FindChild("NormalImage").gameObject },
			{ "Icon", transform.FindChild("Icon").gameObject },
			{ "Shadow", transform.FindChild("Shadow").gameObject },
        };

        StyleButton button = GetComponent<StyleButton>();
        button.SetStyle(typeof(StateButtonStyle), views);
    }
}
