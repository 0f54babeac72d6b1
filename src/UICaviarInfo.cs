/*
 * Drives one caviar widget, shown either as an entry in the caviar list or as an inventory slot,
 * chosen by bCaviarList. Start reads the public fields, so whoever creates the widget must set
 * them first. Start then finds the managers and the child sprites by name, hides the overlays and
 * fills the widget from CaviarScript.DicCaviarDataList by CaviarID. Clicks go to UIInven: list
 * entries pass their caviar ID, unlocked slots their slot ID, and locked slots open a pearl unlock
 * prompt instead.
 */
using UnityEngine;

public class UICaviarInfo : MonoBehaviour 
{
	private GameGUIManager 		GUIManagerScript;
	private CaviarDataScript	CaviarScript;
	private UIInven				UIInvenScript;

	public 		CaviarInformation	CaviarInfo;
	/// <summary>
	/// -1 means no caviar; clicks act only when the ID is positive.
	/// </summary>
	public		int		CaviarID = -1;
	public 		int		SlotID = -1;

	/// <summary>
	/// Picks list mode over slot mode, both in Start and in OnCaviarClick.
	/// </summary>
	public		bool	bCaviarList = false;
	public		bool	bLocked = false;
	public		bool	bEquipped = false;
	public		bool	bSelected = false;
	public		bool	bOwned = false;
	/// <summary>
	/// Shows the new badge on the first SetCaviarInfo, then resets.
	/// </summary>
	public		bool	bNew = false;

	private		UISprite	CaviarSprite;
	private		UISprite	CaviarRankSprite;
	private		UISprite	CaviarNewSprite;
	private		UISprite	SelectedCaviarSprite;
	private		UISprite	CaviarSlotBackSprite;
	private		UISprite	CaviarOwnSprite;

	private		UILabel		CaviarNameLabel;

	// Use this for initialization
	void Start () 
	{
		GameObject GUIObject  = GameObject.Find("LinePangGUIManager");
		GUIManagerScript = GUIObject.GetComponent<GameGUIManager>();
		
		GameObject CaviarObject  = GameObject.Find("CaviarDataSettings");
		CaviarScript = CaviarObject.GetComponent<CaviarDataScript>();

		GameObject InvenObject  = GameObject.Find("InvenGUI");
		UIInvenScript = InvenObject.GetComponent<UIInven>();

		// Child sprites are matched by GameObject name; the overlays start hidden and are turned
		// on later only when their flag applies.
		UISprite[] Sprites = GetComponentsInChildren<UISprite>();
		for (int nSubCount = 0; nSubCount < Sprites.Length; ++nSubCount)
		{
			if (Sprites[nSubCount].name == "CaviarSprite")
			{
				CaviarSprite = Sprites[nSubCount];
			}
			else if (Sprites[nSubCount].name == "CaviarRankSprite")
			{
				CaviarRankSprite = Sprites[nSubCount];
				CaviarRankSprite.enabled = false;
			}
			else if (Sprites[nSubCount].name == "CaviarNewSprite")
			{
				CaviarNewSprite = Sprites[nSubCount];
				CaviarNewSprite.enabled = false;
			}
			else if (Sprites[nSubCount].name == "SelectedCaviarSprite")
			{
				SelectedCaviarSprite = Sprites[nSubCount];
				SelectedCaviarSprite.enabled = false;
			}
			else if (Sprites[nSubCount].name == "CaviarSlotBackSprite")
			{
				CaviarSlotBackSprite = Sprites[nSubCount];
			}
			else if (Sprites[nSubCount].name == "CaviarOwnSprite")
			{
				CaviarOwnSprite = Sprites[nSubCount];
				CaviarOwnSprite.enabled = false;
			}
		}

		UILabel[] Labels = GetComponentsInChildren<UILabel>();
		for (int nSubCount = 0; nSubCount < Labels.Length; ++nSubCount)
		{
			if (Labels[nSubCount].name == "CaviarNameLabel")
			{
				CaviarNameLabel = Labels[nSubCount];
			}
		}

		if (true == bCaviarList)
		{
			SetCaviarInfoList();
		}
		else
		{
			SetCaviarInfo();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void OnCaviarClick()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();

		if (true == bCaviarList)
		{
			if (0 < CaviarID)
			{
				UIInvenScript.SetCaviarInfoList(CaviarID);
			}
		}
		else
		{
			// A locked slot opens a yes/no popup of type PURCHASE_INVENSLOT whose text offers to
			// unlock it for 5 pearls.
			if (true == bLocked)
			{
				//캐비아 슬롯이 잠금 되어 있습니다.
				GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.PURCHASE_INVENSLOT, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "슬롯이 잠겨있습니다.\n진주 5개를 소모하여 해제하시겠습니까?");
			}
			else if (false == bLocked)
			{
				if (0 < CaviarID)
				{
					UIInvenScript.SetCaviarInfo(SlotID);
				}
			}
		}
	}
	
