using UnityEngine;
using System.Collections.Generic;

//---------------------------------------------------------------------
// Caviar catalogue and the player's caviar (skeleton: being written).
//---------------------------------------------------------------------
public class CaviarAbilityData
{
	public CaviarAbility AbilityType;
	public string AbilityName;
	public float AbilityValue;
}

public class CaviarUpgradeData
{
	public int UpgradePrice;
	public int UprgadeProb;
	public CaviarAbilityData[] CaviarAbilityDataList;
}

public class CaviarCollectData
{
	public int CaviarID;
	public string CaviarName;
	public int CaviarPrice;
	public bool CaviarOwned;
	public string CaviarRank;
	public string CaviarTexture;
	public string CaviarRankTexture;
	public CaviarUpgradeData[] CaviarUpgradeList;
}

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

public class CaviarDataScript : MonoBehaviour
{
	public List<CaviarInformation> CaviarInformationList = new List<CaviarInformation>();
	public Dictionary<int, CaviarInformation> DicCaviarInformationList = new Dictionary<int, CaviarInformation>();
	public Dictionary<int, CaviarCollectData> DicCaviarDataList = new Dictionary<int, CaviarCollectData>();

	public int GetCaviarID(string strRank)
	{
		return 0;
	}

	public float GetCaviarAbility(CaviarAbility Ability, float fScale)
	{
		return 0.0f;
	}
}
