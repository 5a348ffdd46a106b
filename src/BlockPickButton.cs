/*
 * A UI button that, on click, hands its assigned block data to the subscribed onBlockClick
 * handler, if one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockPickButton : MonoBehaviour {

	public Blocks.Data blockInfo;
	public OnBlockClick onBlockClick;
	public Image selectedImage;

	public Text textField;

	void Start () {
		GetComponent<Button>().onClick.AddListener(OnButtonClick);
	}

	public void OnButtonClick () {
		if (onBlockClick != null) {
			onBlockClick (blockInfo);
		}
	}

	public delegate void OnBlockClick (Blocks.Data info);
}
