// Stand-in for the Unity engine's UI (UnityEngine.UI Text and Scrollbar) and immediate-mode GUI:
// the components keep their values; GUI draws nothing and Window calls its function.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
		public Font font;
	}

	public class Scrollbar : MonoBehaviour
	{
		public float value;
	}
}

namespace UnityEngine
{
	public enum TextAnchor { MiddleCenter }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { normal.textColor = other.normal.textColor; alignment = other.alignment; }
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static Color color = Color.white;
		public static GUISkin skin { get; } = new GUISkin();
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			func(id);
			return clientRect;
		}
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void DragWindow(Rect position) { }
	}
}
