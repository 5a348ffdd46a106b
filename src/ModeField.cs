/*
 * One key/value row of a goal mode. On close, it flags itself as destroyed, notifies its owner,
 * and destroys its game object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ModeField : MonoBehaviour
{
    public Button closeButton;
    public bool isDestroyed;
    public InputField keyInputField;
    public Action onClosed;
    public InputField valueInputField;

    private void Start()
    {
        closeButton.onClick.AddListener(OnCloseClick);
    }

    private void OnCloseClick()
    {
        // The flag is set before onClosed runs. Destroy is deferred, so the owner's child lookup
        // still finds this row and relies on isDestroyed to skip it.
        isDestroyed = true;
        if (onClosed != null)
        {
            onClosed();
        }
        Clear();
    }

    public void Clear()
    {
        // The owner adds these edit listeners, so they are removed here as well.
        keyInputField.onEndEdit.RemoveAllListeners();
        valueInputField.onEndEdit.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        keyInputField = null;
        valueInputField = null;
        closeButton = null;
        onClosed = null;

        Destroy(gameObject);
    }
}
