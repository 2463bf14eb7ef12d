// Stand-in for the Unity engine: scene loading from the host's build list. A load destroys every
// root object not kept by DontDestroyOnLoad, runs the scene's method with Awake and OnEnable held
// back until all its objects exist, then sends OnLevelWasLoaded to every active script.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static int loadedIndex;
        internal static int? pendingLoad;

        internal static void Reset()
        {
            loadedIndex = 0;
            pendingLoad = null;
        }

        internal static void LoadPending()
        {
            if (pendingLoad == null)
            {
                return;
            }
            int index = pendingLoad.Value;
            pendingLoad = null;
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.persistent)
                {
                    Engine.DestroyNow(go);
                }
            }
            Engine.objects.RemoveAll(o => o.destroyed);
            loadedIndex = index;
            Engine.holdAwake = true;
            try
            {
                scenes[index].Value();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
            Engine.ReleaseHeld();
            foreach (MonoBehaviour script in Engine.Scripts())
            {
                Engine.Send(script, "OnLevelWasLoaded", index);
            }
        }
    }
}
