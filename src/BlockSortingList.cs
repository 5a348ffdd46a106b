/*
 * Gives every renderer in blocks the same sorting layer, and gives them sorting orders that count
 * up one at a time.
 */
using UnityEngine;

public class BlockSortingList:MonoBehaviour
{
	public SpriteRenderer[] blocks;

	/// <summary>
	/// With from = 5 and three blocks, the orders become 5, 6 and 7, so later array entries draw on
	/// top of earlier ones.
	/// </summary>
	public void SortOrder(int from)
	{
		int order = from;
		for (int i = 0; i < blocks.Length; i++) {
			blocks[i].sortingOrder = order;
			order++;		
		}
	}

	public void SetLayerName(string value)
	{
		for (int i = 0; i < blocks.Length; i++) {
			blocks[i].sortingLayerName = value;
		}
	}
}