	public void SelectedCaviar(bool bSelect)
	{
		SelectedCaviarSprite.enabled = bSelect;
	}
	
	/// <summary>
	/// Selection and equipping share the same highlight sprite; only this method also records the
	/// state in bEquipped.
	/// </summary>
	public void EquippedCaviar(bool bEquip)
	{
		SelectedCaviarSprite.enabled = bEquip;
		bEquipped = bEquip;
	}
	
	/// <summary>
	/// List mode reads DicCaviarDataList without a key check, so CaviarID must be present. Caviar
	/// the data marks as unowned are drawn at 0.3 alpha; owned ones are drawn at full alpha on the
	/// petshop_charac_bg background.
	/// </summary>
	void SetCaviarInfoList()
	{
		CaviarSprite.spriteName = CaviarScript.DicCaviarDataList[CaviarID].CaviarTexture;
		CaviarNameLabel.text = CaviarScript.DicCaviarDataList[CaviarID].CaviarName;
		
		if (true == CaviarScript.DicCaviarDataList[CaviarID].CaviarOwned)
		{
			CaviarSprite.alpha = 1.0f;
			CaviarSlotBackSprite.alpha = 1.0f;
			CaviarSlotBackSprite.spriteName = "petshop_charac_bg";
		}
		else
		{
			CaviarSprite.alpha = 0.3f;
			CaviarSlotBackSprite.alpha = 1.0f;
		}

		// bOwned is the widget's own flag, separate from the data's CaviarOwned; it only adds the
		// own badge.
		if (true == bOwned)
		{
			CaviarOwnSprite.enabled = true;
		}
	}
	
	/// <summary>
	/// Slot mode: an unknown ID empties the slot, and a locked slot then overrides either case with
	/// a centred lock icon at its pixel size.
	/// </summary>
	void SetCaviarInfo()
	{
		if (CaviarScript.DicCaviarDataList.ContainsKey(CaviarID))
		{
			CaviarRankSprite.spriteName = CaviarScript.DicCaviarDataList[CaviarID].CaviarRankTexture;
			CaviarSprite.spriteName = CaviarScript.DicCaviarDataList[CaviarID].CaviarTexture;
			
			if (true == bNew)
			{
				CaviarNewSprite.enabled = true;
				bNew = false;
			}
			
			if (true == bEquipped)
			{
				SelectedCaviarSprite.enabled = true;
			}
		}
		else
		{
			CaviarSprite.enabled = false;
			CaviarRankSprite.enabled = false;
		}
		
		
		if (true == bLocked)
		{
			CaviarRankSprite.enabled = false;
			CaviarSprite.enabled = true;
			CaviarSprite.spriteName = "item_lock";
			CaviarSprite.transform.localPosition = Vector3.zero;
			CaviarSprite.MakePixelPerfect();
		}
	}
}
