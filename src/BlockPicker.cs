/*
 * Builds one picker button for each non-empty block type in the block dictionary, tints it with
 * the type's base color and labels it with the type name. Artwork comes from the type's base
 * sprite or, failing that, from sprites sampled out of its first configured prefab. Every button's
 * click goes to OnBlockClick, which highlights the button with the matching block id, shows the
 * lowercase type name and stores the selection in the shared EditorData. Init must run before any
 * click, since it sets editorData and fills blockButtons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Blocks;
using Blocks.Util;

public class BlockPicker: MonoBehaviour {

	public List<BlockPickButton> blockButtons;

	private EditorData editorData;

	public RectTransform panelTransform;
	public Text infoText;

	public void Init (EditorData editorData) {
		this.editorData = editorData;

		blockButtons = new List<BlockPickButton> ();

		foreach (Blocks.Data blockData in Blocks.Blocks.blockDict.Values) {

			// The empty block has no renderer config and is never offered in the picker.
			if (blockData.type == Blocks.Type.EMPTY){
				continue;
			}

			GameObject blockPickButtonGo =  GameObject.Instantiate(Resources.Load("LevelEditor/BlockPickButton"), Vector3.zero, Quaternion.identity) as GameObject;
			// Parented with worldPositionStays false, so the prefab's local layout is kept rather
			// than the world position.
			blockPickButtonGo.GetComponent<RectTransform>().SetParent(panelTransform, false);

			Image image = blockPickButtonGo.GetComponent<Image>();
			image.color = ColorUtil.GetBaseColor(blockData.type);

			BlockPickButton blockPickButton = blockPickButtonGo.GetComponent<BlockPickButton>();

			RectTransform rect = blockPickButton.GetComponent<RectTransform>();

			blockPickButton.blockInfo = blockData;

			blockPickButton.textField.text = blockData.type.ToString();
			blockPickButton.textField.color = Color.black;

			blockPickButton.selectedImage.enabled = false;
			blockPickButton.onBlockClick += OnBlockClick;

			blockButtons.Add (blockPickButton);

			// RANDOM_COLOR buttons keep only their tint and label and get no sprite.
			if (blockData.type != Type.RANDOM_COLOR) {
				
				Sprite sprite = BlockRendererConfigurator.GetBaseSprite(blockData.type);
				if(sprite == null) {
					
					string[] blockPrefabs = BlockRendererConfigurator.GetPrefabs(blockData.type);
					
					// With no prefab to sample, the button stays without artwork but is still
					// listed and clickable, since it was already added above.
					if(blockPrefabs == null || blockPrefabs.Length <= 0) {
						continue;
					}
					
					// The prefab is instantiated only to read its sprites and is destroyed once
					// they have been copied.
					GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(blockPrefabs[0]), Vector3.zero, Quaternion.identity);
					
					Transform t = go.GetComponent<Transform>().Find("block");
					
					// Sprites are looked up under a child named "block"; if there is none, the
					// button gets no artwork.
					if(t != null) {
						
						if(t.GetComponent<SpriteRenderer>() != null) {
							blockPickButton.GetComponent<Image>().sprite = t.GetComponent<SpriteRenderer>().sprite;
						}
						else {

							// When "block" has no SpriteRenderer of its own, each child's sprite
							// becomes a separate Image stretched over the whole button by the 0 to
							// 1 anchors and zero offsets.
							for(int i = 0; i < t.childCount; i++) {
								
								SpriteRenderer spriteRenderer = t.GetChild(i).GetComponent<SpriteRenderer>();
								if(spriteRenderer == null) {
									continue;
								}
								
								GameObject imageGo = new GameObject(blockData.type + "_sample_image_" + i);
								RectTransform imageTransform = imageGo.AddComponent<RectTransform>();
								imageTransform.SetParent(rect);
								imageTransform.anchorMax = Vector2.one;
								imageTransform.anchorMin = Vector2.zero;
								imageTransform.offsetMax = Vector2.zero;
								imageTransform.offsetMin = Vector2.zero;
								
								Image image1 = imageGo.AddComponent<Image>();
								image1.sprite = spriteRenderer.sprite;
								
								// Sibling index 0 draws the sampled image behind the button's
								// other children.
								imageTransform.SetSiblingIndex(0);
							}
						}
					}
					
					Object.Destroy(go);
				}
				else {
					blockPickButton.GetComponent<Image>().sprite = BlockRendererConfigurator.GetBaseSprite(blockData.type);
				}
			}


		}

	}


	private void OnBlockClick (Blocks.Data info) {

		foreach (BlockPickButton blockPickButton in blockButtons) {
			// Every button is set, so selecting one clears the highlight on all the others;
			// matching is by blockId rather than by reference.
			blockPickButton.selectedImage.enabled = blockPickButton.blockInfo.blockId == info.blockId;

			if(blockPickButton.selectedImage.enabled) {

				string blockTypeName = info.type.ToString();
				infoText.text =  blockTypeName.ToLower();
			}
		}

		// The selection is passed to EditorData after the highlight loop, even if no button
		// matched the id.
		editorData.SetSelectedBlock (info);

	}
}
