using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads the chapters from Config/GroupLevels: one line a chapter, the stars it needs to unlock, then
/// its level names.
/// </summary>
public class ConfigManager : MonoBehaviour
{
	public static ConfigManager Instance { get; set; }
	public List<GroupLevelConfig> ListGroupLevels { get; set; }

	void Awake()
	{
		Instance = this;
		ListGroupLevels = new List<GroupLevelConfig>();
		TextAsset config = Resources.Load("Config/GroupLevels") as TextAsset;
		foreach (string line in config.text.Split('\n'))
		{
			List<string> values = new List<string>(line.Trim().Split(','));
			if (values[0] == "") continue;
			ListGroupLevels.Add(new GroupLevelConfig { StarUnlock = int.Parse(values[0]), ListLevels = values.GetRange(1, values.Count - 1) });
		}
	}
}

public class GroupLevelConfig
{
	public int StarUnlock { get; set; }
	public List<string> ListLevels { get; set; }
}
