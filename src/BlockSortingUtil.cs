/*
 * Write-only properties that put one sorting order or one sorting layer name on every renderer in
 * blocks; neither value can be read back.
 */
using UnityEngine;

public class BlockSortingUtil : MonoBehaviour
{
	public int BlockSortingOrder {
		set {
			for (int i = 0; i < blocks.Length; i++) {
				blocks[i].sortingOrder = value;
				
			}
		}
	}
	
	public string BlockSortingLayerName {
		set {
			for (int i = 0; i < blocks.Length; i++) {
				blocks[i].sortingLayerName = value;
			}
		}
	}

	public SpriteRenderer[] blocks;
}
