/*
 * Tests that each build one Scene and drive it by sending the engine's messages by hand, then
 * check what the scripts leave on screens, transforms, colliders, canvas groups and the camera.
 * xUnit makes a new instance of the class for every test, so each test gets a fresh Scene.
 * CameraModeManager.cameraMode and MainControl.ins are static and shared by all scenes, so the
 * intro tests set the mode and send Awake themselves before Start.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Mode = CameraModeManager.CameraMode;

public class SceneTests
{
	/// <summary>
	/// The stub keeps every component in one static list, so components of scenes built by earlier
	/// tests stay there too.
	/// </summary>
	readonly Scene s = new Scene();

	[Fact]
	public void EyeCameraIsDrawnAtItsPixelRectCountedFromTheTop()
	{
		// Graphics.DrawTexture in the stub writes its call to the console, so capturing the
		// console captures the draw.
		var log = new System.IO.StringWriter();
		Console.SetOut(log);
		s.camera.gameObject.SendMessage("Start");
		s.RenderEyeCamera();
		// With the stub's Screen.height of 1080 and a 540-high rect at y 0, counting from the top
		// gives 1080 - 0 - 540 = 540.
		Assert.Contains("at (x:0, y:540, width:960, height:540)", log.ToString());
		Assert.Null(s.camera.targetTexture);
	}

	[Fact]
	public void SortIntroVideoPutsSpritesInNameOrder()
	{
		s.player.gameObject.SendMessage("AlphabeticalSort");
		var names = s.player.introVideo.Select(sprite => sprite.name).ToArray();
		// Names are zero-padded, so string order matches number order, intro_00 to intro_47.
		Assert.Equal(names.Order(), names);
	}

	[Fact]
	public void TreesFaceAwayFromTheCameraAndStayUpright()
	{
		s.forest.gameObject.SendMessage("Update");
		foreach (Transform tree in s.forest.trees)
			Assert.Equal((-1 / MathF.Sqrt(5), 0f, -2 / MathF.Sqrt(5)), (tree.forward.x, tree.forward.y, tree.forward.z));
	}

	[Fact]
	public void FillCollidersFindsOnlyThoseOnActiveObjects()
	{
		s.debug.gameObject.SendMessage("FindAllColliders");
		// Terrain is active and hidden is not, so only the first collider may be found.
		Assert.Contains(s.objects[0].GetComponent<Collider>(), s.debug.colliders);
		Assert.DoesNotContain(s.objects[7].GetComponent<Collider>(), s.debug.colliders);
	}

	[Fact]
	public void DebugSwitchesDeactivateTheirGroupAndDisableColliders()
	{
		var d = s.debug;
		// Groups and switches match by index; colliders are left out here and checked below.
		var groups = new[] { d.terrain, d.dinosaurs, d.lights, d.trees, d.flares, d.rocks, d.bushes };
		var switches = new Action<bool>[] { d.ToggleTerrain, d.ToggleDinosaurs, d.ToggleLights, d.ToggleTrees, d.ToggleFlares, d.ToggleRocks, d.ToggleBushes };
		for (int i = 0; i < groups.Length; i++)
		{
			switches[i](false);
			Assert.False(groups[i][0].activeSelf);
			switches[i](true);
			Assert.True(groups[i][0].activeSelf);
		}
		// Ground is in no group, so its collider is set here by hand.
		d.colliders = new[] { s.objects[6].GetComponent<Collider>() };
		d.ToggleColliders(false);
		Assert.False(d.colliders[0].enabled);
		Assert.True(s.objects[6].activeSelf);
	}

	[Fact]
	public void OverrideShaderIsSetWithAnEmptyTagAndReset()
	{
		s.debug.ToggleOverrideShader(true);
		Assert.Same(s.debug.replacementShader, s.camera.replacementShader);
		Assert.Equal("", s.camera.replacementTag);
		s.debug.ToggleOverrideShader(false);
		Assert.Null(s.camera.replacementShader);
	}

	/// <summary>
	/// The audio time is set to 5 first so the test can see the intro reset it to 0.
	/// </summary>
	void StartIntro(Mode mode)
	{
		CameraModeManager.cameraMode = mode;
		s.player.GetComponent<AudioSource>().time = 5;
		s.Send("Awake");
		s.Send("Start");
	}

	void RunWhile(Func<bool> condition)
	{
		// Stops after 1000 frames at most and then fails if the condition still holds, so a stuck
		// intro fails instead of hanging.
		for (int frame = 0; frame < 1000 && condition(); frame++) s.Frame();
		Assert.False(condition());
	}

	[Fact]
	public void IntroPlaysOnTheSingleScreenAndFadesOverItsLastThirtySprites()
	{
		StartIntro(Mode.NonVR);
		var (player, audio) = (s.player, s.player.GetComponent<AudioSource>());
		Assert.True(audio.clip == player.introClipRef && audio.time == 0 && audio.isPlaying);
		// With 48 sprites, last is 47.
		var (shown, alpha, last) = (0, 1f, player.introVideo.Length - 1);
		RunWhile(() =>
		{
			if (MainControl.ins.isIntroDone) return false;
			// The screen may advance by at most one sprite per frame.
			int index = Array.FindIndex(player.introVideo, sprite => sprite.texture == player.singleScreen.texture);
			Assert.InRange(index, shown, shown + 1);
			// Alpha never rises and stays 1 up to sprite 17 (47 - 30); after that it may drop
			// toward 0.
			Assert.InRange(player.nonVRCanvasGroup.alpha, index <= last - 30 ? 1 : 0, alpha);
			(shown, alpha) = (index, player.nonVRCanvasGroup.alpha);
			return true;
		});
		Assert.Equal(last, shown);
		Assert.InRange(alpha, 0.001f, 0.1f); // faded while the last sprite showed
		Assert.Equal(0, player.nonVRCanvasGroup.alpha, 3);
	}

	[Fact]
	public void InVR3DTheIntroGoesToCardboardAndKeepsItsCanvasGroupAfterAModeChange()
	{
		StartIntro(Mode.VR3D);
		// In VR3D the first sprite goes to the cardboard screen and the single screen stays empty.
		Assert.Same(s.player.introVideo[0].texture, s.player.cardboardScreen.texture);
		Assert.Null(s.player.singleScreen.texture);
		RunWhile(() => s.player.vrCanvasGroup.alpha == 1);
		// The mode is switched only after the VR group has begun to fade, to check that the fade
		// keeps its group.
		CameraModeManager.cameraMode = Mode.NonVR;
		RunWhile(() => !MainControl.ins.isIntroDone);
		Assert.Equal(0, s.player.vrCanvasGroup.alpha, 3);
		Assert.Equal(1, s.player.nonVRCanvasGroup.alpha);
	}
}
