/*
 * Turns pointer down and up on this UI object into a static press event that any code can listen
 * to without a reference to the object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public enum PressType { DOWN, UP }

    public delegate void InputEvent(PressType press);
    public static event InputEvent Input;

    public static void SendInputEvent(PressType press)
    {
        // With no subscribers the press is simply dropped.
        if (Input != null)
        {
            Input(press);
        }
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        TouchArea.SendInputEvent(PressType.DOWN);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        TouchArea.SendInputEvent(PressType.UP);
    }
}
