// Stand-in for the Unity engine: the few host-side members (not Unity's) through which the start
// program and the tests play the engine player's part.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }

        // Adds a scene to the build list, or replaces the one of that name.
        public static void AddScene(string name, Action build)
        {
            int index = SceneManagement.SceneManager.scenes.FindIndex(s => s.Key == name);
            KeyValuePair<string, Action> scene = new KeyValuePair<string, Action>(name, build);
            if (index < 0)
            {
                SceneManagement.SceneManager.scenes.Add(scene);
            }
            else
            {
                SceneManagement.SceneManager.scenes[index] = scene;
            }
        }

        public static void Frame()
        {
            Engine.Frame();
        }

        // A button going from up to held is "down" on the next frame.
        public static void SetButton(string name, bool held)
        {
            if (held && Input.held.Add(name))
            {
                Input.pressed.Add(name);
            }
            else if (!held)
            {
                Input.held.Remove(name);
            }
        }

        public static void SetAxis(string name, float value)
        {
            Input.axes[name] = value;
        }

        // The key is "down" on the next frame.
        public static void PressKey(KeyCode key)
        {
            Input.pressedKeys.Add(key);
        }

        // Clears the world, time, input and loaded assets; the build list stays.
        public static void Reset()
        {
            Engine.Reset();
            QuitRequested = false;
        }
    }
}
