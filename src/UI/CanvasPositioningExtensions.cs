using UnityEngine;

namespace UI
{
    public static class CanvasPositioningExtensions
    {
        /// <summary>
        /// Where a world point falls on the canvas, through Camera.main's viewport, measured from
        /// the canvas centre.
        /// </summary>
        public static Vector2 WorldToCanvasPosition(this Canvas canvas, Vector3 worldPosition)
        {
            Vector3 viewport = Camera.main.WorldToViewportPoint(worldPosition);
            Vector2 size = canvas.GetComponent<RectTransform>().sizeDelta;
            return new Vector2((viewport.x - 0.5f) * size.x, (viewport.y - 0.5f) * size.y);
        }
    }
}
