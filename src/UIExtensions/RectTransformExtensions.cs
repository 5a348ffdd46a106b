/*
 * Extension methods on Unity's RectTransform that read its size from rect and set its size, scale
 * and local position.
 */
using UnityEngine;

namespace UIExtensions
{
    public static class RectTransformExtensions
    {
        public static float GetWidth(this RectTransform rectTransform)
        {
            // rect is in local space, so scale is not included: a width of 100 under localScale 2
            // still returns 100.
            return rectTransform.rect.width;
        }

        public static float GetHeight(this RectTransform rectTransform)
        {
            return rectTransform.rect.height;
        }

        public static void SetWidth(this RectTransform rectTransform, float width)
        {
            // Sizes along the horizontal axis relative to the current anchors, leaving the anchors
            // themselves unchanged.
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        }

        public static void SetHeight(this RectTransform rectTransform, float height)
        {
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        }

        /// <summary>
        /// Resets the scale that re-parenting under a scaled canvas leaves behind.
        /// </summary>
        public static void SetDefaultScale(this RectTransform rectTransform)
        {
            rectTransform.localScale = Vector3.one;
        }

        /// <summary>
        /// Moves the object so its pivot sits at position in its parent's space.
        /// </summary>
        public static void SetPositionOfPivot(this RectTransform rectTransform, Vector2 position)
        {
            // The current z is kept, so only x and y move.
            rectTransform.localPosition = new Vector3(position.x, position.y, rectTransform.localPosition.z);
        }

        public static void SetY(this RectTransform rectTransform, float y)
        {
            // Vector3 is a struct, so the copy must be changed and assigned back; setting
            // localPosition.y directly does not compile.
            Vector3 position = rectTransform.localPosition;
            position.y = y;
            rectTransform.localPosition = position;
        }
    }
}
