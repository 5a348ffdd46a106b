/*
 * Changes an Image's alpha by copying its Color struct, editing it and assigning it back.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIExtensions
{
    public static class UIImageExtension
    {
        public static void SetAlpha(this Image image, float alpha)
        {
            var color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }
}
