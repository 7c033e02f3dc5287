/*
 * Runs a list of timed actions configured in the inspector. In Awake each entry is dispatched on
 * its action: a delayed Destroy is scheduled directly, and the other actions start a coroutine
 * that waits the entry's delay before activating, deactivating or reloading. All entries start
 * together, so each delay counts from Awake, not from the previous entry.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandardAssets.Utility
{
    public class TimedObjectActivator : MonoBehaviour
    {
        public Entries entries = new Entries();

        private void Awake()
        {
            foreach (var entry in entries.entries)
            {
                switch (entry.action)
                {
                    case Action.Activate:
                        StartCoroutine(Activate(entry));
                        break;

                    case Action.Deactivate:
                        StartCoroutine(Deactivate(entry));
                        break;

                    case Action.Destroy:
                        // The engine schedules a delayed Destroy itself, so no coroutine is needed
                        // here.
                        Destroy(entry.target, entry.delay);
                        break;

                    case Action.ReloadLevel:
                        StartCoroutine(ReloadLevel(entry));
                        break;
                }
            }
        }

        private IEnumerator ReloadLevel(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            // GetSceneAt(0) is the first currently loaded scene, so with scenes loaded additively,
            // only that scene is reloaded, in single mode.
            SceneManager.LoadScene(SceneManager.GetSceneAt(0).path);
        }

        private IEnumerator Deactivate(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            entry.target.SetActive(false);
        }

        private IEnumerator Activate(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            entry.target.SetActive(true);
        }

        public enum Action
        {
            Activate,
            Deactivate,
            Destroy,
            ReloadLevel,
            Call
        }


        [Serializable]
        public class Entry
        {
            public GameObject target;
            public Action action;
            public float delay;
        }

        [Serializable]
        public class Entries
        {
            public Entry[] entries;
        }
    }
}
