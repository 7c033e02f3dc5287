/*
 * Destroys its own GameObject m_TimeOut seconds after Awake, optionally detaching its children
 * first so they survive.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class TimedObjectDestructor : MonoBehaviour
    {
        [SerializeField] private float m_TimeOut = 1.0f;
        [SerializeField] private bool m_DetachChildren;

        private void Awake()
        {
            // Invoke looks the method up by name, so renaming DestroyNow silently stops the
            // destruction.
            Invoke("DestroyNow", m_TimeOut);
        }

        private void DestroyNow()
        {
            if (m_DetachChildren)
            {
                transform.DetachChildren();
            }
            DestroyObject(gameObject);
        }
    }
}
