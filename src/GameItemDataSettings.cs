/*
 * Turns the inspector-edited EditorItemData entries into runtime ItemData records and draws
 * weighted random gacha rewards. Start finds MainRoot and calls Release, which rebuilds
 * ItemDataList with one record per EditorItemData entry. ItemData keeps price, count and point
 * XOR-ed with MainRootScript.KeyCode, so its MainRootScript must be set before those properties
 * are used. GetRandomGacha picks a reward in two weighted stages from TreasureDataList, and
 * GachaProbCount picks a weighted index into GachaDataList.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EditorItemData
{
	public UIItemSelect.ItemType ItemType;
	public int ItemPrice;
	public int ItemCount;
	public int ItemPoint;
	public bool Cash;
}

public class ItemData
{
	public MainRoot			MainRootScript;
	
	public UIItemSelect.ItemType ItemType;
	private int	nItemPrice;
	private int nItemCount;
	private int nItemPoint;
	public bool Cash;
	
	public int ItemPrice
	{
		get
		{
			int nValue = nItemPrice ^ MainRootScript.KeyCode;
			return nValue;
		}

		set
		{
			nItemPrice = value ^ MainRootScript.KeyCode;
		}
	}

	public int ItemCount
	{
		get
		{
			int nValue = nItemCount ^ MainRootScript.KeyCode;
			return nValue;
		}

		set
		{
			nItemCount = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int ItemPoint
	{
		get
		{
			int nValue = nItemPoint ^ MainRootScript.KeyCode;
			return nValue;
		}

		set
		{
			nItemPoint = value ^ MainRootScript.KeyCode;
		}
	}
}

[System.Serializable]
public class ItemGachaData
{
	public GachaItemType GachaType;
	public int GachaProb;
	public int GachaQuantity;
	
  	public ItemProbData[] GachaQuantity2;
}

[System.Serializable]
public class ItemProbData
{
	public int ItemProb;
	public int ItemQuantity;
}

[System.Serializable]
public class ItemTreasureData
{
	public int TreasureID;
	public float TreasureProb;
  	public ItemGachaData[] GachaData;
}


public class GameItemDataSettings : MonoBehaviour {

	// Index into ItemDataList (and EditorItemData), in the order of the Free*Item columns.
	public enum ItemList
	{
		ITEM_HINT = 0,
		ITEM_TIME,
		ITEM_BOMB,
		ITEM_TIME_X_2,
		ITEM_SORT,
		ITEM_SCORE_X_2,
		ITEM_WHISTLE,
	}
 
    private MainRoot            MainRootScript;
	
	public EditorItemData[]		EditorItemData;
	public ItemData[]			ItemDataList;
	public ItemGachaData[]		GachaDataList;
	public ItemTreasureData[]	TreasureDataList;
	
	public Dictionary<int, ItemGachaData>	dicGachaDataList = new Dictionary<int, ItemGachaData>();
	// Use this for initialization
	void Start () {
		MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();
		
		Release();
	}
	
	public void Release()
    {
		ItemDataList = new ItemData[ EditorItemData.Length ];
		for( int i = 0; i < EditorItemData.Length; i++ )
		{
			ItemData Temp = new ItemData();
			// Must be set before the property setters below, which read its KeyCode.
			Temp.MainRootScript = MainRootScript;
			Temp.ItemType = EditorItemData[i].ItemType;
			Temp.ItemPrice = EditorItemData[i].ItemPrice;
			Temp.ItemCount = EditorItemData[i].ItemCount;
			Temp.ItemPoint = EditorItemData[i].ItemPoint;
			Temp.Cash = EditorItemData[i].Cash;
			ItemDataList[i] = Temp;
		}
	}

	/// <summary>
	/// Finds the treasure whose TreasureID is Idx, rolls over the GachaProb weights, then rolls
	/// over the chosen entry's GachaQuantity2 ItemProb weights. With weights 30 and 70, a roll of
	/// 45 passes the first (45 ≥ 30, leaving 15) and picks the second. Returns null when no ID
	/// matches.
	/// </summary>
	public ItemGachaData GetRandomGacha( int Idx )
    {
		foreach( var treasureData in TreasureDataList )
		{
			if( Idx == treasureData.TreasureID)
			{
				int totalProb = 0;
				for( int i = 0; i < treasureData.GachaData.Length; i++ )
				{        
					totalProb += treasureData.GachaData[i].GachaProb;
				}
			
			
				int RandomGacha = Random.Range(0, totalProb);
			
				for( int i = 0; i < treasureData.GachaData.Length; i++ )
				{        
					if( RandomGacha < treasureData.GachaData[i].GachaProb )
					{
						totalProb = 0;
						for( int j = 0; j < treasureData.GachaData[i].GachaQuantity2.Length; j++ )
						{        
							totalProb += treasureData.GachaData[i].GachaQuantity2[j].ItemProb;
						}
					
						RandomGacha = Random.Range(0, totalProb);
					
					
						for( int j = 0; j < treasureData.GachaData[i].GachaQuantity2.Length; j++ )
						{        
							if( RandomGacha < treasureData.GachaData[i].GachaQuantity2[j].ItemProb )
							{
								// Writes the drawn quantity into the shared table entry and
								// returns that entry itself, so the next draw overwrites it.
								treasureData.GachaData[i].GachaQuantity = treasureData.GachaData[i].GachaQuantity2[j].ItemQuantity;
								
								return treasureData.GachaData[i];
							}
							RandomGacha -= treasureData.GachaData[i].GachaQuantity2[j].ItemProb;
						}	
						
					}
					
					
					RandomGacha -= treasureData.GachaData[i].GachaProb;
				}	
			
			}
		}
		
		return null;
	}

	/// <summary>
	/// Returns the first index whose cumulative weight exceeds the roll: with weights 10, 20 and
	/// 70, a roll of 25 gives index 1.
	/// </summary>
	public int GachaProbCount()
	{
		int totalProb = 0;
		for( int i = 0; i < GachaDataList.Length; i++ )
		{        
			totalProb += GachaDataList[i].GachaProb;
			
		}
		
		
		int RandomGacha = Random.Range(0, totalProb);
		int cnt = 0;
		for( int i = 0; i < GachaDataList.Length; i++ )
		{        
			cnt += GachaDataList[i].GachaProb;
			if( RandomGacha < cnt )
			{
				return i;
			}
			
		}

		return 0;
	}
	// Update is called once per frame
	void Update () 
    {
	    
	}
}
