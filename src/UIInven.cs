/*
 * Runs an inventory popup for items called caviar: a grid of owned slots, an info popup for one
 * slot with upgrade, sell and equip buttons, a collection list of every kind, and a timed gacha
 * draw. SetInvenPopupPage must run first, because it finds every widget by name and then builds
 * the grid. A purchase goes from OnPurchaseCaviarGold or OnPurchaseCaviarCash to SetGachaPopup and
 * OnGachaEnd, which start a 6-second timer; Update animates bubbles and lights until the timer
 * ends, then opens the BuyCaviar query popup. AddCaviar, SellCaviar and UpgradeCaviar change
 * CaviarDataScript's list and dictionaries and write comma-joined strings into MainRoot fields.
 * SelectedSlotID and ItemSelectSlotID carry the current selection between handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIInven : MonoBehaviour
{
	/// <summary>
	/// Slot id of the item shown in the info popup, or -1 for none. SetCaviarInfo sets it,
	/// DestroyInvenPopupPage resets it, and the upgrade, sell and equip handlers read it.
	/// </summary>
	public int SelectedSlotID = -1;
	private MainRoot MainRootScript;
	private GameDataManager DataManagerScript;
	private GameGUIManager GUIManagerScript;
	private SqlTableEditor SqlTableScript;
	private PuzzleManager PuzzleManagerScript;
	private UIStartRank UIStartRankScript;
	
	private CaviarDataScript CaviarScript;
	
	public GameObject InvenCaviarObject;
	private GameObject InvenPopupObject;
	private GameObject InvenGachaObject;
	private GameObject InvenObject;
	private GameObject CaviarInfoPopupObject;
	private GameObject GachaCaviarInfoPopupObject;
	private UISprite InvenPopupCollider;
	private UISprite CaviarInfoPopupCollider;
	private UISprite CaviarInfoSprite;
	private UISprite CaviarInfoRankSprite;
	private UISprite GachaLeftLightSprite;
	private UISprite GachaMiddleLightSprite;
	private UISprite GachaRightLightSprite;
	private UISprite GachaResultSprite;
	/// <summary>
	/// The ten bubbles shaken during a draw. The arrays under the next comment are indexed in
	/// parallel with this one, one entry per bubble.
	/// </summary>
	private UISprite[] GachaCaviarSprite = new UISprite[10];
	private UISprite GachaCaviarInfoSprite;
	private UISprite GachaCaviarInfoRankSprite;
	private UILabel CaviarGoldPriceLabel;
	private UILabel CaviarCashPriceLabel;
	private UILabel CaviarAbilityLabel;
	private UILabel CaviarUpgradePriceLabel;
	private UISprite CaviarLevelGaugeSprite;
	private UISprite GachaCaviarShine;
	public GameObject CaviarInfoListObject;
	private GameObject CaviarListObject;
	private GameObject CaviarListPopupObject;
	private UISprite CaviarListPopupCollider;
	private UISprite CaviarListSprite;
	
	private bool isCalculating = false;
	
	// 가챠가격
	private int CaviarGoldPrice = 0;
	private int CaviarCashPrice = 0;
	/// <summary>
	/// Picks the currency used by PurchaseCaviar. Both purchase buttons set it before their checks,
	/// so it always holds the choice of the button pressed last.
	/// </summary>
	public bool bPurchaseCash = false;
	public bool bEquipped = false;
	
	// 컨텐츠 정보 
	public List<CaviarObjectData> TotalCaviarList = new List<CaviarObjectData>();
	public List<CaviarObjectData> TotalCaviarContentList = new List<CaviarObjectData>();
	/// <summary>
	/// Owns the instantiated grid cells, keyed by grid index from 0 to MaxSlotCount-1. DestroyInven
	/// destroys every value and clears the map.
	/// </summary>
	public Dictionary<int,GameObject> CurrentCaviarObjectList = new Dictionary<int, GameObject>();
	public Dictionary<int,GameObject> CurrentCaviarContentObjectList = new Dictionary<int, GameObject>();
	
	// 캐비어 배치
	public CaviarSlotData[] EquippedCaviarID = new CaviarSlotData[3];
	
	// 캐비어 보유 목록
	public List<int> CaviarBookList = new List<int>();
	
	/// <summary>
	/// Slot id created by the most recent AddCaviar. SetGachaInfo and OnDestroyGachaPopup read it
	/// to show the drawn item.
	/// </summary>
	int GachaSlotID = 0;
	int GachaCaviarID = 0;
	
	bool bGachaStart = false;
	
	/// <summary>
	/// fGachaTime counts the draw down from 6 seconds. fGachaDelaySecond cycles from 1 toward 0 to
	/// drive the three-light chase, and fGachaSpeed scales how fast it falls.
	/// </summary>
	float fGachaTime = 0f;
	public float fGachaDelaySecond = 0f;
	float fGachaSpeed = 0f;
	float fMovingDelaySecond = 0f;
	
	bool bResultShown = false;
	
	// 가챠 캐비어 이동
	bool[] bCaviarMoving = new bool[10];
	bool[] bMovingStart = new bool[10];
	Vector3[] vecCaviarDir = new Vector3[10];
	Vector3 vecPrevCaviarDir = Vector3.zero;
	Vector3 vecCaviarTarget = Vector3.zero;
	bool[] bChangeDir = new bool[10];
	float[] fCaviarAngle = new float[10];
	
	public bool bUpgradeSuccess = false;
	
	/// <summary>
	/// Number of grid cells built. It starts at 20 in Start and SetInven can only raise it.
	/// </summary>
	int MaxSlotCount = 0;
	
	/// <summary>
	/// Equip position picked for the next equip or cancel. A value below 0 (DestroyInvenPopupPage
	/// sets -1) makes OnCaviarSelectClick fill positions in turn through CurrentSlotID.
	/// </summary>
	public int ItemSelectSlotID = 0;
	
	/// <summary>
	/// Next position for the in-turn equip. It wraps at MainRoot.CaviarSlotCount and is reset to 0
	/// by SetInvenPopupPage.
	/// </summary>
	int CurrentSlotID = 0;
	
	/// <summary>
	/// While true, Update spins GachaCaviarShine. SetGachaInfo turns it on and OnGachaPopupClose
	/// turns it off.
	/// </summary>
	bool bGachaShine = false;
	float fRotValue = 0f;
	
	/// <summary>
	/// Caches components from scene objects looked up by name and sets the fixed draw prices. If an
	/// object is missing, GameObject.Find returns null and the GetComponent call throws.
	/// </summary>
	void Start()
	{
		GameObject find = GameObject.Find("MainRoot");
		MainRootScript = find.GetComponent<MainRoot>();
		SqlTableScript = find.GetComponent<SqlTableEditor>();
		
		find = GameObject.Find("LinePangGUIManager");
		GUIManagerScript = find.GetComponent<GameGUIManager>();
		
		find = GameObject.Find("GameDataManager");
		DataManagerScript = find.GetComponent<GameDataManager>();
		
		find = GameObject.Find("PuzzleManager");
		PuzzleManagerScript = find.GetComponent<PuzzleManager>();
		
		find = GameObject.Find("CaviarDataSettings");
		CaviarScript = find.GetComponent<CaviarDataScript>();
		
		find = GameObject.Find("StartRankGUI");
		UIStartRankScript = find.GetComponent<UIStartRank>();
		
		CaviarGoldPrice = 3000;
		CaviarCashPrice = 20;
		
		// Empties every equip position and locks all but the first. SetCaviarSlot later unlocks
		// positions to match MainRoot.CaviarSlotCount.
		for(int i = 0; i < EquippedCaviarID.Length; i++)
		{
			EquippedCaviarID[i].nSlotID = -1;
			
			if(i > 0)
				EquippedCaviarID[i].bLock = true;
		}
		
		MaxSlotCount = 20;
	}
	
	void Update()
	{
		// Turns the shine 40 degrees per second, clockwise because the angle falls. Below 0 it
		// wraps to 360. At 60 fps that is about 0.67 degrees a frame, so a full turn takes 9
		// seconds.
		if(bGachaShine == true)
		{
			float fDeltaTime = Time.smoothDeltaTime;
			fRotValue -= 40f * fDeltaTime;
			
			if(fRotValue >= 360f)
				fRotValue = 360f;
			else if(fRotValue < 0f)
				fRotValue = 360f;
			
			Quaternion quat = Quaternion.Euler(0f, 0f, fRotValue);
			GachaCaviarShine.transform.localRotation = quat;
		}
		
		// Draw countdown. It runs only between OnGachaEnd and expiry.
		if(bGachaStart == true)
		{
			fGachaTime -= Time.smoothDeltaTime;
			
			// When time runs out, the BuyCaviar query popup opens and all lights go off. Clearing
			// bGachaStart here also skips the light chase below in this same frame.
			if(fGachaTime < 0f)
			{
				GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.BuyCaviar);
				
				bGachaStart = false;
				
				fGachaDelaySecond = 1f;
				GachaLeftLightSprite.enabled = false;
				GachaMiddleLightSprite.enabled = false;
				GachaRightLightSprite.enabled = false;
			}
			else
			{
				// 가챠 섞는 효과
				fGachaSpeed = 6f - fGachaTime;
				
				// The shake speeds up as the draw runs: fGachaSpeed = 6 - fGachaTime is 0 at the
				// start and 2 with 4 s left. Bubbles step only once more than 0.01 s has built up,
				// which at 60 fps is every frame.
				fMovingDelaySecond += Time.smoothDeltaTime;
				
				if(fMovingDelaySecond > 0.01f)
				{
					fMovingDelaySecond = 0f;
					
					for(int i = 0; i < GachaCaviarSprite.Length; i++)
					{
						CaviarMoving(i);
					}
				}
				
				// bResultShown makes the result bubble pop out only once per draw, when 1.5 s remain. The
				// looping draw sound is set to stop at the end of its current loop.
				if(fGachaTime < 1.5f && bResultShown == false)
				{
					GUISound SoundScript = GameObject.Find("GUISound").GetComponent<GUISound>();
					SoundScript.audioSource.loop = false;
					bResultShown = true;
					GachaResultSprite.spriteName = "gacha_bubble" + Random.Range(1, 4).ToString();
					GachaResultSprite.enabled = true;
					TweenScale tween = TweenScale.Begin(GachaResultSprite.gameObject, 0.15f, new Vector3(0.3f, 0.3f, 0f));
					tween.method = UITweener.Method.EaseIn;
					TweenPosition tween2 = TweenPosition.Begin(GachaResultSprite.gameObject, 0.15f, new Vector3(0f, -250f, 0f));
					tween2.method = UITweener.Method.EaseIn;
					tween2.AddOnFinished(new EventDelegate(OnGachaCaviarMove));
					
				}
			}
				
			// The light chase. fGachaDelaySecond falls by delta times speed. From 1 down to 0.66
			// the left light shows, down to 0.33 the middle one, then the right one, and below 0
			// it resets to 1. With speed 3, one full cycle lasts a third of a second.
			if(bGachaStart)
			{
				fGachaDelaySecond -= Time.smoothDeltaTime * fGachaSpeed;
				
				if(fGachaDelaySecond < 0f)
				{
					fGachaDelaySecond = 1f;
				}
				else if(fGachaDelaySecond < 0.33f)
				{
					GachaMiddleLightSprite.enabled = false;
					GachaRightLightSprite.enabled = true;
					
				}
				else if(fGachaDelaySecond < 0.66f)
				{
					GachaLeftLightSprite.enabled = false;
					GachaMiddleLightSprite.enabled = true;
				}
				else if(fGachaDelaySecond < 1f)
				{
					GachaRightLightSprite.enabled = false;
					GachaLeftLightSprite.enabled = true;
				}
				
				
			}
		}
	}
	
	/// <summary>
	/// Second phase of the result bubble. The first tween takes 0.15 s to reach y -250 at scale
	/// 0.3; this one takes 1.35 s to reach y 20 at full scale, so the bubble lands near when the
	/// 1.5 s left at pop-out run out. The callback is removed first, because TweenPosition.Begin
	/// reuses the same component and would call this again at the end.
	/// </summary>
	public void OnGachaCaviarMove()
	{
		GachaResultSprite.gameObject.GetComponent<TweenPosition>().RemoveOnFinished(new EventDelegate(OnGachaCaviarMove));
		TweenPosition tween = TweenPosition.Begin(GachaResultSprite.gameObject, 1.35f, new Vector3(0f, 20f, 0f));
		tween.method = UITweener.Method.EaseOut;
		TweenScale tween2 = TweenScale.Begin(GachaResultSprite.gameObject, 1.35f, new Vector3(1f, 1f, 0f));
		tween2.method = UITweener.Method.BounceOut;
	}
	
	/// <summary>
	/// Shows the drawn item. GachaSlotID is the slot AddCaviar just created; the item id is looked up
	/// through that slot. If no slot matches, CaviarID stays 0.
	/// </summary>
	public void SetGachaInfo()
	{
		MainRootScript.PlayBGM(true, 0.4f);
		
		GachaCaviarInfoPopupObject.SetActive(true);
		GachaCaviarShine.enabled = true;
		bGachaShine = true;
		
		int CaviarID = 0;
		foreach(CaviarInformation Data in CaviarScript.CaviarInformationList)
		{
			if(GachaSlotID == Data.CaviarSlotID)
			{
				CaviarID = Data.CaviarID;
				break;
			}
		}
		
		// Rank picks the sound. Ranks c, b and a play rank sounds 1 to 3 plus a voice clip. Any
		// other rank, such as the s rank a cash draw can give, plays sound 3 with no voice.
		if(CaviarScript.DicCaviarDataList[CaviarID].CaviarRank == "c")
		{
			GameObject.Find("GUISound").GetComponent<GUISound>().GachaRankSound1();
			
			GameObject.Find("GUIVoiceSound").GetComponent<GUIVoiceSound>().InGameComboSound(0);
		}
		else if(CaviarScript.DicCaviarDataList[CaviarID].CaviarRank == "b")
		{
			GameObject.Find("GUISound").GetComponent<GUISound>().GachaRankSound2();
			
			GameObject.Find("GUIVoiceSound").GetComponent<GUIVoiceSound>().InGameComboSound(0);
		}
		else if(CaviarScript.DicCaviarDataList[CaviarID].CaviarRank == "a")
		{
			GameObject.Find("GUISound").GetComponent<GUISound>().GachaRankSound3();
			
			GameObject.Find("GUIVoiceSound").GetComponent<GUIVoiceSound>().InGameComboSound(0);
		}
		else
		{
			GameObject.Find("GUISound").GetComponent<GUISound>().GachaRankSound3();
		}
			
		GachaCaviarInfoSprite.spriteName = CaviarScript.DicCaviarDataList[CaviarID].CaviarTexture;
		GachaCaviarInfoRankSprite.spriteName = CaviarScript.DicCaviarDataList[CaviarID].CaviarRankTexture;
		
		TweenScale tween = TweenScale.Begin(GachaCaviarInfoPopupObject, 0.15f, Vector3.one);
		tween.method = UITweener.Method.EaseOut;
		
	}
	
	/// <summary>
	/// Each bubble alternates between two phases. In the start phase it picks a heading. In the
	/// moving phase it steps 15 units per call along that heading until the next step would leave
	/// the radius-140 circle around the origin. After such a step, the next call flags a new start
	/// and the call after that picks a new heading.
	/// </summary>
	public void CaviarMoving(int bubble)
	{
		if(bMovingStart[bubble] == true)
		{
			bool bRetry = true;
			while(bRetry)
			{
				bRetry = false;
				bCaviarMoving[bubble] = true;
				bMovingStart[bubble] = false;
				
				// The first heading is an integer from 0 to 359. Later headings reverse the last
				// one and turn it back 45 to 90 degrees. Example: 30 becomes 210, then a random
				// value from 120 to 165. A heading of exactly 0 is treated as a first pick again.
				if(fCaviarAngle[bubble] > 0f)
				{
					fCaviarAngle[bubble] += 180f;
					if(fCaviarAngle[bubble] >= 360f)
						fCaviarAngle[bubble] -= 360f;
					
					fCaviarAngle[bubble] = Random.Range(fCaviarAngle[bubble] - 90f, fCaviarAngle[bubble] - 45f);
				}
				else
				{
					fCaviarAngle[bubble] = Random.Range(0, 360);
				}
				
				// The target lies on the circle at the chosen angle, so the step is radial: a unit
				// vector from the origin scaled to 15.
				float radius = 140f;
				
				vecCaviarTarget.x = radius * Mathf.Cos((fCaviarAngle[bubble] * Mathf.PI) / 180);
				vecCaviarTarget.y = radius * Mathf.Sin((fCaviarAngle[bubble] * Mathf.PI) / 180);
				
				vecCaviarDir[bubble] = vecCaviarTarget - Vector3.zero;
				
				
				vecCaviarDir[bubble].Normalize();
				vecCaviarDir[bubble] *= 15f;
				bChangeDir[bubble] = false;
				
				Vector3 vecVector = this.GachaCaviarSprite[bubble].transform.localPosition;
				vecVector.x += vecCaviarDir[bubble].x;
				vecVector.y += vecCaviarDir[bubble].y;
				float magnitude = (vecVector - Vector3.zero).magnitude;
				// If the first step would already leave the circle, another heading is drawn. This
				// check does not move the sprite; the moving block below makes the first real step
				// in the same call.
				if(magnitude > 140f)
				{
					vecVector.x -= vecCaviarDir[bubble].x;
					vecVector.y -= vecCaviarDir[bubble].y;
					bRetry = true;
				}
			}
		}
		
		// A step that would pass radius 140 is undone and flags bChangeDir, so the bubble stays
		// put until it gets a new heading.
		if(bCaviarMoving[bubble] == true)
		{
			Vector3 vecVector = this.GachaCaviarSprite[bubble].transform.localPosition;
			
			if(bChangeDir[bubble] == false)
			{
				vecVector.x += vecCaviarDir[bubble].x;
				vecVector.y += vecCaviarDir[bubble].y;
				
				float magnitude = (vecVector - Vector3.zero).magnitude;
				
				if(magnitude > 140f)
				{
					vecVector.x -= vecCaviarDir[bubble].x;
					vecVector.y -= vecCaviarDir[bubble].y;
					bChangeDir[bubble] = true;
				}
				
				this.GachaCaviarSprite[bubble].transform.localPosition = vecVector;
				
				
			}
			else
			{
				// Handing back to the start phase means the next call picks a fresh heading.
				bCaviarMoving[bubble] = false;
				bMovingStart[bubble] = true;
			}
		}
	}
	
	/// <summary>
	/// Adds one item to the inventory, gives it a new slot id, and rebuilds the three slot, id and
	/// level strings plus the owned-kinds string in MainRoot. CaviarNew lets SetGUIInvenList mark
	/// the item once.
	/// </summary>
	public void AddCaviar(int AddCaviarID)
	{
		CaviarInformation temp = new CaviarInformation();
		temp.CaviarID = AddCaviarID;
		temp.CaviarNew = true;
		GachaCaviarID = AddCaviarID;
		
		int CaviarMaxSlotID = 0;
		
		// The new slot id is the largest existing id plus 1, or 0 for an empty list. Example:
		// slots {0, 2, 5} give 6, so gaps left by sales are never reused.
		if(CaviarScript.CaviarInformationList.Count > 0)
		{
			foreach(CaviarInformation Data in CaviarScript.CaviarInformationList)
			{
				if(CaviarMaxSlotID < Data.CaviarSlotID)
					CaviarMaxSlotID = Data.CaviarSlotID;
			}
			CaviarMaxSlotID++;
		}
		
		temp.CaviarSlotID = CaviarMaxSlotID;
		temp.CaviarLevel = 0;
		
		CaviarScript.CaviarInformationList.Add(temp);
		CaviarScript.DicCaviarInformationList.Add(CaviarMaxSlotID, temp);
		
		// After sorting by CaviarSlotComparer, the three strings are built in list order as
		// parallel columns. Example: slot 0 with id 4 at level 1 and slot 1 with id 7 at level 0
		// give "0,1", "4,7" and "1,0".
		CaviarScript.CaviarInformationList.Sort(new CaviarSlotComparer());
		
		int index = 0;
		string Slot = string.Empty;
		string CaviarID = string.Empty;
		string CaviarLevel = string.Empty;
		foreach(CaviarInformation Data in CaviarScript.CaviarInformationList)
		{
			Slot += Data.CaviarSlotID;
			CaviarID += Data.CaviarID;
			CaviarLevel += Data.CaviarLevel;
			if(CaviarMaxSlotID == Data.CaviarSlotID)
			{
				GachaSlotID = Data.CaviarSlotID;
			}
			
			if(index+1 < CaviarScript.CaviarInformationList.Count)
			{
				Slot += ",";
				CaviarID += ",";
				CaviarLevel += ",";
			}
			index++;
		}
		
		
		// The owned-kinds list is rebuilt from every dictionary entry whose CaviarOwned flag is
		// set. The new kind is flagged first only if the dictionary has its id.
		CaviarBookList.Clear();

		if(CaviarScript.DicCaviarDataList.ContainsKey(AddCaviarID))
			CaviarScript.DicCaviarDataList[AddCaviarID].CaviarOwned = true;

		
		string List = string.Empty;
		foreach(KeyValuePair<int, CaviarCollectData> Data in CaviarScript.DicCaviarDataList)
		{
			if(Data.Value.CaviarOwned == true)
				CaviarBookList.Add(Data.Value.CaviarID);
		}		

		
		index = 0;
		foreach(int Data in CaviarBookList)
		{
			List += Data;
			if(index + 1 < CaviarBookList.Count)
			{
				List += ",";
			}
			index++;
		}
		
		// 서버 동기화
		MainRootScript.CaviarSlotID = Slot;
		MainRootScript.CaviarID = CaviarID;
		MainRootScript.CaviarLevel = CaviarLevel;
		MainRootScript.CaviarBookList = List;
	}
	
	/// <summary>
	/// Charges the price and rolls a rank. Balance and free slots are checked earlier, in
	/// OnPurchaseCaviarGold and OnPurchaseCaviarCash.
	/// </summary>
	public void PurchaseCaviar()
	{
		// Prob is uniform over 0 to 99. Cash gives b for 0 to 69 (70%), a for 70 to 89 (20%) and s
		// for 90 to 99 (10%). Gold gives a for 0 to 79 (80%) and c for the rest (20%).
		int Prob = UnityEngine.Random.Range(0, 100);
		int CaviarID = 0;
		if(bPurchaseCash)
		{
			MainRootScript.TotalCash -= CaviarCashPrice;
			
			// 확률
			if(Prob < 70)
				CaviarID = CaviarScript.GetCaviarID("b");
			else if(Prob < 90)
				CaviarID = CaviarScript.GetCaviarID("a");
			else
				CaviarID = CaviarScript.GetCaviarID("s");
			
		}
		else
		{
			MainRootScript.TotalGold -= CaviarGoldPrice;
			
			// 확률
			if(Prob < 80)
				CaviarID = CaviarScript.GetCaviarID("a");
			else
				CaviarID = CaviarScript.GetCaviarID("c");
			
		}
		
		AddCaviar(CaviarID);
	}
	
	/// <summary>
	/// Tries to raise the selected slot's level by one, using the price and chance stored for the
	/// next level.
	/// </summary>
	public void UpgradeCaviar()
	{
		int CaviarID = CaviarScript.DicCaviarInformationList[SelectedSlotID].CaviarID;
		CaviarCollectData CaviarData = CaviarScript.DicCaviarDataList[CaviarID];
		
		// 캐비어 정보
		int CurrentLevel = CaviarScript.DicCaviarInformationList[SelectedSlotID].CaviarLevel;
		
		// 업그레이드 정보
		int UpgradeLevel = CurrentLevel + 1;
		
		int UpgradePrice = CaviarData.CaviarUpgradeList[UpgradeLevel].UpgradePrice;
		int UpgradeProb = CaviarData.CaviarUpgradeList[UpgradeLevel].UprgadeProb;
		
		int Prob = UnityEngine.Random.Range(0, 100);
		
		// Gold is paid whether or not the roll succeeds.
		MainRootScript.TotalGold -= UpgradePrice;
		
		// Success when the 0 to 99 roll is below the stored chance. A chance of 30 succeeds on 0
		// to 29, which is 30%. bUpgradeSuccess keeps the outcome for other code to read.
		if(Prob < UpgradeProb)
		{
			foreach(CaviarInformation Data in CaviarScript.CaviarInformationList)
			{
				if(SelectedSlotID == Data.CaviarSlotID)
				{	
					Data.CaviarLevel++;
				}
			}
			
			bUpgradeSuccess = true;
		}
		else
		{
			bUpgradeSuccess = false;
		}
		
		// Only the level string is rebuilt, in the current list order, so it stays aligned with
		// the slot and id strings from the last sort.
		int index = 0;
		string level = string.Empty;
		foreach(CaviarInformation Data in CaviarScript.CaviarInformationList)
		{
			level += Data.CaviarLevel;
			if(index+1 < CaviarScript.CaviarInformationList.Count)
			{
				level += ",";
			}
			
			index++;
		}
		
		MainRootScript.CaviarLevel = level;
	}

	/// <summary>
	/// Checks gold before an upgrade. If gold is short, it plays the cancel sound, offers the gold
	/// shop and returns false. Otherwise it plays the purchase sound, opens the UpgradeCaviar query
	/// popup and returns true.
	/// </summary>
	public bool PurchaseCaviarState()
	{
		int CaviarID = CaviarScript.DicCaviarInformationList[SelectedSlotID].CaviarID;
		CaviarCollectData CaviarData = CaviarScript.DicCaviarDataList[CaviarID];
		
		int CurrentLevel = CaviarScript.DicCaviarInformationList[SelectedSlotID].CaviarLevel;
		
		int UpgradeGold = CaviarData.CaviarUpgradeList[CurrentLevel + 1].UpgradePrice;
	
		if(MainRootScript.TotalGold < UpgradeGold)
		{
			GameObject find = GameObject.Find("GUISound");
			GUISound SoundScript = find.GetComponent<GUISound>();
			SoundScript.InGameBubbleCancelSound();
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_GOLDSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0,  "골드가 부족해요. 골드 구매 창으로 이동하실래요?");
			
			return false;
		}
		
		GameObject find2 = GameObject.Find("GUISound");
		GUISound SoundScript2 = find2.GetComponent<GUISound>();
		SoundScript2.UIPurchaseSound();
		GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.UpgradeCaviar);
				
		return true;
	}
	
	/// <summary>
	/// Removes the selected slot from both the list and the dictionary, pays out, and rebuilds the
	/// three MainRoot strings. The owned-kinds string is left as it is.
	/// </summary>
	public void SellCaviar()
	{
		for(int i = 0; i < CaviarScript.CaviarInformationList.Count; i++)
		{
			if(SelectedSlotID == CaviarScript.CaviarInformationList[i].CaviarSlotID)
			{
				int Level = CaviarScript.DicCaviarInformationList[SelectedSlotID].CaviarLevel;
				// Sale price = base price * (1 + 0.2 * level), cut down to an int. Example: base
				// 1000 at level 3 gives 1600. OnCaviarSellClick uses the same formula, so the
				// shown price matches the payout.
				int SellPrice = (int)(CaviarScript.DicCaviarDataList[CaviarScript.CaviarInformationList[i].CaviarID].CaviarPrice * (1f + 0.2f * Level));
				MainRootScript.TotalGold += SellPrice;
				CaviarScript.CaviarInformationList.RemoveAt(i);
				CaviarScript.DicCaviarInformationList.Remove(SelectedSlotID);
				break;
			}
		}
		
		CaviarScript.CaviarInformationList.Sort(new CaviarSlotComparer());
		
		int index = 0;
		string Slot = string.Empty;
		string CaviarID = string.Empty;
		string CaviarLevel = string.Empty;
		foreach(CaviarInformation Data in CaviarScript.CaviarInformationList)
		{
			Slot += Data.CaviarSlotID;
			CaviarID += Data.CaviarID;
			CaviarLevel += Data.CaviarLevel;
			
			if(index+1 < CaviarScript.CaviarInformationList.Count)
			{
				Slot += ",";
				CaviarID += ",";
				CaviarLevel += ",";
			}
			index++;
		}
		
		
		
		// 서버 동기화
		MainRootScript.CaviarSlotID = Slot;
		MainRootScript.CaviarID = CaviarID;
		MainRootScript.CaviarLevel = CaviarLevel;
	}
	
	/// <summary>
	/// Checks run in order: a full inventory comes first, then the gold balance. Only when both
	/// pass does the draw popup open.
	/// </summary>
	public void OnPurchaseCaviarGold()
	{
		GameObject find = GameObject.Find("GUISound");
		GUISound SoundScript = find.GetComponent<GUISound>();
		SoundScript.UIButtonSound();
		
		bPurchaseCash = false;
		
		if(CaviarScript.CaviarInformationList.Count >= MainRootScript.CurrentSlotCount)
		{
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, "슬롯이 부족합니다.");
		}
		else if(MainRootScript.TotalGold < CaviarGoldPrice)
		{
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_GOLDSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0,  "골드가 부족해요. 골드 구매 창으로 이동하실래요?");
		}
		else
		{
			SetGachaPopup();
		}
	}
	
	/// <summary>
	/// Same checks as the gold button, but against cash and the cash price, and a shortfall points
	/// to the cash shop.
	/// </summary>
	public void OnPurchaseCaviarCash()
	{
		GameObject find = GameObject.Find("GUISound");
		GUISound SoundScript = find.GetComponent<GUISound>();
		SoundScript.UIButtonSound();
		
		bPurchaseCash = true;
		
		if(CaviarScript.CaviarInformationList.Count >= MainRootScript.CurrentSlotCount)
		{
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, "슬롯이 부족합니다.");
		}
		else if(MainRootScript.TotalCash < CaviarCashPrice)
		{
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.MOVE_CASHSHOP, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "진주가 부족해요. 진주 구매 창으로 이동하실래요?");
		}
		else
		{
			SetGachaPopup();
		}
	}
	
	/// <summary>
	/// Plays a press animation on the list button and opens the list when that tween finishes.
	/// </summary>
	public void OnCaviarListClick()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		
		TweenPosition tween = TweenPosition.Begin(CaviarListSprite.gameObject, 0.2f, new Vector3(0f, -40f, 0f));
		tween.method = UITweener.Method.EaseOut;
		tween.AddOnFinished(new EventDelegate(OpenCaviarList));
	}
	
	public void OpenCaviarList()
	{
		// Removes this callback so later tweens on the same sprite do not reopen the list.
		CaviarListSprite.GetComponent<UITweener>().RemoveOnFinished(new EventDelegate(OpenCaviarList));
		TweenPosition tween = TweenPosition.Begin(CaviarListSprite.gameObject, 0.2f, Vector3.zero);
		tween.method = UITweener.Method.EaseOut;
		
		TweenScale SecondTween = TweenScale.Begin(CaviarListPopupObject, 0.15f, Vector3.one);
		SecondTween.method = UITweener.Method.EaseOut;
		
		// The collider sprite and its collider stay on only while the list is open;
		// OnCaviarListClose turns both off.
		CaviarListPopupCollider.enabled = true;
		CaviarListPopupCollider.collider.enabled = true;
		
		SetCaviarList();
	}
		
	public void OnCaviarListClose()
	{
		TweenScale tween = TweenScale.Begin(CaviarListPopupObject, 0.15f, Vector3.zero);
		tween.method = UITweener.Method.EaseOut;
		
		CaviarListPopupCollider.enabled = false;
		CaviarListPopupCollider.collider.enabled = false;
		
		DestroyCaviarList();
	}
	
	public void OnCaviarInfoClose()
	{
		TweenScale tween = TweenScale.Begin(CaviarInfoPopupObject, 0.15f, Vector3.zero);
		tween.method = UITweener.Method.EaseOut;
		
		CaviarInfoPopupCollider.enabled = false;
		CaviarInfoPopupCollider.collider.enabled = false;
	}
	
	/// <summary>
	/// Builds the upgrade confirmation: the chance in yellow, then each ability's current value and
	/// next-level value in green. Abilities are paired by index between the current and next level.
	/// At the last level it shows a plain message instead.
	/// </summary>
	public void OnCaviarUpgradeClick()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		
		// 팝업창
		string strMsg = string.Empty;
		
		int CaviarID = CaviarScript.DicCaviarInformationList[SelectedSlotID].CaviarID;
		CaviarCollectData CaviarData = CaviarScript.DicCaviarDataList[CaviarID];
		
		// 캐비어 정보
		int CurrentLevel = CaviarScript.DicCaviarInformationList[SelectedSlotID].CaviarLevel;
		
		// 업그레이드 정보
		int UpgradeLevel = CurrentLevel + 1;

		// The price is read only when a next level exists. At the last level it falls back to 0
		// and the else branch runs.
		int UpgradePrice = UpgradeLevel < CaviarData.CaviarUpgradeList.Length ? CaviarData.CaviarUpgradeList[UpgradeLevel].UpgradePrice : 0;
		
		if(UpgradeLevel < CaviarData.CaviarUpgradeList.Length)
		{
			strMsg = "캐비어를 강화하시겠습니까?\n";
			strMsg += ChangeHexColor(237, 195, 15, "(강화확률 " + CaviarData.CaviarUpgradeList[UpgradeLevel].UprgadeProb + "%)") + "\n";
			for(int i = 0; i < CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList.Length; i++)
			{
				strMsg += CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList[i].AbilityName + " ";
				strMsg += ChangeHexColor(13, 195, 35, AbilityUnit(CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList[i])) + " -> ";
				strMsg += ChangeHexColor(13, 195, 35, AbilityUnit(CaviarData.CaviarUpgradeList[CurrentLevel + 1].CaviarAbilityDataList[i]));
				strMsg += AbilityUnitComment(CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList[i]);
				if(i+1 < CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList.Length)
					strMsg += "\n";
			}
			
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.UPGRADE_CAVIAR, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, UpgradePrice, strMsg);
		}
		else	
		{
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, "더이상 강화하실 수 없습니다.");
		}
		
	}
	
	public void OnCaviarUpgradePress()
	{
		GameObject ImageBtn = GameObject.Find("CaviarUpgradeObject");
		TweenScale tween = TweenScale.Begin(ImageBtn, 0.15f, new Vector3(0.85f, 0.85f, 0f));
		tween.method = UITweener.Method.EaseOut;
	}
	
	public void OnCaviarUpgradeRelease()
	{
		GameObject ImageBtn = GameObject.Find("CaviarUpgradeObject");
		TweenScale tween = TweenScale.Begin(ImageBtn, 0.3f, Vector3.one);
		tween.method = UITweener.Method.BounceIn;
	}
	
	/// <summary>
	/// Equips the selected slot, sends the new layout through the EquipCaviar query, rebuilds the
	/// grid and closes the info popup.
	/// </summary>
	public void OnCaviarSelectClick()
	{
		if(ItemSelectSlotID >= 0) 
		{
			EquippedCaviarID[ItemSelectSlotID].nSlotID = SelectedSlotID;
		}
		else 
		{
			// With no chosen position, positions fill in turn. Example: with CaviarSlotCount 2 the
			// order is 0, 1, 0, 1 and so on.
			EquippedCaviarID[CurrentSlotID].nSlotID = SelectedSlotID;
			
			CurrentSlotID++;
			if(CurrentSlotID >= MainRootScript.CaviarSlotCount)
				CurrentSlotID = 0;
		}
		
		// Serialized as three comma-joined slot ids with -1 for empty, for example "3,-1,-1".
		string caviarEquipped = string.Empty;
		for(int i = 0; i < EquippedCaviarID.Length; i++)
		{		
			caviarEquipped += EquippedCaviarID[i].nSlotID.ToString();
			if(i+1 < EquippedCaviarID.Length)
			{
				caviarEquipped += ",";
			}
		}
		MainRootScript.EquippedCaviar = caviarEquipped;
		
		GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.EquipCaviar);
		
		SetInven();
		
		OnCaviarInfoClose();
	}
	
	public void OnCaviarSelectPress()
	{
		GameObject CaviarImageBtn = GameObject.Find("CaviarSelectObject");
		TweenScale tween = TweenScale.Begin(CaviarImageBtn, 0.15f, new Vector3(0.75f, 0.75f, 0f));
		tween.method = UITweener.Method.EaseOut;
	}
	
	public void OnCaviarSelectRelease()
	{
		GameObject CaviarImageBtn = GameObject.Find("CaviarSelectObject");
		TweenScale tween = TweenScale.Begin(CaviarImageBtn, 0.3f, Vector3.one * 0.9f);
		tween.method = UITweener.Method.BounceIn;
	}
	
	public void OnCaviarSellClick()
	{
		// Equipped items cannot be sold. Any match ends the click with a message.
		for(int i = 0; i < EquippedCaviarID.Length; i++)
		{
			if(EquippedCaviarID[i].nSlotID == SelectedSlotID)
			{
				GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.DEFAULT_MESSAGE, UIMessagePopup.PopupStyle.POPUP_OK, 0, 0, "장착된 캐비어는 판매하실 수 없습니다.");
				return;
			}
		}
		
		string strMsg = string.Empty;
		int SellPrice = 0;
		// If no slot matches, the popup opens with price 0 and an empty message.
		foreach(CaviarInformation Data in CaviarScript.CaviarInformationList)
		{
			if(SelectedSlotID == Data.CaviarSlotID)
			{
				int Level = Data.CaviarLevel;
				SellPrice = (int)(CaviarScript.DicCaviarDataList[Data.CaviarID].CaviarPrice * (1f + 0.2f * Level));
				strMsg = "캐비어를 판매하시겠습니까?";
				break;
			}
		}
		GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.SELL_CAVIAR, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, SellPrice, strMsg);
	}
	
	public void OnCaviarSellPress()
	{
		GameObject ImageBtn = GameObject.Find("CaviarSellObject");
		TweenScale tween = TweenScale.Begin(ImageBtn, 0.15f, new Vector3(0.75f, 0.75f, 0f));
		tween.method = UITweener.Method.EaseOut;
	}
	
	public void OnCaviarSellRelease()
	{
		GameObject ImageBtn = GameObject.Find("CaviarSellObject");
		TweenScale tween = TweenScale.Begin(ImageBtn, 0.3f, Vector3.one * 0.9f);
		tween.method = UITweener.Method.BounceIn;
	}
	
	/// <summary>
	/// Stops the shine, shrinks both gacha popups, and calls OnDestroyGachaPopup once the gacha
	/// panel's tween ends.
	/// </summary>
	public void OnGachaPopupClose()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().InGameBubbleCancelSound();
		
		bGachaShine = false;
		GachaCaviarShine.enabled = false;
		TweenScale tween2 = TweenScale.Begin(GachaCaviarInfoPopupObject, 0.15f, Vector3.zero);
		tween2.method = UITweener.Method.EaseOut;
		
		TweenScale tween = TweenScale.Begin(InvenGachaObject, 0.15f, Vector3.zero);
		tween.method = UITweener.Method.EaseOut;
		tween.AddOnFinished(new EventDelegate(OnDestroyGachaPopup));
	}
	
	public void OnPopupClose()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().InGameBubbleCancelSound();
		
		TweenScale tween = TweenScale.Begin(InvenPopupObject, 0.15f, Vector3.zero);
		tween.method = UITweener.Method.EaseOut;
		// This tween uses the receiver-and-method-name callback, so renaming OnDestroyInvenPopup
		// would silently stop the close from finishing.
		tween.eventReceiver = this.gameObject;
		tween.callWhenFinished = "OnDestroyInvenPopup";
	}
	
	public void OnDestroyInvenPopup()
	{
		GUIManagerScript.OnDestroyInvenPopup();
	}
	
	/// <summary>
	/// Both helpers throw if no object has the given name.
	/// </summary>
	private UISprite GetSpriteObjectComponent(string ObjectName)
	{
		return GameObject.Find(ObjectName).GetComponent<UISprite>();
	}
	
	private UILabel GetLabelObjectComponent(string ObjectName)
	{
		return GameObject.Find(ObjectName).GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Clears the selection and the widget references, then destroys the grid. Until set again,
	/// ItemSelectSlotID is -1, so equips fill positions in turn.
	/// </summary>
	public void DestroyInvenPopupPage()
	{
		ItemSelectSlotID = -1;
		SelectedSlotID = -1;
		
		InvenPopupObject = null;
		InvenObject = null;
		CaviarInfoPopupObject = null;
		CaviarInfoSprite = null;
		CaviarInfoRankSprite = null;
		
		DestroyInven();
	}
	
	public void SetGachaPopup()
	{
		InvenPopupObject.SetActive(false);
		InvenGachaObject.SetActive(true);
		// The backing collider is fully opaque while the draw shows. OnDestroyGachaPopup sets its
		// earlier alpha back.
		InvenPopupCollider.alpha = 1f;
		
		InvenGachaObject.transform.localPosition = Vector3.zero;
		
		TweenScale tween = TweenScale.Begin(InvenGachaObject, 0.15f, Vector3.one);
		tween.method = UITweener.Method.EaseOut;
		tween.AddOnFinished(new EventDelegate(OnGachaEnd));
	}
	
	/// <summary>
	/// Starts the draw once the gacha panel has grown in. It fades the music and loops the draw
	/// sound; Update turns the loop off with 1.5 s left.
	/// </summary>
	public void OnGachaEnd()
	{
		// Removes this callback so later scale tweens on the panel, such as the close, do not
		// restart the draw.
		InvenGachaObject.GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(OnGachaEnd));
		MainRootScript.SetFadeOutBGM(0.1f);
		
		GUISound SoundScript = GameObject.Find("GUISound").GetComponent<GUISound>();
		SoundScript.GachaSound();
		
		SoundScript.audioSource.loop = true;
		
		
		fGachaTime = 6f;
		bResultShown = false;
		bGachaStart = true;
		
		// Resetting each angle to 0 makes every bubble draw a fresh random heading on its first
		// step.
		for(int i = 0; i < GachaCaviarSprite.Length; i++)
		{
			bCaviarMoving[i] = false;
			bMovingStart[i] = true;
			vecCaviarDir[i] = Vector3.zero;
			bChangeDir[i] = false;
			fCaviarAngle[i] = 0f;
		}
		
		// The result bubble starts hidden at scale 0 just below the frame. Update pops it out with
		// 1.5 s left.
		GachaResultSprite.enabled = false;
		GachaResultSprite.transform.localScale = Vector3.zero;
		GachaResultSprite.transform.localPosition = new Vector3(0f, -240f, 0f);
	}
	
	/// <summary>
	/// Returns to the inventory view and opens the info popup for the slot just drawn.
	/// </summary>
	public void OnDestroyGachaPopup()
	{
		InvenPopupCollider.alpha = 0.627451f;
		
		InvenPopupObject.SetActive(true);
		InvenGachaObject.SetActive(false);
		InvenGachaObject.GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(OnDestroyGachaPopup));
		
		SetCaviarInfo(GachaSlotID);
	}
	
	/// <summary>
	/// Formats a value with its unit: percent for most types, a seconds suffix for FeverTime. Any
	/// other type returns an empty string.
	/// </summary>
	public string AbilityUnit(CaviarAbilityData AbilityData)
	{
		string UnitData = string.Empty;
		
		switch(AbilityData.AbilityType)
		{
		case CaviarAbility.Damage:
		case CaviarAbility.ManyLink:
		case CaviarAbility.ExpBonus:
		case CaviarAbility.ScoreBonus:
		case CaviarAbility.GoldBonus:
		case CaviarAbility.Slow:
		case CaviarAbility.DecreaseHealth:
			UnitData += AbilityData.AbilityValue + "%";
			break;
		case CaviarAbility.FeverTime:
			UnitData += AbilityData.AbilityValue + "초";
			break;
		}
		
		return UnitData;
	}
	
	/// <summary>
	/// Suffix after a value: the six bonus types get one word, Slow and DecreaseHealth another, and
	/// any other type returns empty.
	/// </summary>
	public string AbilityUnitComment(CaviarAbilityData AbilityData)
	{
		string UnitData = string.Empty;
		
		switch(AbilityData.AbilityType)
		{
		case CaviarAbility.Damage:
		case CaviarAbility.FeverTime:
		case CaviarAbility.ManyLink:
		case CaviarAbility.ExpBonus:
		case CaviarAbility.ScoreBonus:
		case CaviarAbility.GoldBonus:
			UnitData += " 증가";
			break;
		case CaviarAbility.Slow:
		case CaviarAbility.DecreaseHealth:
			UnitData += " 감소";
			break;
		}
		
		return UnitData;
	}
	
	/// <summary>
	/// Unit and suffix together with no value, chosen by ability type alone.
	/// </summary>
	public string AbilityUnit(CaviarAbility eAbiliity)
	{
		string UnitData = string.Empty;
		
		switch(eAbiliity)
		{
		case CaviarAbility.Damage:
		case CaviarAbility.ManyLink:
		case CaviarAbility.ExpBonus:
		case CaviarAbility.ScoreBonus:
		case CaviarAbility.GoldBonus:
			UnitData += "% 증가";
			break;
		case CaviarAbility.FeverTime:
			UnitData += "초 증가";
			break;
		case CaviarAbility.Slow:
		case CaviarAbility.DecreaseHealth:
			UnitData += "% 감소";
			break;
		}
		
		return UnitData;
	}
	
	/// <summary>
	/// Tints the sell, upgrade and equip buttons white or gray and turns their colliders on or off,
	/// so gray buttons cannot be clicked.
	/// </summary>
	public void CaviarInfoButtonEnable(bool bEnable)
	{
		GameObject SellObj;
		GameObject UpgradeObj;
		GameObject SelectObj;
		SellObj = GameObject.Find("CaviarSellObject");
		UpgradeObj = GameObject.Find("CaviarUpgradeObject");
		SelectObj = GameObject.Find("CaviarSelectObject");

		UISprite[] SellSprite = SellObj.GetComponentsInChildren<UISprite>();
		UISprite[] UpgradeSprite = UpgradeObj.GetComponentsInChildren<UISprite>();
		UILabel[] UpgradeLabel = UpgradeObj.GetComponentsInChildren<UILabel>();
		UISprite[] SelectSprite = SelectObj.GetComponentsInChildren<UISprite>();
		if(bEnable == true)
		{
			foreach(UISprite Data in SellSprite)
				Data.color = Color.white;
			foreach(UISprite Data in UpgradeSprite)
				Data.color = Color.white;
			foreach(UILabel Data in UpgradeLabel)
				Data.color = Color.white;
			foreach(UISprite Data in SelectSprite)
				Data.color = Color.white;
		}
		else
		{
			foreach(UISprite Data in SellSprite)
				Data.color = Color.gray;
			foreach(UISprite Data in UpgradeSprite)
				Data.color = Color.gray;
			foreach(UILabel Data in UpgradeLabel)
				Data.color = Color.gray;
			foreach(UISprite Data in SelectSprite)
				Data.color = Color.gray;
		}
		
		SellObj.collider.enabled = bEnable;
		UpgradeObj.collider.enabled = bEnable;
		SelectObj.collider.enabled = bEnable;
	}
	
	/// <summary>
	/// Info popup for a kind picked from the collection list. It always shows level 0, and the
	/// buttons are disabled because no inventory slot is behind it.
	/// </summary>
	public void SetCaviarInfoList(int nCaviarID)
	{
		TweenScale tween = TweenScale.Begin(CaviarInfoPopupObject, 0.15f, Vector3.one);
		tween.method = UITweener.Method.EaseOut;
		
		CaviarCollectData CaviarData = CaviarScript.DicCaviarDataList[nCaviarID];
		int CurrentLevel = 0;
		int UpgradeLevel = CurrentLevel + 1;
		
		CaviarInfoSprite.spriteName = CaviarData.CaviarTexture;
		CaviarInfoRankSprite.spriteName = CaviarData.CaviarRankTexture;
		
		string strCaviarAbility = string.Empty;
		if(CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList.Length > 0)
		{
			for(int i = 0; i < CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList.Length; i++)
			{
				strCaviarAbility += CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList[i].AbilityName + " ";
				// Abilities with a value of 0 or below show only their name.
				if(CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList[i].AbilityValue > 0f)
				{
					strCaviarAbility += ChangeHexColor(13, 195, 35, AbilityUnit(CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList[i]));
					strCaviarAbility += AbilityUnitComment(CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList[i]);
				}
				
				if(i+1 < CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList.Length)
					strCaviarAbility += "\n";
			}
		}
		else
			strCaviarAbility += "없음";
			
		
		CaviarInfoButtonEnable(false);
		
		CaviarAbilityLabel.text = strCaviarAbility;
		// The gauge fills by (level + 1) / level count. Example: 5 levels at level 0 gives 0.2.
		CaviarLevelGaugeSprite.fillAmount = (float)(CurrentLevel+1) / (float)CaviarData.CaviarUpgradeList.Length;
		
		if(UpgradeLevel >= CaviarData.CaviarUpgradeList.Length)
			CaviarUpgradePriceLabel.text = "0";
		else
			CaviarUpgradePriceLabel.text = CaviarData.CaviarUpgradeList[UpgradeLevel].UpgradePrice.ToString();
		
		CaviarInfoPopupCollider.enabled = true;
		CaviarInfoPopupCollider.collider.enabled = true;
	}
	
	/// <summary>
	/// Wraps text in the [RRGGBB]...[-] colour tags of the UI labels. Example: 237, 195, 15 gives
	/// "[EDC30F]text[-]". Each channel is expected in 0 to 255.
	/// </summary>
	public string ChangeHexColor(int r, int g, int b, string strMessage)
	{
		string strColor = "[";
		// Single hex digits get a leading zero, so 13 becomes "0D".
		strColor += r.ToString("X").Length < 2 ? ("0" + r.ToString("X")) : r.ToString("X");
		strColor += g.ToString("X").Length < 2 ? ("0" + g.ToString("X")) : g.ToString("X");
		strColor += b.ToString("X").Length < 2 ? ("0" + b.ToString("X")) : b.ToString("X");
		strColor += "]";
		strColor += strMessage;
		strColor += "[-]";
		return strColor;
	}
	
	/// <summary>
	/// Shows one owned slot. It records it in SelectedSlotID for the upgrade, sell and equip
	/// handlers and enables their buttons.
	/// </summary>
	public void SetCaviarInfo(int slotID)
	{
		TweenScale tween = TweenScale.Begin(CaviarInfoPopupObject, 0.15f, Vector3.one);
		tween.method = UITweener.Method.EaseOut;

		// 버튼 상태
		CaviarInfoButtonEnable(true);
		
		// 슬롯ID 저장
		SelectedSlotID = slotID;
		
		// 캐비어ID 가져오기
		int CaviarID = CaviarScript.DicCaviarInformationList[SelectedSlotID].CaviarID;
		CaviarCollectData CaviarData = CaviarScript.DicCaviarDataList[CaviarID];
		
		// 캐비어 정보
		int CurrentLevel = 0;
		
		// The level comes from the list entry with this slot id, and stays 0 if none matches.
		foreach(CaviarInformation Data in CaviarScript.CaviarInformationList)
		{
			if(SelectedSlotID == Data.CaviarSlotID)
			{	
				CurrentLevel = Data.CaviarLevel;
				break;
			}
		}
		
		int UpgradeLevel = CurrentLevel + 1;
		
		CaviarInfoSprite.spriteName = CaviarData.CaviarTexture;
		CaviarInfoRankSprite.spriteName = CaviarData.CaviarRankTexture;
		
		string strCaviarAbility = string.Empty;
		if(CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList.Length > 0)
		{
			for(int i = 0; i < CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList.Length; i++)
			{
				strCaviarAbility += CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList[i].AbilityName + " ";
				if(CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList[i].AbilityValue > 0f)
				{
					strCaviarAbility += ChangeHexColor(13, 195, 35, AbilityUnit(CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList[i]));
					strCaviarAbility += AbilityUnitComment(CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList[i]);
				}
				
				if(i+1 < CaviarData.CaviarUpgradeList[CurrentLevel].CaviarAbilityDataList.Length)
					strCaviarAbility += "\n";
			}
		}
		else
			strCaviarAbility += "없음";
			
		
		CaviarAbilityLabel.text = strCaviarAbility;
		// Example: level 2 of 5 levels fills 3/5 = 0.6. At the last level the price label shows
		// "0".
		CaviarLevelGaugeSprite.fillAmount = (float)(CurrentLevel+1) / (float)CaviarData.CaviarUpgradeList.Length;
		
		if(UpgradeLevel >= CaviarData.CaviarUpgradeList.Length)
			CaviarUpgradePriceLabel.text = "0";
		else
			CaviarUpgradePriceLabel.text = CaviarData.CaviarUpgradeList[UpgradeLevel].UpgradePrice.ToString();
		
		CaviarInfoPopupCollider.enabled = true;
		CaviarInfoPopupCollider.collider.enabled = true;
	}
	
	/// <summary>
	/// Empties the equip position in ItemSelectSlotID and sends the new layout through the
	/// EquipCaviar query. ItemSelectSlotID must be 0 to 2 here.
	/// </summary>
	public void CancleCaviar()
	{
		EquippedCaviarID[ItemSelectSlotID].nSlotID = -1;
		
		string caviarEquipped = string.Empty;
		for(int i = 0; i < EquippedCaviarID.Length; i++)
		{		
			caviarEquipped += EquippedCaviarID[i].nSlotID.ToString();
			if(i+1 < EquippedCaviarID.Length)
			{
				caviarEquipped += ",";
			}
		}
		
		MainRootScript.EquippedCaviar = caviarEquipped;
		GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.EquipCaviar);
	}
	
	/// <summary>
	/// Unlocks the first CaviarSlotCount positions and locks the rest. Example: a count of 2
	/// unlocks 0 and 1 and locks 2.
	/// </summary>
	public void SetCaviarSlot()
	{	
		for(int i = 0; i < 3; i++)
		{
			if(i < MainRootScript.CaviarSlotCount)
				EquippedCaviarID[i].bLock = false;
			else
				EquippedCaviarID[i].bLock = true;
		}
	}
	
	/// <summary>
	/// Clears the list layout and destroys every list entry object.
	/// </summary>
	public void DestroyCaviarList()
	{
		TotalCaviarContentList.Clear();
		foreach(KeyValuePair<int, GameObject> Data in CurrentCaviarContentObjectList)
		{
			GameObject go = Data.Value;
			Destroy(go);
			go = null;
		}
		
		CurrentCaviarContentObjectList.Clear();
	}
	
	/// <summary>
	/// Creates one list entry per dictionary kind, in enumeration order. Each takes the i-th
	/// position from TotalCaviarContentList, which SetCaviarList must fill first with the same
	/// count.
	/// </summary>
	public void SetGUICaviarList()
	{
		int i = 0;
		foreach(KeyValuePair<int, CaviarCollectData> Data in CaviarScript.DicCaviarDataList)	
		{
			GameObject go = (GameObject)Instantiate(CaviarInfoListObject);
            go.transform.parent = CaviarListObject.transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = TotalCaviarContentList[i].ListPos;
   
			UICaviarInfo script = go.GetComponent<UICaviarInfo>();
			script.bCaviarList = true;
			script.CaviarID = Data.Key;
			// A kind counts as owned if any inventory item has its id.
			for(int j = 0; j < CaviarScript.CaviarInformationList.Count; j++)
			{
				if(CaviarScript.CaviarInformationList[j].CaviarID == script.CaviarID)
				{
					script.bOwned = true;
				}
			}
			
			CurrentCaviarContentObjectList.Add(i, go);
			
			i++;
		}
	}
	
	/// <summary>
	/// Lays the collection out in 3 columns at x -115, 0 and 115, with rows 140 apart starting at y
	/// 190. Example: index 4 lands at (0, 50).
	/// </summary>
	public void SetCaviarList()
	{
		DestroyCaviarList();
		
        float xpos = -115f;
        float ypos = 190f;
        
		for(int i = 0; i < CaviarScript.DicCaviarDataList.Count; i++)
		{
			Vector3 vec = new Vector3(xpos, ypos, 0.0f);
			CaviarObjectData temp;
			temp = new CaviarObjectData();
			temp.nCaviarID = i;
			temp.ListPos = vec;
			
			TotalCaviarContentList.Add(temp);
			
            xpos += 115f;
            if ((i + 1) % 3 == 0)
            {
                xpos = -115f;
                ypos -= 140f;
            }
		}
		
		SetGUICaviarList();
	}
	
	/// <summary>
	/// Clears the grid layout and destroys every cell.
	/// </summary>
	public void DestroyInven()
	{
		TotalCaviarList.Clear();
		foreach(KeyValuePair<int, GameObject> Data in CurrentCaviarObjectList)
		{
			GameObject go = Data.Value;
			Destroy(go);
			go = null;
		}
		
		CurrentCaviarObjectList.Clear();
	}
	
	/// <summary>
	/// Builds MaxSlotCount cells and locks those at or beyond MainRoot.CurrentSlotCount. It then
	/// fills cells in list order, so the j-th item goes in cell j whatever its slot id.
	/// </summary>
	public void SetGUIInvenList()
	{
		for(int i = 0; i < MaxSlotCount; i++)
		{
			GameObject go = (GameObject)Instantiate(InvenCaviarObject);
            go.transform.parent = InvenObject.transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = TotalCaviarList[i].ListPos;
   
			UICaviarInfo temp = go.GetComponent<UICaviarInfo>();
			
			if(i >= MainRootScript.CurrentSlotCount)
			{
				temp.bLocked = true;
			}
			
			CurrentCaviarObjectList.Add(i, go);
		}
		
		int j = 0;
		foreach(CaviarInformation CaviarData in CaviarScript.CaviarInformationList)
		{
			UICaviarInfo temp = CurrentCaviarObjectList[j].GetComponent<UICaviarInfo>();
			temp.SlotID = CaviarData.CaviarSlotID;
			temp.CaviarID = CaviarData.CaviarID;
			
			// The new flag shows once; clearing it here means the next rebuild no longer marks the
			// item.
			if(CaviarData.CaviarNew == true)
			{
				CaviarData.CaviarNew = false;
				temp.bNew = true;
			}
			
			// The loop stops on a match, so the flag ends true only if some equip position holds
			// this slot.
			for(int i = 0; i < EquippedCaviarID.Length; i++)
			{
				temp.bEquipped = temp.SlotID == EquippedCaviarID[i].nSlotID ? true : false;
				
				if(temp.bEquipped == true)
					break;
			}
			j++;
		}
	}
	
	/// <summary>
	/// Computes the grid size, lays cells out, then creates them through SetGUIInvenList.
	/// </summary>
	public void SetInven()
	{
		DestroyInven();
		
		// Above 16 slots, the grid grows to 20 + ((count - 16) / 4 + 1) * 4 cells. Example: 24
		// slots give 20 + 3 * 4 = 32, and 17 give 24.
		if(MainRootScript.CurrentSlotCount > 16)
		{
			int extraCount = (MainRootScript.CurrentSlotCount - 16) / 4;
			
			MaxSlotCount = 20 + ((extraCount + 1) * 4);
		}
		
        float xpos = -141f;
        float ypos = 117f;
        
		for(int i = 0; i < MaxSlotCount; i++)
		{
			Vector3 vec = new Vector3(xpos, ypos, 0.0f);
			CaviarObjectData temp;
			temp = new CaviarObjectData();
			temp.nCaviarID = i;
			temp.ListPos = vec;
			
			TotalCaviarList.Add(temp);
			
            xpos += 94f;
            // Four columns 94 apart starting at x -141, with rows 94 apart going down from y 117.
            // Example: index 5 lands at (-47, 23).
            if ((i + 1) % 4 == 0)
            {
                xpos = -141f;
                ypos -= 94f;
            }
		}
		
		
		SetGUIInvenList();


	}
	
	
	/// <summary>
	/// Opens the inventory. It finds every widget by name, starts hidden popups at scale zero, sets
	/// labels and bubbles, then builds the grid. The lookups must come first, because SetInven and
	/// the gacha methods use these references.
	/// </summary>
	public void SetInvenPopupPage()
	{
		CurrentSlotID = 0;
		bGachaShine = false;
		InvenPopupObject = GameObject.Find("InvenPopupObject");
		InvenGachaObject = GameObject.Find("InvenGachaObject");
		InvenObject = GameObject.Find("InvenObject");
		InvenPopupObject.transform.localScale = new Vector3(0f, 0f, 0f); 
		TweenScale tween = TweenScale.Begin(InvenPopupObject, 0.15f, Vector3.one);
		tween.method = UITweener.Method.EaseOut;
		
		CaviarInfoPopupObject = GameObject.Find("CaviarInfoPopupObject");
		CaviarInfoPopupObject.transform.localScale = new Vector3(0f, 0f, 0f);
		InvenPopupCollider = GetSpriteObjectComponent("InvenPopupCollider");
		CaviarInfoPopupCollider = GetSpriteObjectComponent("CaviarInfoPopupCollider");
		CaviarInfoPopupCollider.enabled = false;
		CaviarInfoPopupCollider.collider.enabled = false;
		CaviarInfoSprite = GetSpriteObjectComponent("CaviarInfoSprite");
		CaviarInfoRankSprite = GetSpriteObjectComponent("CaviarInfoRankSprite");
		CaviarInfoRankSprite.enabled = false;
		GachaLeftLightSprite = GetSpriteObjectComponent("GachaLeftLightSprite");
		GachaLeftLightSprite.enabled = false;
		GachaMiddleLightSprite = GetSpriteObjectComponent("GachaMiddleLightSprite");
		GachaMiddleLightSprite.enabled = false;
		GachaRightLightSprite = GetSpriteObjectComponent("GachaRightLightSprite");
		GachaRightLightSprite.enabled = false;
		CaviarGoldPriceLabel = GetLabelObjectComponent("CaviarGoldPriceLabel");
		CaviarGoldPriceLabel.text = CaviarGoldPrice.ToString();
		CaviarCashPriceLabel = GetLabelObjectComponent("CaviarCashPriceLabel");
		CaviarCashPriceLabel.text = CaviarCashPrice.ToString();
		// Bubbles are found as GachaCaviarSprite1 to GachaCaviarSprite10 and cycle through three
		// bubble images by index mod 3.
		for(int i = 0; i < GachaCaviarSprite.Length; i++)
		{
			string name = "GachaCaviarSprite" + (i+1).ToString();
			GachaCaviarSprite[i] = GetSpriteObjectComponent(name);
			GachaCaviarSprite[i].spriteName = "gacha_bubble"+(i%3 + 1).ToString();
		}
		GachaResultSprite = GetSpriteObjectComponent("GachaResultSprite");
		GachaResultSprite.enabled = false;
		
		GachaCaviarInfoPopupObject = GameObject.Find("GachaCaviarInfoPopupObject");
		GachaCaviarInfoSprite = GetSpriteObjectComponent("GachaCaviarInfoSprite");
		GachaCaviarInfoRankSprite = GetSpriteObjectComponent("GachaCaviarInfoRankSprite");
		GachaCaviarInfoRankSprite.enabled = false;
		GachaCaviarShine = GetSpriteObjectComponent("GachaCaviarShine");
		GachaCaviarShine.enabled = false;
		GachaCaviarInfoPopupObject.SetActive(false);
		
		CaviarAbilityLabel = GetLabelObjectComponent("CaviarAbilityLabel");
		CaviarUpgradePriceLabel = GetLabelObjectComponent("CaviarUpgradePriceLabel");
		CaviarLevelGaugeSprite = GetSpriteObjectComponent("CaviarLevelGaugeSprite");
		
		CaviarListPopupObject = GameObject.Find("CaviarListPopupObject");
		CaviarListPopupObject.transform.localScale = new Vector3(0f, 0f, 0f);
		CaviarListObject = GameObject.Find("CaviarListObject");
		CaviarListPopupCollider = GetSpriteObjectComponent("CaviarListPopupCollider");
		CaviarListPopupCollider.enabled = false;
		CaviarListPopupCollider.collider.enabled = false;
		CaviarListSprite = GetSpriteObjectComponent("CaviarListSprite");
		
		// The gacha panel is hidden until a purchase passes its checks.
		InvenGachaObject.SetActive(false);
		
		SetInven();
	}
}
