/*
 * Selectable option row: shows its code, passes it to the owner's callback when pressed, and marks
 * selection with a green background (white when deselected).
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ABTestOptionItem : MonoBehaviour
{
    [SerializeField] private Image m_background;
    [SerializeField] private Text m_text;

    private string m_code;
    private Action<string> m_selectedAction;

    public void Initialise(string code, Action<string> selectedAction)
    {
        m_code = code;
        m_selectedAction = selectedAction;

        m_text.text = m_code;
    }

    public void OnSelected()
    {
        // The callback runs first, so an owner that deselects every row still leaves this one
        // green.
        m_selectedAction(m_code);
        Select();
    }

    public void Deselect()
    {
        m_background.color = Color.white;
    }

    public void Select()
    {
        m_background.color = Color.green;
    }
}
