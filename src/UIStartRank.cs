using UnityEngine;

//---------------------------------------------------------------------
// The lobby's start and ranking screen (skeleton: being written).
//---------------------------------------------------------------------
public class UIStartRank : MonoBehaviour
{
	public enum StartFlag
	{
		None = 0,
	}

	[HideInInspector] public StartFlag enStartFalg = StartFlag.None;
	[HideInInspector] public int nShopType;
	[HideInInspector] public bool bOnGift;
	[HideInInspector] public int DrawCurrentGift;
	[HideInInspector] public int DrawCurrentReward;
	[HideInInspector] public UISprite WhaleIconSprite;

	public void SetStartSpriteEnable(bool bEnable)
	{
	}

	public void SetMenuLabelSprite(string strSprite)
	{
	}

	public void SetHeartSprite()
	{
	}

	public void StartGiftPoint()
	{
	}

	public void SetGiftSprite(bool bEnable)
	{
	}

	public void SetCaviarCanel(int nSlot)
	{
	}

	public void SetStartRankPage()
	{
	}

	public void DestroyStartRankPage()
	{
	}
}
