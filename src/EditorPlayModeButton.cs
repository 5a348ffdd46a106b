/*
 * On Start, hooks the attached Button so that each click loads the scene at build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;


public class EditorPlayModeButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    GetComponent<Button>().onClick.AddListener(OnClick);
	}

    private void OnClick()
    {
        Application.LoadLevel(0);
    }
}
