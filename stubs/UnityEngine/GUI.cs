// Stands in for Unity's engine: the immediate GUI and the editor's gizmos. Nothing is drawn:
// each call records what it would draw, so that a run can read the screen and click a button.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object
	{
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
	}

	/// <summary>One thing an OnGUI pass drew: its kind, its text or texture name, its screen rect (pixels, y down) and colour.</summary>
	public class GUIDrawn
	{
		public string kind;
		public string content;
		public Rect rect;
		public Color color;
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static Color color = Color.white;
		internal static Vector2? click;
		static readonly Stack<Vector2> sGroups = new Stack<Vector2>();

		internal static void Reset()
		{
			skin = null;
			matrix = Matrix4x4.identity;
			depth = 0;
			color = Color.white;
			sGroups.Clear();
		}

		/// <summary>The rect in screen pixels, through the groups and the matrix.</summary>
		static Rect Draw(string kind, Rect position, string content)
		{
			Vector2 offset = sGroups.Count > 0 ? sGroups.Peek() : Vector2.zero;
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(position.x + offset.x, position.y + offset.y, 0f));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(position.xMax + offset.x, position.yMax + offset.y, 0f));
			Rect r = new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
			Host.drawn.Add(new GUIDrawn { kind = kind, content = content, rect = r, color = color });
			return r;
		}

		static string Name(Texture image)
		{
			return image != null ? image.name : null;
		}

		public static void Label(Rect position, string text)
		{
			Draw("Label", position, text);
		}

		public static void Label(Rect position, Texture image)
		{
			Draw("Label", position, Name(image));
		}

		public static void Box(Rect position, string text)
		{
			Draw("Box", position, text);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Draw("Texture", position, Name(image));
		}

		/// <summary>True in the frame after a click inside it.</summary>
		public static bool Button(Rect position, string text)
		{
			Rect r = Draw("Button", position, text);
			return click.HasValue && r.Contains(click.Value);
		}

		public static bool Button(Rect position, Texture image)
		{
			return Button(position, Name(image));
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Button(position, style.normal.background != null ? style.normal.background.name : text);
		}

		public static void BeginGroup(Rect position)
		{
			Vector2 offset = sGroups.Count > 0 ? sGroups.Peek() : Vector2.zero;
			sGroups.Push(new Vector2(offset.x + position.x, offset.y + position.y));
		}

		public static void EndGroup()
		{
			sGroups.Pop();
		}
	}

	/// <summary>One shape of the gizmo pass: its kind, centre (or start), size (or end) and colour.</summary>
	public class GizmoDrawn
	{
		public string kind;
		public Vector3 center;
		public Vector3 size;
		public Color color;
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		internal static readonly List<GizmoDrawn> drawn = new List<GizmoDrawn>();

		static void Draw(string kind, Vector3 center, Vector3 size)
		{
			drawn.Add(new GizmoDrawn { kind = kind, center = center, size = size, color = color });
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			Draw("Line", from, to);
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
			Draw("Sphere", center, new Vector3(radius, radius, radius));
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
			Draw("WireSphere", center, new Vector3(radius, radius, radius));
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
			Draw("Cube", center, size);
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
			Draw("WireCube", center, size);
		}
	}
}
