/*
 * Holds the player's chapter unlocks, furthest levels and per-level stars in lists indexed by
 * chapter, built in Awake to the shape of ConfigManager's chapters. IAPManager flips unlocks in
 * those lists and calls SaveResult, which writes them under the keys UnlockedGroup<g>, MaxLevel<g>
 * and Star<g>_<l>. The chosen language is kept here too and handed to Localization.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

/// <summary>
/// The player's progress, read from PlayerPrefs in Awake and written by SaveResult; the figures
/// derived from it are computed from it and ConfigManager's chapters.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance { get; set; }
	/// <summary>
	/// Titles read by OptionScreen's label; a language without an entry here would throw in that
	/// lookup.
	/// </summary>
	public static Dictionary<ELanguage, string> LanguageTitles = new Dictionary<ELanguage, string>
	{
		{ ELanguage.English, "English" },
		{ ELanguage.Vietnamese, "Tiếng Việt" }
	};

	public int SelectedGroupLevel { get; set; }
	public int SelectedLevel { get; set; }
	public ELanguage Language { get; set; }
	public List<bool> ListUnlockedGroups { get; set; }
	public List<int> ListMaxLevels { get; set; }
	public List<GroupLevelResult> ListGroupLevelResults { get; set; }

	/// <summary>
	/// Summed afresh over every level of every chapter on each read.
	/// </summary>
	public int StarCount
	{
		get
		{
			int star_count = 0;
			foreach (GroupLevelResult group in ListGroupLevelResults)
			{
				foreach (LevelResult level in group.ListLevelResults) star_count += level.StarCount;
			}
			return star_count;
		}
	}

	/// <summary>
	/// Three per configured level, so chapters of 10 and 5 levels give 45.
	/// </summary>
	public int TotalStar
	{
		get
		{
			int total_star = 0;
			foreach (GroupLevelConfig group in ConfigManager.Instance.ListGroupLevels) total_star += 3 * group.ListLevels.Count;
			return total_star;
		}
	}

	/// <summary>
	/// The highest unlocked index, even with locked chapters before it; -1 only when there are no
	/// chapters.
	/// </summary>
	public int LastGroupLevelUnlocked { get { return ListUnlockedGroups.LastIndexOf(true); } }

	public int LastGroupLevelEnoughStar
	{
		get
		{
			int star_count = StarCount;
			// With StarUnlock values 0, 10 and 25 and 12 stars this gives 1; -1 when no chapter's
			// threshold is reached.
			return ConfigManager.Instance.ListGroupLevels.FindLastIndex(group => group.StarUnlock <= star_count);
		}
	}

	void Awake()
	{
		Instance = this;
		ListUnlockedGroups = new List<bool>();
		ListMaxLevels = new List<int>();
		ListGroupLevelResults = new List<GroupLevelResult>();
		// ConfigManager's Awake must have run first, since these lists take their length from its
		// chapters.
		for (int g = 0; g < ConfigManager.Instance.ListGroupLevels.Count; g ++)
		{
			// Chapter 0 is always unlocked.
			ListUnlockedGroups.Add(g == 0 || PlayerPrefs.GetInt("UnlockedGroup" + g) == 1);
			// A missing key reads as 0, so a new player starts with MaxLevel 0 and no stars.
			ListMaxLevels.Add(PlayerPrefs.GetInt("MaxLevel" + g));
			GroupLevelResult group = new GroupLevelResult { ListLevelResults = new List<LevelResult>() };
			for (int l = 0; l < ConfigManager.Instance.ListGroupLevels[g].ListLevels.Count; l ++)
			{
				// Keys look like Star1_2 for chapter 1, level 2.
				group.ListLevelResults.Add(new LevelResult { StarCount = PlayerPrefs.GetInt(string.Format("Star{0}_{1}", g, l)) });
			}
			ListGroupLevelResults.Add(group);
		}
		// A missing key gives 0, English; false keeps loading from writing the value back.
		SetLanguage((ELanguage)PlayerPrefs.GetInt("Language"), false);
	}

	public void SaveResult()
	{
		// Every chapter is written each time, so the three lists must all be as long as
		// ListGroupLevelResults.
		for (int g = 0; g < ListGroupLevelResults.Count; g ++)
		{
			PlayerPrefs.SetInt("UnlockedGroup" + g, ListUnlockedGroups[g] ? 1 : 0);
			PlayerPrefs.SetInt("MaxLevel" + g, ListMaxLevels[g]);
			for (int l = 0; l < ListGroupLevelResults[g].ListLevelResults.Count; l ++)
			{
				PlayerPrefs.SetInt(string.Format("Star{0}_{1}", g, l), ListGroupLevelResults[g].ListLevelResults[l].StarCount);
			}
		}
	}

	public bool CheckChapterUnlocked(int group_index)
	{
		return ListUnlockedGroups[group_index];
	}

	public void SetLanguage(ELanguage language, bool is_save)
	{
		Language = language;
		// Localization picks its column by this name, so the enum names must match its header row.
		Localization.language = language.ToString();
		if (is_save) PlayerPrefs.SetInt("Language", (int)language);
	}

	public void SendAnalytics(string event_name, Dictionary<string, object> data)
	{
		Analytics.CustomEvent(event_name, data);
	}
}

public class GroupLevelResult
{
	public List<LevelResult> ListLevelResults { get; set; }
}

public class LevelResult
{
	public int StarCount { get; set; }
}
