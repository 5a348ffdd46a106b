/*
 * Internal block view contract: Init binds the Block, then spawn, hit, drag, sorting, lock and
 * destroy drive it.
 */
using UnityEngine;

namespace Blocks{
	internal interface Renderer {		
		
		void Init(Block block);
		
		void OnSpawn();
		
		void Hit();
		
		void SetDrag(bool isDragging);
		
		void SetSortingOrder(int basePos);
		
		void Destroy();

		void Lock();
	}
}
