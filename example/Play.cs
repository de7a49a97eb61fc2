using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>What a player does in a level, as input: pointer moves, clicks and keys, with frames between.</summary>
public static class Play
{
	/// <summary>Loads the level as the level select does: the level statics reset, then the scene.</summary>
	public static void Begin(string scene = "sn_Stage1", System.Action<string> build = null)
	{
		cs_Gamecontroller.introEnded = false;
		cs_Gamecontroller.introAnimationEnded = false;
		cs_Gamecontroller.dialogue = true;
		cs_Gamecontroller.deathCount = 0;
		cs_Gamecontroller.checkPoint = false;
		cs_Gamecontroller.currentLevel = Scenes.List.IndexOf(scene);
		cs_MenuFunctions.bgmTime = 0;
		cs_Event1Trigger.firstDialogue = false;
		Engine.Start(Scenes.List, build ?? Stage1.Build, scene);
		Engine.Step();
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }

	public static string Text(string name) { return Find(name).GetComponent<Text>().text; }

	public static string Plain(string richText) { return Regex.Replace(richText, "<[^>]*>", ""); }

	public static cs_Player Player { get { return GameObject.FindWithTag("Player").GetComponent<cs_Player>(); } }

	/// <summary>Runs frames until the condition holds or the seconds run out; true if it held.</summary>
	public static bool Until(System.Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds / Engine.FrameLength; i++)
		{
			if (done()) return true;
			Engine.Step();
		}
		return done();
	}

	/// <summary>Waits for the line being typed, hands it over, then clicks on; ends when the dialogue is over.</summary>
	public static void ThroughDialogue(System.Action<string, string> line)
	{
		cs_DialoguePanel talk = Find("Dialogue").GetComponent<cs_DialoguePanel>();
		while (cs_Gamecontroller.dialogue)
		{
			Until(() => !talk.typing, 5);
			line(Plain(Text("prefb_DialogueText")), talk.dialoguePanel.GetComponent<Image>().sprite.name);
			Engine.Click();
		}
	}

	/// <summary>Points the orb next to the sleeping player and clicks it awake.</summary>
	public static void Wake()
	{
		Engine.Point(Player.transform.position + new Vector3(1, 0, 0));
		Engine.Step(2);
		Engine.Click();
	}

	/// <summary>Leads the player to a place with the orb held a little ahead of it (or until it dies, wins or the seconds run out).</summary>
	public static bool Lead(Vector3 place, float seconds = 10)
	{
		return Until(() =>
		{
			Vector3 way = place - Player.transform.position;
			Engine.Point(Player.transform.position + way.normalized * Mathf.Min(way.magnitude, 2f));
			return Player.state == cs_Player.State.Victory || Player.state == cs_Player.State.Die || way.magnitude < 0.1f;
		}, seconds);
	}
}
