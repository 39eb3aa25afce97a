/*
 * Reveals a message in a UI Text one character per short pause, with a talk sound on every other
 * character. Rich-text runs with single-letter tags are shown whole in one step. SetText clears
 * the text and restarts the coroutine, FinishMessage shows the full message at once, and the
 * optional callback runs only when typing ends on its own.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

namespace BELROREN
{
    public class TextWriter : MonoBehaviour
    {
        private string m_message;
        [SerializeField]
        private Text m_textComp;
        private bool m_sound;

        private float m_letterPause = 0.015f;

        private void Awake()
        {
            if (m_textComp == null)
                m_textComp = GetComponent<Text>();
        }

        public void FinishMessage()
        {
            // Stopping the coroutine here means a callback given to SetText is never invoked.
            StopAllCoroutines();
            m_textComp.text = m_message;
        }

        public void SetText(string text, Action callback = null)
        {
            // Stops any typing already running so two coroutines never append to the same text.
            StopAllCoroutines();
            m_textComp.text = string.Empty;
            m_message = text;
            StartCoroutine(TypeText(callback));
        }

        public void ClearMessage()
        {
            m_textComp.text = string.Empty;
        }

        IEnumerator TypeText(Action callback)
        {
            // Going through each letter in the message
            char[] chars = m_message.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                char letter = chars[i];
                m_textComp.text += letter;

                // Only single-letter tags of the form "<b>" are handled; longer tags are typed out
                // character by character.
                if (letter == '<' && m_textComp.supportRichText && i + 2 < chars.Length)
                {
                    // Now I have to figure out if this basically '<' introduces a tag pair.
                    char tagLetter = chars[i + 1];
                    if (chars[i + 2] == '>')
                    {
                        bool tagPairNotFound = true;
                        for (int l = i + 2; l < chars.Length && tagPairNotFound; l++)
                        {
                            // For "a<b>x</b>c", the '<' at index 1 finds "</b" at index 5, so
                            // indices 2 to 8 ("b>x</b>") are appended at once and i jumps to 8.
                            if (l + 3 < chars.Length && chars[l] == '<' && chars[l + 1] == '/' && chars[l + 2] == tagLetter)
                            {
                                for (int k = i + 1; k <= l + 3; k++)
                                {
                                    m_textComp.text += chars[k];
                                }

                                // Now skip processing of the contents between the start and end tags of this formatted substring.
                                i = l + 3;
                                tagPairNotFound = false;
                            }
                        }
                    }
                }

                if (m_sound)
                    SoundManager.PlayEffect(SoundList.Instance.Talk);

                // Toggling means the sound plays on every second step, counting a whole tag run as
                // one step.
                m_sound = !m_sound;

                yield return new WaitForSeconds(m_letterPause);
            }

            if (callback != null)
            {
                callback();
            }
        }
    }
}
