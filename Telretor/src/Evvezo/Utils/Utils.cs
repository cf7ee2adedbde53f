/*
 * Debugging and pattern helpers. HUDFPS adds up a per-frame rate in Update, and a coroutine
 * averages it every frequency seconds into a colored label drawn in a draggable IMGUI window.
 * Singleton builds a plain instance with new T() on first access. SingletonMono returns an
 * existing scene component, or creates a GameObject to hold one. In both, the Instance and
 * instance properties share one static field, so they always return the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Evvezo.Utils
{
	[AddComponentMenu("Utilities/HUDFPS")]
	public class HUDFPS : MonoBehaviour
	{
		public bool render;
		private float accum;
		private int frames;
		private GUIStyle style;
		public Rect startRect = new Rect(80f, 40f, 75f, 50f);
		public bool updateColor = true;
		public bool allowDrag = true;
		public float frequency = 0.5f;
		public int nbDecimal = 1;
		private Color color = Color.white;
		private string sFPS = string.Empty;
		private void Start()
		{
			StartCoroutine(FPS());
		}
		private void Update()
		{
			// Adds the time-scaled rate of this frame; at timeScale 1 and a deltaTime of 0.02 this
			// adds 50.
			accum += Time.timeScale / Time.deltaTime;
			frames++;
		}
		private IEnumerator FPS()
		{
			for (;;)
			{
				// Mean of the rates gathered since the last tick, e.g. accum 1500 over 30 frames
				// gives 50.
				float fps = accum / frames;
				// The clamped decimal count builds the format, so nbDecimal 1 gives "f1" and shows
				// 50.0.
				sFPS = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));
				// A rate of 30 or more is green, above 10 is yellow, and 10 or less is red.
				color = ((fps >= 30f) ? Color.green : ((fps > 10f) ? Color.yellow : Color.red));
				// Resetting both counters makes each tick average only the frames of its own
				// interval.
				accum = 0f;
				frames = 0;
				yield return new WaitForSeconds(frequency);
			}
		}
		private void OnGUI()
		{
			if (render)
			{
				// The style is built here, on first use, because GUI.skin can only be read inside
				// OnGUI.
				if (style == null)
				{
					style = new GUIStyle(GUI.skin.label);
					style.normal.textColor = Color.white;
					style.alignment = TextAnchor.MiddleCenter;
				}
				GUI.color = (updateColor ? color : Color.white);
				// GUI.Window returns the rect after any drag, and storing it keeps the window
				// where it was moved.
				startRect = GUI.Window(0, startRect, DoMyWindow, string.Empty);
			}
		}
		private void DoMyWindow(int windowID)
		{
			string text = string.Empty;
			string label = sFPS + " FPS\n" + text;
			GUI.Label(new Rect(0f, 0f, startRect.width, startRect.height), label, style);
			if (allowDrag)
			{
				// The drag area covers the whole screen size, so a press anywhere inside the
				// window drags it.
				GUI.DragWindow(new Rect(0f, 0f, Screen.width, Screen.height));
			}
		}
	}
	public abstract class Singleton<T> where T : new() {
		private static T singleton;
		public static T Instance
		{
			get
			{
				if (singleton == null)
				{
					singleton = new T();
				}
				return singleton;
			}
		}
		public static T instance
		{
			get
			{
				if (singleton == null)
				{
					singleton = new T();
				}
				return singleton;
			}
		}
	}
	public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T singleton;
		public static bool IsInstanceValid()
		{
			// The cast makes Unity's overloaded equality apply, so a destroyed component counts as
			// null.
			return (Object)singleton != (Object)null;
		}
		public static T Instance
		{
			get
			{
				// Outside play mode, returns null without searching the scene or creating an
				// object.
				if (!Application.isPlaying)
				{
					return null;
				}
				if ((Object)singleton == (Object)null)
				{
					// Looks for an existing loaded T first; a new holder object named
					// "[@TypeName]" is created only when none is found.
					singleton = (T)Object.FindObjectOfType(typeof(T));
					if ((Object)singleton == (Object)null)
					{
						GameObject gameObject = new GameObject();
						gameObject.name = "[@" + typeof(T).Name + "]";
						singleton = gameObject.AddComponent<T>();
					}
				}
				return singleton;
			}
		}
		public static T instance
		{
			get
			{
				if (!Application.isPlaying)
				{
					return null;
				}
				if ((Object)singleton == (Object)null)
				{
					singleton = (T)Object.FindObjectOfType(typeof(T));
					if ((Object)singleton == (Object)null)
					{
						GameObject gameObject = new GameObject();
						gameObject.name = "[@" + typeof(T).Name + "]";
						singleton = gameObject.AddComponent<T>();
					}
				}
				return singleton;
			}
		}
		/// <summary>
		/// Unity calls Reset in the editor when the component is added or reset, and it renames the
		/// GameObject to the type name.
		/// </summary>
		private void Reset()
		{
			base.gameObject.name = typeof(T).Name;
		}
	}
}
