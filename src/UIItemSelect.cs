using UnityEngine;

//---------------------------------------------------------------------
// Item and booster selection before a round (skeleton: being written).
//---------------------------------------------------------------------
public class UIItemSelect : MonoBehaviour
{
	public enum ItemType
	{
		item_hint = 0,
		item_time,
		item_blue,
		item_fever,
		item_lineup,
		item_score,
		item_whistle,
	}

	public enum BoosterType
	{
		None = 0,
		TimePlus,
		LinkPlus,
		FeverStart,
		LineupStart,
		HintStart,
		DoubleScoreStart,
		Bomb,
		Whistle,
		ScorePlus,
		ExpPlus,
		GoldPlus,
	}

	[HideInInspector] public int[] GameItemSlot = new int[3] { -1, -1, -1 };
	[HideInInspector] public BoosterType GameBoosterType = BoosterType.None;
	[HideInInspector] public int BoosterAddItem = -1;
	[HideInInspector] public string strLabel = string.Empty;

	public void SetItemCount2(int nItem)
	{
	}

	public void SetBoosterBuy(int nStep)
	{
	}

	public void BoosetInfo()
	{
	}
}
