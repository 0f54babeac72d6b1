/*
 * Holds the shop's price tiers for pearls, hearts and gold. Designers fill the plain Temp lists in
 * the Inspector. Start copies the first five tiers of each kind into the hidden Real lists. Each
 * Real property keeps its value XOR-masked with the KeyCode of the scene's MainRoot component.
 * Reads and writes apply the same mask, so a value read back equals the value written as long as
 * KeyCode has not changed in between. The Real entries can be used only after Start has given each
 * one its MainRoot reference.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PearlData 
{	
	/// <summary>
	/// Inspector-facing tier values that Start reads once and copies into the masked lists.
	/// </summary>
	public int PearlPrice = 0;
	public int PurchasePearl = 0;
	public int PearlGiftPoint = 0;
}

[System.Serializable]
public class GoldData 
{	
	public int NeedPearl = 0;
	public int PurchaseGold = 0;
	public int GoldGiftPoint = 0;
}

[System.Serializable]
public class HeartData 
{	
	public int NeedPearl = 0;
	public int PurchaseHeart = 0;
	public int HeartGiftPoint = 0;
}

//////////////////////////////////////////////////////////////////////////////////

[System.Serializable]
public class RealPearlData
{
	/// <summary>
	/// The value is stored masked. With a key of 7, setting 100 stores 100 ^ 7 = 99, and the getter
	/// returns 99 ^ 7 = 100.
	/// </summary>
	private int nPearlPrice = 0;
	public int PearlPrice
	{
		get { return nPearlPrice ^ MainRootScript.KeyCode; }	// xor operator
		set { nPearlPrice = value ^ MainRootScript.KeyCode; }	// xor operator
	}
	
	private int nPurchasePearl = 0;
	public int PurchasePearl
	{
		get { return nPurchasePearl ^ MainRootScript.KeyCode; }	// xor operator
		set { nPurchasePearl = value ^ MainRootScript.KeyCode; }	// xor operator
	}
	
	private int nPearlGiftPoint = 0;
	public int PearlGiftPoint
	{
		get { return nPearlGiftPoint ^ MainRootScript.KeyCode; }	// xor operator
		set { nPearlGiftPoint = value ^ MainRootScript.KeyCode; }	// xor operator
	}

	/// <summary>
	/// Source of the mask key. It must be assigned before any property of this object is read or
	/// written, because every accessor dereferences it.
	/// </summary>
	public MainRoot MainRootScript;
}

[System.Serializable]
public class RealGoldData
{
	private int nNeedPearl = 0;
	public int NeedPearl
	{
		get { return nNeedPearl ^ MainRootScript.KeyCode; }	// xor operator
		set { nNeedPearl = value ^ MainRootScript.KeyCode; }	// xor operator
	}
	
	private int nPurchaseGold = 0;
	public int PurchaseGold
	{
		get { return nPurchaseGold ^ MainRootScript.KeyCode; }	// xor operator
		set { nPurchaseGold = value ^ MainRootScript.KeyCode; }	// xor operator
	}
	
	private int nGoldGiftPoint = 0;
	public int GoldGiftPoint
	{
		get { return nGoldGiftPoint ^ MainRootScript.KeyCode; }	// xor operator
		set { nGoldGiftPoint = value ^ MainRootScript.KeyCode; }	// xor operator
	}
	
	public MainRoot MainRootScript;
}

[System.Serializable]
public class RealHeartData
{
	private int nNeedPearl = 0;
	public int NeedPearl
	{
		get { return nNeedPearl ^ MainRootScript.KeyCode; }	// xor operator
		set { nNeedPearl = value ^ MainRootScript.KeyCode; }	// xor operator
	}
	
	private int nPurchaseHeart = 0;
	public int PurchaseHeart
	{
		get { return nPurchaseHeart ^ MainRootScript.KeyCode; }	// xor operator
		set { nPurchaseHeart = value ^ MainRootScript.KeyCode; }	// xor operator
	}
	
	private int nHeartGiftPoint = 0;
	public int HeartGiftPoint
	{
		get { return nHeartGiftPoint ^ MainRootScript.KeyCode; }	// xor operator
		set { nHeartGiftPoint = value ^ MainRootScript.KeyCode; }	// xor operator
	}
	
	public MainRoot MainRootScript;
}



public class PriceTableScript : MonoBehaviour 
{
	// 구매 가능 금액 가격 List
	[HideInInspector]
	public RealPearlData[] PearlDataList = new RealPearlData[5];	// 진주 가격 List
	[HideInInspector]
	public RealHeartData[] HeartDataList = new RealHeartData[5];	// 하트 가격 List
	[HideInInspector]
	public RealGoldData[] GoldDataList = new RealGoldData[5];		// 골드 가격 List

	// 편집기에서 변조되지 못하도록 Private Data List에 대입하는데 사용되는 Temp Data List
	public PearlData[] TempPearlDataList = new PearlData[5];	// 진주 가격 List
	public HeartData[] TempHeartDataList = new HeartData[5];	// 하트 가격 List
	public GoldData[] TempGoldDataList = new GoldData[5];		// 골드 가격 List
	
	void Start () 
	{	
		GameObject MainRootObject = GameObject.Find("MainRoot");
		
		// The loop count is fixed at five, so every Real and Temp array must hold at least five
		// non-null entries for the copy to complete.
		for(int iCount = 0; iCount < 5; iCount++)
		{
			// 편집기에서 변조되지 못하도록 Private Data List에 대입한다.
			PearlDataList[iCount].MainRootScript = MainRootObject.GetComponent<MainRoot>();
			// The MainRoot reference is set on the line above, before the first property write,
			// because each setter needs KeyCode to mask the value.
			PearlDataList[iCount].PearlPrice = TempPearlDataList[iCount].PearlPrice;
			PearlDataList[iCount].PurchasePearl = TempPearlDataList[iCount].PurchasePearl;
			PearlDataList[iCount].PearlGiftPoint = TempPearlDataList[iCount].PearlGiftPoint;
			
			HeartDataList[iCount].MainRootScript = MainRootObject.GetComponent<MainRoot>();
			HeartDataList[iCount].NeedPearl = TempHeartDataList[iCount].NeedPearl;
			HeartDataList[iCount].PurchaseHeart = TempHeartDataList[iCount].PurchaseHeart;
			HeartDataList[iCount].HeartGiftPoint = TempHeartDataList[iCount].HeartGiftPoint;
			
			GoldDataList[iCount].MainRootScript = MainRootObject.GetComponent<MainRoot>();
			GoldDataList[iCount].NeedPearl = TempGoldDataList[iCount].NeedPearl;
			GoldDataList[iCount].PurchaseGold = TempGoldDataList[iCount].PurchaseGold;
			GoldDataList[iCount].GoldGiftPoint = TempGoldDataList[iCount].GoldGiftPoint;
		}
	}

	void Update () 
	{
	}
}
