// Stand-in for the Unity engine: Time, Input (set by the host), Screen, Application, the enums
// and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// GetAxis returns the raw value, so an axis jumps straight to what the host set. Unity's
    /// GetAxis smooths keyboard axes over several frames.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime
        {
            get { return Engine.FrameSeconds * timeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return Engine.FrameSeconds; }
        }

        public static float time
        {
            get { return (float)Engine.time; }
        }
    }

    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>();
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();
        internal static HashSet<string> down = new HashSet<string>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        // What was pressed since the last frame is "down" for this frame.
        internal static void BeginFrame()
        {
            down = new HashSet<string>(pressed);
            keysDown = new HashSet<KeyCode>(pressedKeys);
            pressed.Clear();
            pressedKeys.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            pressed.Clear();
            axes.Clear();
            pressedKeys.Clear();
            down.Clear();
            keysDown.Clear();
        }

        public static bool anyKeyDown
        {
            get { return down.Count > 0 || keysDown.Count > 0; }
        }

        public static bool GetButton(string buttonName)
        {
            return held.Contains(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return down.Contains(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            return GetAxisRaw(axisName);
        }

        public static float GetAxisRaw(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        /// <summary>
        /// Always false in this stub, whereas Unity reports real mouse clicks.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }
    }

    /// <summary>
    /// Width and height are fixed at 1920 by 1080 here, whereas Unity reports the real screen or
    /// window size.
    /// </summary>
    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }

    public static class Application
    {
        static string _persistentDataPath;

        public static int loadedLevel
        {
            get { return SceneManagement.SceneManager.loadedIndex; }
        }

        // The host may point this elsewhere, as the tests do.
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    _persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity3d", "Game");
                    Directory.CreateDirectory(_persistentDataPath);
                }
                return _persistentDataPath;
            }
            // Unity's persistentDataPath is read-only; this stub adds a setter.
            set { _persistentDataPath = value; }
        }

        public static void LoadLevel(int index)
        {
            SceneManagement.SceneManager.pendingLoad = index;
        }

        public static void LoadLevel(string name)
        {
            int index = SceneManagement.SceneManager.scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                throw new ArgumentException("Scene '" + name + "' is not in the build list");
            }
            LoadLevel(index);
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// These attributes drop their arguments, whereas Unity's versions keep them, such as the
    /// header text and the range's min and max.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
