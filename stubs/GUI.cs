//Stand-in for Unity's immediate-mode GUI: nothing is rendered; each call adds a line to what the last pass drew
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUI {
		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();
		public static List<string> drawn = new List<string>();
		//The pending click in GUI coordinates (from the top left), set by the host for the next frame
		public static Vector2? click;

		public static void DrawTexture(Rect position, Texture image) { Draw("Texture", position, image == null ? "none" : image.name); }
		public static void Label(Rect position, string text, GUIStyle style = null) { Draw("Label", position, text); }

		//True when the pending click falls in its rect; the click is used up
		public static bool Button(Rect position, string text, GUIStyle style = null) {
			Texture2D background = style == null ? null : style.normal.background;
			Draw("Button", position, background == null ? text : text + "[" + background.name + "]");
			if (click.HasValue && position.Contains(click.Value)) {
				click = null;
				return true;
			}
			return false;
		}

		static void Draw(string kind, Rect position, string what) {
			string line = kind + " " + position + " " + what.Replace("\n", "\\n");
			drawn.Add(color.Equals(Color.white) ? line : line + " " + color);
		}
	}

	public class GUISkin {
		public GUIStyle label = new GUIStyle();
	}

	[Serializable]
	public class GUIStyle {
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	[Serializable]
	public class GUIStyleState {
		public Texture2D background;
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
		}
	}
}
