using System;
using UnityEngine;

/// <summary>Test scenes: the example's level with the pieces a test adds, loaded and woken as a player does.</summary>
public static class Level
{
	public static Action<string> Build(Action pieces)
	{
		return scene =>
		{
			MenuTests.Build(scene);
			if (scene.StartsWith("sn_Stage")) pieces?.Invoke();
		};
	}

	/// <summary>Loads the level, clicks through the dialogue and wakes the player.</summary>
	public static void Awake(string scene = "sn_Stage1", Action pieces = null)
	{
		Play.Begin(scene, Build(pieces));
		Play.ThroughDialogue((line, portrait) => { });
		Play.Until(() => GameObject.Find("Text-Panel") != null, 3);
		Play.Wake();
	}

	public static GameObject Prefab(string name, string tag = "Untagged")
	{
		GameObject go = Engine.Prefab(name);
		go.tag = tag;
		return go;
	}

	/// <summary>A prefab holding a particle system, as the explosion, dust and nuke effects are.</summary>
	public static GameObject Particles(string name)
	{
		GameObject go = Prefab(name);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	public static int Count(string name)
	{
		int n = 0;
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
			if (go.name == name) n++;
		return n;
	}
}
