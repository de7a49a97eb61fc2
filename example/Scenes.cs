using System.Collections.Generic;

/// <summary>The build's scene list, in the order the scripts index it: level N is scene N + 2.</summary>
public static class Scenes
{
	public static readonly List<string> List = Build();

	static List<string> Build()
	{
		List<string> list = new List<string> { "sn_InstitutionSplash", "TeamSplash", "sn_MainMenu" };
		for (int i = 1; i <= 30; i++) list.Add("sn_Stage" + i);
		list.AddRange(new[] { "sn_LevelSel", "sn_EndGame", "Credits", "sn_Auto1" });
		return list;
	}
}
