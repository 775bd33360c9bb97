// Stand-in for the Unity engine: the members that the scripts in src/ call, and Engine, the host's part
// (load a scene, let game time pass). What a player would see is printed as a line with the game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// The copy's scripts wake; the original's never do.
		public static T Instantiate<T>(T original) where T : Object
		{
			var source = original as GameObject;
			var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			foreach (var component in source.components)
			{
				var clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			Engine.Print("Instantiate " + copy.name);
			Engine.Wake(copy);
			return copy as T;
		}

		public static void Destroy(Object obj)
		{
			Engine.Scene.Remove(obj as GameObject);
			Engine.Print("Destroy " + obj.name);
		}
	}

	public class GameObject : Object
	{
		public string tag;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) { this.name = name; }

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value) => Engine.Print($"{name} SetActive {value}");

		public static GameObject Find(string name) => Engine.Scene.Find(o => o.name == name);

		public static GameObject FindGameObjectWithTag(string tag) => Engine.Scene.Find(o => o.tag == tag);

		// Calls the method on each of this object's scripts that has it, as a button's click does.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				var method = behaviour.Method(methodName);
				method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
	}

	public class Animator : Component
	{
		public void SetBool(string name, bool value) => Engine.Print($"{gameObject.name} {name} = {value}");
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke(string methodName, float time) => Engine.After(time, () => Call(methodName), this, methodName);

		public void CancelInvoke(string methodName) => Engine.Timers.RemoveAll(t => t.Owner == this && t.Name == methodName);

		public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);

		internal MethodInfo Method(string name) =>
			GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		internal void Call(string name) => Method(name)?.Invoke(this, null);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print(message?.ToString());
	}

	public static class Application
	{
		public static void OpenURL(string url) => Engine.Print("OpenURL " + url);
	}

	// The host: loads a scene, runs frames of 0.1 s on the game clock, and prints what a player would see.
	public static class Engine
	{
		internal static readonly List<GameObject> Scene = new();
		internal static readonly List<(int Due, Action Run, object Owner, string Name)> Timers = new();
		static int now;

		// A new play session: the objects' scripts wake; Start waits for the first frame.
		public static void Load(params GameObject[] objects)
		{
			Scene.Clear();
			Timers.Clear();
			now = 0;
			RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
			Wake(objects);
		}

		public static void Run(float seconds)
		{
			for (int end = now + Milliseconds(seconds); now < end;)
			{
				now += 100;
				foreach (var behaviour in Behaviours(Scene))
					if (!behaviour.started)
					{
						behaviour.started = true;
						behaviour.Call("Start");
					}
				foreach (var behaviour in Behaviours(Scene))
					behaviour.Call("Update");
				foreach (var timer in Timers.Where(t => t.Due <= now).ToList())
					if (Timers.Remove(timer))
						timer.Run();
			}
		}

		internal static void Wake(params GameObject[] objects)
		{
			Scene.AddRange(objects);
			foreach (var behaviour in Behaviours(objects))
				behaviour.Call("Awake");
		}

		// Runs on the first frame at least this much later, and never in the current one.
		internal static void After(float seconds, Action run, object owner = null, string name = null) =>
			Timers.Add((now + Math.Max(1, Milliseconds(seconds)), run, owner, name));

		internal static void Step(IEnumerator routine)
		{
			if (routine.MoveNext())
				After((routine.Current as WaitForSeconds)?.seconds ?? 0, () => Step(routine));
		}

		internal static void Print(string line) => Console.WriteLine($"{now / 1000.0:0.0}s {line}");

		static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects) =>
			objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

		static int Milliseconds(float seconds) => (int)Math.Round(seconds * 1000);
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		string value;

		public string text
		{
			get => value;
			set
			{
				this.value = value;
				Engine.Print($"{gameObject.name} text \"{value}\"");
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.Print("LoadScene " + sceneName);
	}
}
