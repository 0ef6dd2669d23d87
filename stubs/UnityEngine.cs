// Stand-in for the Unity engine: the members the scripts use, and the engine's own part, small.
// It renders and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		/// <summary>
		/// Only a null check here; in Unity a destroyed object also converts to false.
		/// </summary>
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
		public override string ToString() => name;
		public static T[] FindObjectsOfType<T>() => Component.all.Where(c => c.gameObject.activeSelf).OfType<T>().ToArray();
	}

	public class GameObject : Object
	{
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { name = name, gameObject = this };
			Component.all.Add(c);
			return c;
		}

		IEnumerable<Component> components => Component.all.Where(c => c.gameObject == this);
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;

		// Calls the method on each component that has it, private ones too.
		public void SendMessage(string methodName)
		{
			foreach (Component c in components.ToArray())
				c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
		}
	}

	public class Component : Object
	{
		internal static readonly List<Component> all = new();
		public GameObject gameObject { get; internal set; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		static readonly List<IEnumerator> running = new();

		public void StartCoroutine(IEnumerator routine)
		{
			// Yielded values are ignored: each coroutine advances one step per StepCoroutines
			// call, unlike Unity, which waits on what was yielded, such as WaitForSeconds.
			if (routine.MoveNext()) running.Add(routine);
		}

		public static void StepCoroutines()
		{
			foreach (IEnumerator routine in running.ToArray())
				if (!routine.MoveNext()) running.Remove(routine);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
		public static Vector3 operator -(Vector3 v) => new(-v.x, -v.y, -v.z);
	}

	public class Transform : Component
	{
		Vector3 f = new(0, 0, 1);
		public Vector3 forward // reads back normalized
		{
			get => f;
			set { float l = MathF.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z); f = new(value.x / l, value.y / l, value.z / l); }
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public override string ToString() => $"(x:{x}, y:{y}, width:{width}, height:{height})";
	}

	public class Collider : Component { public bool enabled = true; }
	public class Shader : Object { }
	public class Texture : Object { }
	public class Sprite : Object { public Texture texture; }
	public class AudioClip : Object { }
	public class CanvasGroup : Component { public float alpha = 1; }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float time;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play sets only the flag; time never advances here, unlike Unity during playback.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public enum RenderTextureFormat { RGB565 }

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int width, height, depth;
		public RenderTextureFormat format;
		public static RenderTexture GetTemporary(int width, int height, int depth, RenderTextureFormat format) =>
			new() { name = $"TempBuffer {width}x{height}", width = width, height = height, depth = depth, format = format };
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Camera : Component
	{
		public RenderTexture targetTexture;
		public Rect pixelRect;
		public Shader replacementShader { get; private set; }
		public string replacementTag { get; private set; }
		bool rendering;
		public void Render()
		{
			if (rendering) throw new InvalidOperationException("Recursive rendering");
			rendering = true;
			gameObject.SendMessage("OnPreRender");
			rendering = false;
		}
		public void SetReplacementShader(Shader shader, string tag) => (replacementShader, replacementTag) = (shader, tag);
		public void ResetReplacementShader() => SetReplacementShader(null, null);
	}

	public static class Screen { public static int width = 1920, height = 1080; }
	/// <summary>
	/// Fixed at 1/60 in this stub, unlike Unity, where it changes every frame.
	/// </summary>
	public static class Time { public static float deltaTime = 1 / 60f; }
	public static class Mathf { public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1); }

	public static class GL
	{
		public static void PushMatrix() { }
		public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
		public static void PopMatrix() { }
	}

	public static class Graphics { public static void DrawTexture(Rect rect, Texture texture) => Debug.Log($"DrawTexture {texture} at {rect}"); }
	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}

namespace UnityEngine.UI
{
	public class RawImage : Component { public Texture texture; }
}
