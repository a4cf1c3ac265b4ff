/*
 * Stands in for the game engine's UnityEngine types that the mod calls. GUI draws no window: its
 * controls show their text on standard output, the stand-in's screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3})", x, y, z);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class GUI
    {
        private static string nextControlName;
        private static string focusedControl = "";
        private static readonly Dictionary<string, string> typed = new Dictionary<string, string>();

        public static void SetNextControlName(string name) => nextControlName = name;

        public static string GetNameOfFocusedControl() => focusedControl;

        public static void FocusControl(string name) => focusedControl = name ?? "";

        // The stand-in's keyboard: focuses the control and replaces its text at its next draw.
        public static void Type(string name, string text)
        {
            FocusControl(name);
            typed[name] = text;
        }

        public static string TextField(Rect position, string text)
        {
            string name = nextControlName ?? "";
            nextControlName = null;
            if (typed.TryGetValue(name, out string input))
            {
                typed.Remove(name);
                text = input;
            }

            Console.WriteLine("[" + text + "]");
            return text;
        }
    }
}
