/*
 * Switches for showing or hiding groups of scene objects, enabling or disabling colliders, and
 * swapping the camera's shader, so the scene can be cut down one category at a time. Each toggle
 * applies the same flag to every entry in its assigned array.
 */
using UnityEngine;

public class ToggleDebugger : MonoBehaviour 
{
	/// <summary>
	/// Editor context-menu action that fills colliders with every active Collider in the loaded
	/// scenes.
	/// </summary>
	[ContextMenu("Fill Colliders")]
	void FindAllColliders()
	{
		colliders = FindObjectsOfType<Collider>();
	}

	public GameObject[] terrain;
	public GameObject[] dinosaurs;
	public GameObject[] lights;
	public GameObject[] trees;
	public Collider[] colliders;
	public GameObject[] flares;
	public GameObject[] rocks;
	public GameObject[] bushes;
	public Camera cameraRef;
	public Shader replacementShader;

	public void ToggleTerrain(bool enabled)
	{
		for (int i = 0; i < terrain.Length; i++)
		{
			terrain[i].SetActive(enabled);
		}
	}


	public void ToggleDinosaurs(bool enabled)
	{
		for (int i = 0; i < dinosaurs.Length; i++)
		{
			dinosaurs[i].SetActive(enabled);
		}
	}

	public void ToggleLights(bool enabled)
	{
		for (int i = 0; i < lights.Length; i++)
		{
			lights[i].SetActive(enabled);
		}
	}

	public void ToggleTrees(bool enabled)
	{
		for (int i = 0; i < trees.Length; i++)
		{
			trees[i].SetActive(enabled);
		}
	}


	public void ToggleColliders(bool enabled)
	{
		for (int i = 0; i < colliders.Length; i++)
		{
			colliders[i].enabled = enabled;
		}
	}


	public void ToggleFlares(bool enabled)
	{
		for (int i = 0; i < flares.Length; i++)
		{
			flares[i].SetActive(enabled);
		}
	}

	public void ToggleBushes(bool enabled)
	{
		for (int i = 0; i < bushes.Length; i++)
		{
			bushes[i].SetActive(enabled);
		}
	}

	public void ToggleRocks(bool enabled)
	{
		for (int i = 0; i < rocks.Length; i++)
		{
			rocks[i].SetActive(enabled);
		}
	}

	public void ToggleOverrideShader(bool enabled)
	{
		// An empty tag makes every object render with the replacement shader, not only those with
		// a matching shader tag.
		if (enabled) cameraRef.SetReplacementShader(replacementShader, string.Empty);
		else cameraRef.ResetReplacementShader();
	}

}
