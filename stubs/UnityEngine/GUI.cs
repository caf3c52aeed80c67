// Stand-in for UnityEngine's immediate-mode GUI. Every control a frame draws is recorded in order;
// that record is the screen the host prints. The host queues a press (by a button's or toggle's
// text), typing (into the field drawn after a label) or a scrollbar value for the next frame.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class GUIControl
	{
		public string kind;
		public string text;
		public Rect rect;
		public string texture;
	}

	public static class GUI
	{
		public static Matrix4x4 matrix;
		public static GUISkin skin = new GUISkin();
		public static List<GUIControl> controls = new List<GUIControl>();
		static List<GUIControl> drawing = new List<GUIControl>();
		static string press;
		static readonly Dictionary<string, string> typing = new Dictionary<string, string>();
		static readonly Dictionary<string, float> sliding = new Dictionary<string, float>();
		static string lastLabel = string.Empty;

		// Host: the button or toggle with this text is pressed in the next frame.
		public static void Press(string text)
		{
			press = text;
		}

		// Host: the text field drawn after this label gets this text in the next frame.
		public static void Type(string label, string text)
		{
			typing[label] = text;
		}

		// Host: the scrollbar drawn after a label that starts with this one takes this value.
		public static void Slide(string label, float value)
		{
			sliding[label] = value;
		}

		// A label as a player reads it: one line, without the marks around it.
		public static string Plain(string text)
		{
			return Regex.Replace(text, "\\s+", " ").Trim().TrimStart('*').TrimEnd(':', ' ');
		}

		internal static void BeginFrame()
		{
			drawing = new List<GUIControl>();
			lastLabel = string.Empty;
		}

		internal static void EndFrame()
		{
			controls = drawing;
			press = null;
			typing.Clear();
			sliding.Clear();
		}

		static void Record(string kind, Rect rect, string text, Texture texture = null)
		{
			GUIControl control = new GUIControl();
			control.kind = kind;
			control.rect = rect;
			control.text = text;
			control.texture = texture == null ? null : texture.name;
			drawing.Add(control);
		}

		static bool Pressed(string text)
		{
			if (press == null || press != text)
				return false;
			press = null;
			return true;
		}

		static string Typed(string text)
		{
			string typed;
			if (!typing.TryGetValue(lastLabel, out typed))
				return text;
			typing.Remove(lastLabel);
			return typed;
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("Label", position, text);
			lastLabel = Plain(text);
		}

		public static bool Button(Rect position, string text)
		{
			Record("Button", position, text);
			return Pressed(text);
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			Record("Toggle", position, text);
			return Pressed(text) ? !value : value;
		}

		public static string TextField(Rect position, string text, GUIStyle style)
		{
			text = Typed(text);
			Record("TextField", position, text);
			return text;
		}

		public static string TextArea(Rect position, string text, GUIStyle style)
		{
			text = Typed(text);
			Record("TextArea", position, text);
			return text;
		}

		public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style)
		{
			password = Typed(password);
			Record("PasswordField", position, new string(maskChar, password.Length));
			return password;
		}

		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue)
		{
			string key = sliding.Keys.FirstOrDefault(k => lastLabel.StartsWith(k));
			if (key != null)
			{
				value = System.Math.Max(leftValue, System.Math.Min(rightValue - size, sliding[key]));
				sliding.Remove(key);
			}
			Record("Scrollbar", position, value.ToString("0.00"));
			return value;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("Texture", position, string.Empty, image);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			Record("Texture", position, string.Empty, image);
		}
	}

	public enum ScaleMode
	{
		ScaleToFit
	}

	public enum TextAnchor
	{
		UpperCenter,
		MiddleCenter
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState onNormal = new GUIStyleState();
		public TextAnchor alignment;
		public float fixedHeight;

		public GUIStyle(string styleName)
		{
		}

		public GUIStyle(GUIStyle other)
		{
			alignment = other.alignment;
			fixedHeight = other.fixedHeight;
		}

		public static implicit operator GUIStyle(string styleName)
		{
			return new GUIStyle(styleName);
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle("box");
		public GUIStyle textField = new GUIStyle("textfield");
		public GUIStyle horizontalScrollbarThumb = new GUIStyle("horizontalscrollbarthumb");
	}
}
