// The start: does the engine's part for the scene, which has no scene file here (see README).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The scene's objects, as the engine would load them, and the engine's calls to them.
public class Scene
{
	/// <summary>
	/// Each Add call makes its own GameObject, so camera, player, forest and debug panel are four
	/// objects that Send reaches separately.
	/// </summary>
	public readonly Camera camera = Add<Camera>("eye camera");
	public readonly OptimizedMoviePlayerManager player = Add<OptimizedMoviePlayerManager>("intro");
	public readonly QuickFaceCamera forest = Add<QuickFaceCamera>("forest");
	public readonly ToggleDebugger debug = Add<ToggleDebugger>("debug panel");
	/// <summary>
	/// Indices used below: 0 terrain, 1 dinosaur, 2 light, 3 flare, 4 rock, 5 bush, 6 ground, 7
	/// hidden.
	/// </summary>
	public readonly GameObject[] objects = "terrain dinosaur light flare rock bush ground hidden".Split(' ').Select(n => new GameObject(n)).ToArray();

	static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	public Scene()
	{
		// Only width and height are set, so the rect starts at x 0, y 0.
		camera.pixelRect = new Rect { width = 960, height = 540 };
		// The stub's Transform stores this normalized, as (1, -1, 2)/√6.
		camera.gameObject.transform.forward = new Vector3(1, -1, 2);
		camera.gameObject.AddComponent<CardboardRenderTarget>();

		player.gameObject.AddComponent<AudioSource>();
		player.gameObject.AddComponent<MainControl>();
		// i * 7 % 48 binds before the subtraction, and 7 and 48 share no factor, so it visits 0 to
		// 47 once each: every name from intro_00 to intro_47 occurs once, scrambled, e.g. i = 0
		// gives intro_47, i = 1 gives intro_40, i = 7 gives 47 - 1, intro_46.
		player.introVideo = Enumerable.Range(0, 48).Select(i => $"intro_{47 - i * 7 % 48:D2}")
			.Select(n => new Sprite { name = n, texture = new Texture { name = n } }).ToArray();
		(player.singleScreen, player.cardboardScreen) = (Add<RawImage>("singleScreen"), Add<RawImage>("cardboardScreen"));
		(player.nonVRCanvasGroup, player.vrCanvasGroup, player.introClipRef) = (Add<CanvasGroup>(""), Add<CanvasGroup>(""), new AudioClip());

		forest.cameraRef = camera.gameObject.transform;
		forest.trees = Enumerable.Range(0, 3).Select(i => new GameObject("tree").transform).ToArray();

		// Each debug group gets a one-element slice of objects, in the index order above; ground
		// and hidden belong to no group.
		var o = objects;
		(debug.terrain, debug.dinosaurs, debug.lights, debug.flares, debug.rocks, debug.bushes) = (o[..1], o[1..2], o[2..3], o[3..4], o[4..5], o[5..6]);
		// The debug tree group shares the forest's tree objects rather than copies of them.
		debug.trees = forest.trees.Select(t => t.gameObject).ToArray();
		// Colliders go on terrain, rock, ground and hidden; ground's collider is in no group.
		foreach (var withCollider in new[] { o[0], o[4], o[6], o[7] }) withCollider.AddComponent<Collider>();
		// The stub's FindObjectsOfType skips inactive objects, so a lookup through it leaves this
		// collider out.
		o[7].SetActive(false);
		(debug.cameraRef, debug.replacementShader) = (camera, new Shader { name = "debug shader" });
	}

	/// <summary>
	/// Messages go out in a fixed order, camera, player, forest, debug panel, and on each object to
	/// every component with a method of that name; sending Awake to all before Start means every
	/// Awake runs before any Start.
	/// </summary>
	public void Send(string message)
	{
		foreach (var o in new[] { camera.gameObject, player.gameObject, forest.gameObject, debug.gameObject }) o.SendMessage(message);
	}

	/// <summary>
	/// LateUpdate goes out before Render, which then sends OnPreRender to the camera's components.
	/// </summary>
	public void RenderEyeCamera()
	{
		Send("LateUpdate");
		camera.Render();
	}

	/// <summary>
	/// One frame: Update to all four objects, then one step of each running coroutine.
	/// </summary>
	public void Frame()
	{
		Send("Update");
		MonoBehaviour.StepCoroutines();
	}
}

class Program
{
	static void Main(string[] args)
	{
		// Set before the scene is built and before any message is sent.
		if (args.Contains("vr")) CameraModeManager.cameraMode = CameraModeManager.CameraMode.VR3D;
		var s = new Scene();
		// Both are sent before Awake and Start; the lines after print what they left in introVideo
		// and colliders.
		s.Send("AlphabeticalSort");
		s.Send("FindAllColliders");
		Console.WriteLine($"Sort introVideo: {s.player.introVideo[0].name} first, {s.player.introVideo[^1].name} last");
		Console.WriteLine($"Fill Colliders: {s.debug.colliders.Length} found");
		s.Send("Awake");
		s.Send("Start");
		// Rendered once, before the frame loop that runs until MainControl reports the intro done.
		s.RenderEyeCamera();
		while (!MainControl.ins.isIntroDone) s.Frame();
		var f = s.forest.trees[0].forward;
		// Object's bool conversion is a null check in the stub, so the cardboard screen is chosen
		// when it holds a texture, else the single screen.
		RawImage screen = s.player.cardboardScreen.texture ? s.player.cardboardScreen : s.player.singleScreen;
		Console.WriteLine($"Tree forward: ({f.x:F2}, {f.y:F2}, {f.z:F2})");
		Console.WriteLine($"Intro shown on {screen.name} up to {screen.texture}, alpha at its end {s.player.CanvasGroupRef.alpha:F2}");
		Console.WriteLine("Intro done");

		var d = s.debug;
		// Every switch is turned off, colliders included, then the override shader turned on; the
		// two prints after show what is left.
		foreach (Action<bool> toggle in new Action<bool>[] { d.ToggleTerrain, d.ToggleDinosaurs, d.ToggleLights, d.ToggleTrees, d.ToggleColliders, d.ToggleFlares, d.ToggleRocks, d.ToggleBushes })
			toggle(false);
		d.ToggleOverrideShader(true);
		Console.WriteLine($"Active after the switches: {string.Join(", ", s.objects.Where(o => o.activeSelf).Select(o => o.name))}; colliders enabled: {d.colliders.Count(c => c.enabled)}");
		Console.WriteLine($"Replacement shader: {s.camera.replacementShader}");
	}
}
