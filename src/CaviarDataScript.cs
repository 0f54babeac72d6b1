using UnityEngine;
using System.Collections.Generic;

#region Caviar data
/// <summary>
/// One ability of a caviar at one level. AbilityValue is a percent, or seconds for FeverTime
/// (UIInven.AbilityUnit).
/// </summary>
[System.Serializable]
public class CaviarAbilityData
{
	public CaviarAbility AbilityType;
	public string AbilityName;
	public float AbilityValue;
}

/// <summary>
/// One entry per level; entry 0 is the level a drawn caviar starts at. UpgradePrice and UprgadeProb
/// are the gold and the chance (percent) of upgrading to this level, so entry 0 has none.
/// </summary>
[System.Serializable]
public class CaviarUpgradeData
{
	public int UpgradePrice;
	public int UprgadeProb;
	public CaviarAbilityData[] CaviarAbilityDataList;
}

/// <summary>
/// One caviar of the catalogue. CaviarRank is "c", "b", "a" or "s". CaviarOwned is the collection
/// book flag: set once the player has drawn it and never cleared.
/// </summary>
[System.Serializable]
public class CaviarCollectData
{
	public int CaviarID;
	public string CaviarName;
	public int CaviarPrice;
	[HideInInspector] public bool CaviarOwned;
	public string CaviarRank;
	public string CaviarTexture;
	public string CaviarRankTexture;
	public CaviarUpgradeData[] CaviarUpgradeList;
}

/// <summary>
/// One caviar the player owns, in one inventory slot. CaviarLevel indexes CaviarUpgradeList.
/// </summary>
public class CaviarInformation
{
	public int CaviarSlotID;
	public int CaviarID;
	public int CaviarLevel;
	public bool CaviarNew;
}

public class CaviarSlotComparer : IComparer<CaviarInformation>
{
	public int Compare(CaviarInformation x, CaviarInformation y)
	{
		return x.CaviarSlotID.CompareTo(y.CaviarSlotID);
	}
}
#endregion

/// <summary>
/// Caviar catalogue (entered in the editor) and the caviars the player owns. The owned list is
/// filled from the server by SqlTableEditor and changed by UIInven; which slots are equipped is
/// kept in UIInven.EquippedCaviarID.
/// </summary>
public class CaviarDataScript : MonoBehaviour
{
	private UIInven UIInvenScript;

	// Catalogue entered in the editor. Ids start at 1: UICaviarInfo treats an id of 0 or less as
	// no caviar.
	public CaviarCollectData[] CaviarDataList;

	public List<CaviarInformation> CaviarInformationList = new List<CaviarInformation>();
	public Dictionary<int, CaviarInformation> DicCaviarInformationList = new Dictionary<int, CaviarInformation>();
	public Dictionary<int, CaviarCollectData> DicCaviarDataList = new Dictionary<int, CaviarCollectData>();

	void Start()
	{
		UIInvenScript = GameObject.Find("InvenGUI").GetComponent<UIInven>();

		Release();
	}

	/// <summary>
	/// Rebuilds the catalogue dictionary, keyed by CaviarID, from the editor list.
	/// </summary>
	public void Release()
	{
		DicCaviarDataList.Clear();
		for(int i = 0; i < CaviarDataList.Length; i++)
		{
			DicCaviarDataList.Add(CaviarDataList[i].CaviarID, CaviarDataList[i]);
		}
	}

	/// <summary>
	/// A random catalogue id of the given rank, each caviar of that rank equally likely. 0 (no
	/// caviar) when the catalogue has none of that rank.
	/// </summary>
	public int GetCaviarID(string strRank)
	{
		List<int> RankList = new List<int>();
		foreach(KeyValuePair<int, CaviarCollectData> Data in DicCaviarDataList)
		{
			if(Data.Value.CaviarRank == strRank)
				RankList.Add(Data.Key);
		}

		if(RankList.Count == 0)
			return 0;

		return RankList[Random.Range(0, RankList.Count)];
	}

	/// <summary>
	/// The ability summed over the equipped caviars, each at its current level, times fScale.
	/// Each owned caviar counts once, even if it sits in two equip slots. Example: equipped caviars
	/// with Damage 5 and 10 give 15 × 0.01 = 0.15.
	/// </summary>
	public float GetCaviarAbility(CaviarAbility Ability, float fScale)
	{
		float fValue = 0f;

		foreach(CaviarInformation Data in CaviarInformationList)
		{
			if(IsEquipped(Data.CaviarSlotID) == false)
				continue;

			CaviarUpgradeData UpgradeData = DicCaviarDataList[Data.CaviarID].CaviarUpgradeList[Data.CaviarLevel];
			for(int i = 0; i < UpgradeData.CaviarAbilityDataList.Length; i++)
			{
				if(UpgradeData.CaviarAbilityDataList[i].AbilityType == Ability)
					fValue += UpgradeData.CaviarAbilityDataList[i].AbilityValue;
			}
		}

		return fValue * fScale;
	}

	// Empty equip slots hold -1, which no inventory slot id matches.
	private bool IsEquipped(int SlotID)
	{
		for(int i = 0; i < UIInvenScript.EquippedCaviarID.Length; i++)
		{
			if(UIInvenScript.EquippedCaviarID[i].nSlotID == SlotID)
				return true;
		}

		return false;
	}
}
