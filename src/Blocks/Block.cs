/*
 * Represents one block as a Unity component on its own wrapper GameObject. Its behaviour comes
 * from a Functionality object and its look from a renderer, and both are rebuilt whenever the type
 * changes. It is placed in two steps: SetParentCandidate records the target cell, then
 * LockPieceOnCandidate reparents the block onto it and notifies both parts. Kill and Destroy
 * detach the block from its grid cell before removing the GameObject.
 */
using UnityEngine;
using Blocks.Util;
using Effects;

namespace Blocks
{


    public class Block : MonoBehaviour
    {
        private int parentX;
        private int parentY;

        private GridBlock parent;
        private GridBlock parentCandidate;

        private Type type;
        private Functionality functionality;

        private Color color;
		private Renderer blockRenderer;

        /// <summary>
        /// Position is set before the type because setComponents uses the grid coordinates to
        /// compute the renderer's sorting order.
        /// </summary>
        public static Block NewBlock(Data blockInfo, Transform parent, Vector3 pos, int x, int y)
        {
            var wrapper = new GameObject("BlockWrapper");
            var block = wrapper.AddComponent<Block>();

            wrapper.transform.position = pos;
            block.SetPositionInParent(x, y);

            block.SetType(blockInfo.type);
            if (parent != null)
            {
                wrapper.transform.parent = parent.transform;
            }

            return block;
        }

        public void SetType(Type type)
        {
            this.type = type;
            setComponents();
        }

        public void SetPositionInParent(int x, int y)
        {
            parentX = x;
            parentY = y;
        }

        public Type GetFuncType()
        {
            return type;
        }

        public int GetSortingIndex()
        {
            // The order grows along the diagonal, so (2, 3) gives 50 and draws above (1, 1) at 20.
            return (parentX + parentY) * 10;
        }

        public void SetDrag(bool isDragging)
        {
			blockRenderer.SetDrag(isDragging);
        }

        public Vector3 GetPosition()
        {
            return gameObject.transform.position;
        }

        public int GetX()
        {
            return parentX;
        }

        public int GetY()
        {
            return parentY;
        }

        public Functionality GetFunctionality()
        {
            return functionality;
        }

        /// <summary>
        /// parent is assigned only in LockPieceOnCandidate, so before a block is locked this chain
        /// and GetMessageBus have no grid block to start from.
        /// </summary>
        public Board GetBoard()
        {
            return GetGridBlock().GetGrid().GetBoard();
        }

        public MessageBus GetMessageBus()
        {
            return GetBoard().GetMessageBus();
        }

        public GridBlock GetGridBlock()
        {
            return parent;
        }


        /// <summary>
        /// The old renderer is destroyed before a new one is made, so changing the type does not
        /// leave the previous visual behind.
        /// </summary>
        private void setComponents()
        {
            if (functionality != null)
            {
                functionality = null;
            }

            functionality = FunctionalityFactory.GetBlockFunctionality(type);
            functionality.Init(this);

			if (blockRenderer != null)
			{
				blockRenderer.Destroy();
				blockRenderer = null;
			}

			blockRenderer = RendererFactory.GetRenderer(type);
			blockRenderer.Init(this);
			blockRenderer.SetSortingOrder(GetSortingIndex());
		}

		public void Hit()
		{
            functionality.Hit();
			blockRenderer.Hit();
        }

        /// <summary>
        /// Functionality and renderer are told first, then Destroy removes the block from its cell
        /// and deletes the wrapper.
        /// </summary>
        public void Kill()
        {
            functionality.Kill();
			blockRenderer.Destroy();

			Destroy();
        }

		public void Destroy()
		{
			// A block that was never locked onto a cell has no parent, and only its GameObject is
			// removed.
			if (parent != null)
			{
				parent.RemoveBlock(this);
			}
			
			Destroy(this.gameObject);
		}

        public float GetDelay()
        {
            // A distance of 30 cells gives a delay of 2.
            return GetGridBlock().GetDistanceToEvent() / 15; // 15 block per second
        }

        public void SetParentCandidate(GridBlock candidate)
        {
            parentCandidate = candidate;
        }

        /// <summary>
        /// SetParentCandidate must be called first, because the candidate becomes the parent and is
        /// used straight away.
        /// </summary>
        public void LockPieceOnCandidate(bool userPlaced = true)
        {
            parent = parentCandidate;

            gameObject.transform.parent = parent.gameObject.transform;
            parent.AddBlock(this);

			blockRenderer.SetDrag( false);

            // Resetting the local position snaps the block to the centre of its new cell.
            gameObject.transform.localPosition = Vector3.zero;
			// The spawn animation is played only for blocks placed by the game, not for blocks
			// dropped by the player.
			if (!userPlaced)
			{
				blockRenderer.OnSpawn();
			}

            functionality.Placed(userPlaced);

			blockRenderer.Lock();
        }
    }
}
