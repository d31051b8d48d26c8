// Stand-in for the Unity engine, which can't run here: only the members that src/ and the example
// call, all in memory. Whoever plays Unity's part builds the scenes, sets Time.fixedTime and sends
// Awake, Start, Update and clicks with SendMessage. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Component {

		public GameObject gameObject;

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {
	}

	public class GameObject {

		internal static List<GameObject> s_scene = new List<GameObject>();

		public string name;
		private bool m_active = true;
		private List<Component> m_components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			s_scene.Add(this);
		}

		// Inactive objects aren't found, as in Unity.
		public static GameObject Find(string name)
		{
			return s_scene.Find(o => o.m_active && o.name == name);
		}

		public bool activeSelf
		{
			get { return m_active; }
		}

		public void SetActive(bool value)
		{
			m_active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			m_components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)m_components.Find(c => c is T);
		}

		// Calls the method, public or private, on each component that has one.
		public void SendMessage(string methodName)
		{
			foreach (Component c in m_components)
			{
				MethodInfo method = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
					method.Invoke(c, null);
			}
		}
	}

	public class GUIText : Component {

		public string text;
	}

	public class Sprite {

		public string name;
	}

	public class AudioClip {

		public string name;
	}

	public class SpriteRenderer : Component {

		public Sprite sprite;
		public bool enabled = true;
	}

	// A device: nothing is heard; each clip asked for is written to the console.
	public class AudioSource : Component {

		public AudioClip clip;
		public bool mute;

		public void Play()
		{
			PlayOneShot(clip);
		}

		public void Stop()
		{
		}

		public void PlayOneShot(AudioClip clip)
		{
			Debug.Log(gameObject.name + " plays " + clip.name);
		}
	}

	public static class PlayerPrefs {

		private static Dictionary<string, int> s_ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return s_ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			s_ints[key] = value;
		}

		public static void DeleteAll()
		{
			s_ints.Clear();
		}
	}

	public static class Time {

		public static float timeScale = 1;
		public static float fixedTime;
	}

	public static class Debug {

		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application {

		// Builds scene n anew; handed in by whoever plays Unity's part.
		public static Action<int> sceneBuilder;

		// PlayerPrefs and Time carry over, as in Unity.
		public static void LoadLevel(int n)
		{
			GameObject.s_scene.Clear();
			sceneBuilder(n);
		}
	}
}
