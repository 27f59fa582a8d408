// Stand-in for Unity's input, camera, time, log and application members (not Unity's code). The
// host (the Player) sets the mouse, buttons, keys and axes; a key or an axis lasts one frame, and a
// button reads down or up on the frame it changes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, Escape, R }

    public static class Input
    {
        private static readonly bool[] held = new bool[3], heldBefore = new bool[3];
        private static readonly HashSet<KeyCode> keys = new();
        private static readonly Dictionary<string, float> axes = new();

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => held[button] && !heldBefore[button];
        public static bool GetMouseButtonUp(int button) => !held[button] && heldBefore[button];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static void SetMouseButton(int button, bool isHeld) => held[button] = isHeld;
        public static void PressKey(KeyCode key) => keys.Add(key);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame()
        {
            held.CopyTo(heldBefore, 0);
            keys.Clear();
            axes.Clear();
        }

        internal static void Reset()
        {
            Array.Clear(held);
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Maps an 800 x 600 screen to the world around the camera's own position; orthographicSize is
    /// half the world height seen.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        private const float Width = 800, Height = 600;

        public static Camera main => World.components.OfType<Camera>().FirstOrDefault(c => !c.destroyed);

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        public float fieldOfView { get; set; } = 60;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x / Width * 2 - 1) * orthographicSize * Width / Height,
                eye.y + (position.y / Height * 2 - 1) * orthographicSize, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(((position.x - eye.x) / (orthographicSize * Width / Height) + 1) / 2 * Width,
                ((position.y - eye.y) / orthographicSize + 1) / 2 * Height, position.z - eye.z);
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string version { get; set; } = "";
        public static string persistentDataPath { get; set; } = "";

        /// <summary>There is no browser or mail client here: the address is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    /// <summary>Keeps its colour and whether it shows; nothing is drawn.</summary>
    public sealed class SpriteRenderer : Component
    {
        public bool enabled { get; set; } = true;
        public Color color { get; set; } = Color.white;
    }

    /// <summary>A blank placeholder: there is no art here.</summary>
    public sealed class Sprite : Object { }

    public sealed class Canvas : Behaviour { }
}
