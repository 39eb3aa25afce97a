/*
 * Scales the mouse position by screen width on both axes. For example, x 960 on a 1920-wide screen
 * gives 0.5.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public static class InputExtension
{
    public static Vector2 unescaledMousePosition {
        get {
            Vector3 screenPos = Input.mousePosition;
            return new Vector2(screenPos.x / Screen.width, screenPos.y / Screen.width);
        }
    }
}
