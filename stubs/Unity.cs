// Stand-in for the Unity engine: no renderer; GUI.DrawTexture and GUI.Label print what they draw.
using System;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// In this stub, SendMessage with a name that has no method throws a NullReferenceException,
    /// whereas Unity only logs an error.
    /// </summary>
    public class MonoBehaviour
    {
        // Unity calls Awake, Update and OnGUI by name, private ones too.
        public void SendMessage(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);
    }

    public record struct Color(float r, float g, float b, float a = 1f);

    public record struct Rect(float x, float y, float width, float height);

    public class Texture2D(int width, int height)
    {
        internal readonly Color[] pixels = new Color[width * height];

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

        /// <summary>
        /// Does nothing here; Unity's Apply uploads the set pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public enum FontStyle { Bold }

    public enum TextAnchor { MiddleCenter }

    public struct GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public GUIStyleState normal;

        public GUIStyle() { }

        public GUIStyle(GUIStyle other) => (fontSize, fontStyle, alignment, normal) = (other.fontSize, other.fontStyle, other.alignment, other.normal);
    }

    public class GUISkin
    {
        public GUIStyle label = new();
    }

    public static class GUI
    {
        public static GUISkin skin = new();

        public static void DrawTexture(Rect position, Texture2D image) =>
            Console.WriteLine($"DrawTexture {position} {image.pixels[0]}");

        public static void Label(Rect position, string text, GUIStyle style) =>
            Console.WriteLine($"Label \"{text}\" {position} {style.normal.textColor}");
    }

    public enum EventType { Layout, Repaint }

    public class Event
    {
        public static Event current = new();
        public EventType type;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 here, while Unity reports the current screen width.
        /// </summary>
        public static int width = 1920;
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }
}
