/*
 * Data types for whale upgrades, gacha and caviar kinds, list rows, purchases and billing
 * callbacks. WhaleData and WhaleLevelData hold plain values, while RealWhaleData stores NeedGold
 * and BuyType XORed with MainRoot.KeyCode and reverses that on read.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using Vectrosity;

[System.Serializable]
public class WhaleData
{
	public int	NeedGold;
	public float	WhaleValue;
	public int	BuyType;
}

[System.Serializable]
public class WhaleLevelData
{
	public string strWhaleName;
	public int	NeedLevel;
	public int  NeedInvite;
	public WhaleData[] DataList;
}

[System.Serializable]
public class RealWhaleData
{
	/// <summary>
	/// Holds the value XORed with KeyCode; read and write it only through NeedGold, and nBuyType
	/// only through BuyType.
	/// </summary>
	int	nNeedGold;
	public float	WhaleValue;
	int	nBuyType;
	
	/// <summary>
	/// Supplies KeyCode to both accessors, which throw if this is null.
	/// </summary>
	public MainRoot MainRootScript;

	/// <summary>
	/// Get and set apply the same XOR, so values round-trip: with KeyCode 5, setting 100 stores 97
	/// and reading returns 100. If KeyCode changes between a set and a get, the value read back
	/// changes too.
	/// </summary>
	public int NeedGold
	{
		get
		{
			int nTemp = nNeedGold^MainRootScript.KeyCode;
			return nTemp;
		}

		set
		{
			nNeedGold = value^MainRootScript.KeyCode;
		}
	
	}

	public int BuyType
	{
		get
		{
			int nTemp = nBuyType^MainRootScript.KeyCode;
			return nTemp;
		}

		set
		{
			nBuyType = value^MainRootScript.KeyCode;
		}
	}
}

[System.Serializable]
public class RealWhaleLevelData
{
	public string strWhaleName;
	public int	NeedLevel;
	public int  NeedInvite;
	public RealWhaleData[] DataList;
}

public enum GachaItemType
{
	Item,
	Shell,
	Gold,
	Pearl,
	Caviar
}

public struct CaviarSlotData
{
	public int nSlotID;
	public bool bLock;
}

public struct CaviarObjectData
{
	public int nCaviarID;
    public Vector3 ListPos;
} 

public struct ShipObjectData
{
	public int nListID;
    public Vector3 ListPos;
} 

public struct InviteFriendData
{
	public UserFriendTable FriendTable;
	public int nListID;
    public Vector3 ListPos;
}

public struct GiftFriendData
{
	public stUserScoreTable FriendTable;
	public int nListID;
    public Vector3 ListPos;
}

public struct ProudFriendData
{
	public stUserScoreTable FriendTable;
	public int nListID;
    public Vector3 ListPos;
}

public struct RankObjectData
{
	public stUserScoreTable ScoreTable;
	public int nListID;
    public Vector3 ListPos;
} 

public enum CaviarAbility
{
	Damage,
	FeverTime,
	ManyLink,
	ExpBonus,
	ScoreBonus,
	GoldBonus,
	Slow,
	DecreaseHealth
}

public struct FenretoPurchaseData
{
	public long tid;
	public string pid;
	public bool consume;
}	

public delegate void PayBilling(string Billing);

public delegate void BillingCancel();
