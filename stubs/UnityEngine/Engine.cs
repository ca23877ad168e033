// Plain stand-in for the engine's frame, scenes and immediate-mode GUI, written for this project:
// only the members that its scripts and its host call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// The host's: fills the scene of the given name with its objects.
		/// </summary>
		public static Action<string> sceneBuilder;
		public static string loadedLevelName;
		static string requested;
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		static GameObject pressedOn;

		/// <summary>
		/// Replaces the scene at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) => requested = name;

		/// <summary>
		/// Destroys every live object and builds the scene of the given name.
		/// </summary>
		public static void Open(string name)
		{
			foreach (var gameObject in GameObject.live.ToArray())
				if (gameObject)
					Object.DestroyImmediate(gameObject);
			loadedLevelName = name;
			requested = null;
			sceneBuilder(name);
		}

		/// <summary>
		/// One frame of 1/60 s: Start, contacts, pointer messages, Update, OnGUI, the destroyed
		/// objects go, then a scene asked for replaces this one.
		/// </summary>
		public static void Frame()
		{
			Time.time += Time.deltaTime;
			var objects = GameObject.live.ToArray();
			foreach (var behaviour in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()))
				if (behaviour && !behaviour.started)
				{
					behaviour.started = true;
					behaviour.Call("Start");
				}

			var colliders = objects.SelectMany(o => o.components.OfType<Collider>()).ToArray();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a && b && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
					{
						a.gameObject.Send("OnTriggerStay", b);
						b.gameObject.Send("OnTriggerStay", a);
					}
				}

			if (Input.pressed)
			{
				pressedOn = UnderPointer(colliders);
				pressedOn?.Send("OnMouseDown");
			}
			if (Input.released && pressedOn && UnderPointer(colliders) == pressedOn)
				pressedOn.Send("OnClick");

			Send(objects, "Update");
			GUI.shown.Clear();
			Send(objects, "OnGUI");

			foreach (var gameObject in doomed.ToArray())
				if (gameObject)
					Object.DestroyImmediate(gameObject);
			doomed.Clear();
			Input.pressed = Input.released = false;
			if (requested != null)
				Open(requested);
		}

		static void Send(GameObject[] objects, string message)
		{
			foreach (var gameObject in objects)
				if (gameObject)
					gameObject.Send(message);
		}

		static GameObject UnderPointer(Collider[] colliders) =>
			colliders.Where(c => c && Vector3.Distance(c.transform.position, Input.mousePosition) < c.radius)
				.OrderBy(c => Vector3.Distance(c.transform.position, Input.mousePosition))
				.FirstOrDefault()?.gameObject;
	}

	/// <summary>
	/// Keeps what the last frame's OnGUI drew, a line each, for the screen.
	/// </summary>
	public static class GUI
	{
		public static readonly List<string> shown = new List<string>();

		public static void Box(Rect position, Texture image) => shown.Add("box " + position + " " + image?.name);
		public static void Label(Rect position, string text, GUIStyle style) => shown.Add("label " + position + " " + text);
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIStyleState
	{
		public Color textColor;
	}
}
