using System;
using System.Collections;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Plays the named clips of this object's Animation and calls back when a clip has run its
    /// length. A new clip replaces the one playing, and its callback is dropped.
    /// </summary>
    [RequireComponent(typeof(Animation))]
    public class UIAnimator : MonoBehaviour
    {
        /// <summary>
        /// A looping clip never ends, so its callback is never called.
        /// </summary>
        public void PlayAnimation(string name, Action callback = null, float startTime = 0, bool loop = false)
        {
            Animation anim = GetComponent<Animation>();
            StopAllCoroutines();
            if (!anim.Play(name))
            {
                Debug.LogError(gameObject.name + " has no animation " + name);
                return;
            }
            if (!loop)
            {
                StartCoroutine(WaitForEnd(anim.GetClip(name).length - startTime, callback));
            }
        }

        private IEnumerator WaitForEnd(float time, Action callback)
        {
            yield return new WaitForSeconds(time);
            if (callback != null)
            {
                callback();
            }
        }
    }
}
