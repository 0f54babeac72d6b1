/*
 * Shows the reward popup for a gift box or a treasure chest, credits the prize to the shared
 * totals on MainRoot, and animates a rotating shine backdrop. SetRewardPopupPage must run first:
 * it looks up every popup object that the later steps use, then shows the gift prize at once or
 * starts a two-second chest shake. Update runs the shake countdown and the shine. When the
 * countdown ends, SetTreasurePopup opens the chest and applies TreasureData through
 * SetTreasureReward. DestroyRewardPage drops the looked-up references and slides the main scene
 * back into place.
 */
using UnityEngine;

public class UIReward : MonoBehaviour
{
	private MainRoot MainRootScript = null;
	private GameDataManager DataManagerScript = null;
	private GameItemDataSettings ItemDataScript = null;
	private ShipDataScript ShipScript = null;
	private CaviarDataScript CaviarScript = null;
	private GameGUIManager GUIManagerScript = null;
	private UserFriendTableScript FriendTableScript = null;
	private UIStartRank UIStartRankScript = null;
	private UIStartMenu UIStartMenuScript = null;
	private UIGiftHelp UIGiftHelpScript = null;
	
	private GameObject RewardTreasurePopupObject = null;
	private GameObject RewardPopupObject = null;
	private GameObject RewardCloseObject = null;
	private GameObject RewardDrawObject = null;
	private GameObject RewardResultObject = null;
 
	private GameObject RewardShineBGSprite = null;
	private UISprite RewardSprite = null;
	private GameObject GiftRewardObject = null;
	private UISprite  GiftRewardSprite = null;
	private UISprite  GiftRewardCaviarSprite = null;
	private UISprite  GiftXSprite = null;
	private UILabel GiftRewardLabel = null;
	
	private bool   bResultShine = false;
	private float fRotValue = 0.0f;
	private float fRandPosX = 0.0f;
	private float fRandPosY = 0.0f;
	
	
	/// <summary>
	/// Public index values that callers set before SetRewardPopupPage runs; SetReward uses
	/// RewardPos, RewardItemPos and RewardCountPos to index the gacha tables.
	/// </summary>
	public int RandomRewardPos = 0;

	/// <summary>
	/// Rotation rate of the shine backdrop, in degrees per second; at 40 one full turn takes 9
	/// seconds.
	/// </summary>
	private float fShineSpeed = 40.0f;
	private UISprite[] RewardShineSprite = new UISprite[4];
	/// <summary>
	/// Per-sparkle countdowns in seconds; when one reaches zero, that sparkle is moved and faded
	/// again.
	/// </summary>
	private float[] fCreateValue = new float[4];
	
	public int[] RandRewardArray = new int[100];
	public int RewardPos = -1;
	public int RewardCountPos = -1;
	public int RewardItemPos = -1;
	public int RewardCaviarPos = -1;

	private UISprite RewardTreasureSprite = null;
	
	/// <summary>
	/// Chooses the chest path in SetRewardPopupPage; TreasureData supplies the chest prize and must
	/// be set whenever this is true.
	/// </summary>
	public bool bTreasure = false;
	private bool bTreasureShake = false;
	private float TreasureTime = 0.0f;
	public ItemGachaData TreasureData = null;
	
	void Start () 
	{
	    GameObject MRManager  = GameObject.Find("MainRoot"); 
		MainRootScript   = MRManager.GetComponent<MainRoot>();
	
		GameObject GUIManager = GameObject.Find("LinePangGUIManager"); 	
		GUIManagerScript = GUIManager.GetComponent<GameGUIManager>();
	
		GameObject DataManager = GameObject.Find("GameDataManager"); 
		DataManagerScript = DataManager.GetComponent<GameDataManager>();
		FriendTableScript = DataManager.GetComponent<UserFriendTableScript>();
		
		GameObject IDataObject = GameObject.Find("ItemDataSettings"); 
		ItemDataScript = IDataObject.GetComponent<GameItemDataSettings>();
		
		GameObject CDataObject = GameObject.Find("CaviarDataSettings");
		CaviarScript = CDataObject.GetComponent<CaviarDataScript>();
	
		GameObject SDataObject = GameObject.Find("ShipDataSettings"); 
		ShipScript = SDataObject.GetComponent<ShipDataScript>();

		GameObject URankObject = GameObject.Find("StartRankGUI"); 
		UIStartRankScript = URankObject.GetComponent<UIStartRank>();
		
		GameObject UMenuObject = GameObject.Find("StartMenuGUI"); 
		UIStartMenuScript = UMenuObject.GetComponent<UIStartMenu>();

		GameObject UGiftObject = GameObject.Find("GiftHelpGUI"); 
		UIGiftHelpScript = UGiftObject.GetComponent<UIGiftHelp>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( bTreasureShake)
		{
			// After 2 seconds (set in SetRewardPopupPage) the chest opens; SetTreasurePopup runs
			// once because bTreasureShake is cleared first.
			TreasureTime -= Time.smoothDeltaTime;
			if (TreasureTime < 0.0f)
			{
				bTreasureShake = false;
				SetTreasurePopup();
			}
		}
		
		// The backdrop turns clockwise by subtracting from the angle; a value that falls below 0
		// jumps back to 360, so the angle stays within 0 to 360.
		if ( bResultShine )
		{
			float fTime = Time.smoothDeltaTime;
			fRotValue -= (fShineSpeed*fTime);
			if (fRotValue >= 360.0f)
				fRotValue = 360.0f;
			else if (fRotValue < 0.0f)
				fRotValue = 360.0f;
				
			Quaternion Rot = Quaternion.Euler(0, 0, fRotValue);	
			RewardShineBGSprite.transform.localRotation = Rot;
			
			// Each of the four sparkles sits in its own corner band: index 0 top-left, 1
			// top-right, 2 bottom-left, 3 bottom-right. Each reappears every 1.5 seconds.
			for (int i=0; i<4; i++)
			{
				fCreateValue[i] -= fTime;
				if (fCreateValue[i] <= 0)
				{
					if (i == 0)
					{
						fCreateValue[i] = 1.5f;
						// The integer Random.Range excludes its upper bound, so x here falls in
						// -110 to -81 and y in 210 to 249.
						fRandPosX = (float)Random.Range(-110,-80);
						fRandPosY = (float)Random.Range(210,250);
					}
					else if (i == 1)
					{
						fCreateValue[i] = 1.5f;
						fRandPosX = (float)Random.Range(80, 110);
						fRandPosY = (float)Random.Range(210,250);
					}
					else if (i == 2)
					{
						fCreateValue[i] = 1.5f;
						fRandPosX = (float)Random.Range(-110,-80);
						fRandPosY = (float)Random.Range( 80,100);
					}
					else if (i == 3)
					{ 
						fCreateValue[i] = 1.5f;
						fRandPosX = (float)Random.Range( 80, 110);
						fRandPosY = (float)Random.Range( 80,100);
					}
						
					RewardShineSprite[i].transform.localPosition = new Vector3(fRandPosX, fRandPosY, 1.0f);	
					// Fades the sparkle from fully opaque to transparent over 0.8 to 0.95 seconds;
					// setting from to 1 makes each fade start from opaque.
					TweenAlpha SpriteAlpha = TweenAlpha.Begin(RewardShineSprite[i].gameObject,Random.Range(0.8f,0.95f),0.0f);
					SpriteAlpha.from = 1.0f;
				}
			}
		}
	}
	/// <summary>
	/// Returns true if any element other than the one at exceptionArray equals nValue. For example,
	/// with {3,5,3}, a value of 3 and exceptionArray 0, index 2 matches. An exceptionArray outside
	/// the array, such as -1, checks every element.
	/// </summary>
	bool CheckSameNumber(int[] nCombine, int nValue, int exceptionArray)
	{
		for (int i=0;i<nCombine.Length;i++)
		{
			if (i != exceptionArray)
			{
				if (nCombine[i] == nValue)
					return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// The press and release handlers squash the close button to 0.6 by 0.8 and then bounce it back
	/// to full size.
	/// </summary>
	public void OnRewardClosePress()
	{
		TweenScale ScaleTween = TweenScale.Begin(RewardCloseObject, 0.15f, new Vector3(0.6f,0.8f,1));
		ScaleTween.method = UITweener.Method.EaseOut;
	}
	
	public void OnRewardCloseRelease()
	{
		TweenScale ScaleTween = TweenScale.Begin(RewardCloseObject, 0.30f, new Vector3(1,1,1));
		ScaleTween.method = UITweener.Method.BounceIn;
	}
	
	public void OnRewardCloseClick()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		
		// Brings the music back up after SetRewardPopupPage faded it out.
		MainRootScript.PlayBGM(true,0.4f);
		
		GameObject GObject = GameObject.Find("ResultColliderObject");
		GObject.collider.enabled = false;
		
		GUIManagerScript.ClosePrevPopup(false);
		
		UIStartRankScript.SetGiftSprite(false);
	}
	
	/// <summary>
	/// Reached from Update when the chest countdown ends; it swaps the shaking chest view for the
	/// reward view, then fills in the chest prize.
	/// </summary>
	public void SetTreasurePopup()
	{
		GameObject.Find("GUIVoiceSound").GetComponent<GUIVoiceSound>().InGameComboSound(2);
		
		RewardPopupObject.SetActive(true);
		RewardTreasurePopupObject.SetActive(false);
		
		SetTreasureReward();
		
		RewardSprite.spriteName = "treasure_open";
		RewardSprite.MakePixelPerfect();
	}
	
	UISprite GetSpriteObjectComponent(string ObjectName)
	{
		return GameObject.Find(ObjectName).GetComponent<UISprite>();
	}
	
	UILabel GetLabelObjectComponent(string ObjectName)
	{
		return GameObject.Find(ObjectName).GetComponent<UILabel>();
	}

	/// <summary>
	/// Clears the popup references and tweens the top and bottom scene objects back to the origin,
	/// undoing the offsets that SetRewardPopupPage applied. Also resets bTreasure, so the next
	/// popup defaults to the gift path.
	/// </summary>
	public void DestroyRewardPage()
	{
		TreasureData = null;
		RewardCloseObject = null;
		RewardShineBGSprite = null;
		GiftRewardObject = null;
		GiftRewardSprite = null;
		GiftRewardCaviarSprite = null;
		GiftRewardLabel = null;
		GiftXSprite = null;
		
		bResultShine = false;

		GameObject GObject = GameObject.Find("MainSceneTopObject");
		TweenPosition TopTween = TweenPosition.Begin(GObject, 0.15f, new Vector3(0,0,0));
		
		GameObject GObject2 = GameObject.Find("MainSceneBottomObject");
		TweenPosition BottomTween = TweenPosition.Begin(GObject2, 0.15f, new Vector3(0,0,0));
		
		bTreasure = false;
	}
	
	/// <summary>
	/// Credits TreasureData to the totals according to its type: Gold goes to TotalGold and Pearl
	/// goes to TotalCash. For Caviar, the code flags UIStartMenu and shows the caviar sprite,
	/// looked up by RewardCaviarPos, at half scale with a count of 1. Other types leave the popup
	/// unchanged.
	/// </summary>
	public void SetTreasureReward()
	{
		Vector3 Pos = GiftRewardObject.transform.localPosition;
		
		switch (TreasureData.GachaType)
		{
			case GachaItemType.Gold: 
			{
				Pos.x = -30.0f;
				GiftRewardObject.transform.localPosition = Pos;
				MainRootScript.TotalGold += TreasureData.GachaQuantity;
				GiftRewardSprite.spriteName = "main_popup_gold";
				GiftRewardSprite.MakePixelPerfect();
				GiftRewardLabel.text = TreasureData.GachaQuantity.ToString();
			}
			break;
			case GachaItemType.Pearl:
			{
				Pos.x = -30.0f;
				GiftRewardObject.transform.localPosition = Pos;
				MainRootScript.TotalCash += TreasureData.GachaQuantity;
				GiftRewardSprite.spriteName = "buy_pearl";
				GiftRewardSprite.MakePixelPerfect();
				GiftRewardLabel.text = TreasureData.GachaQuantity.ToString();
			}
			break;
			case GachaItemType.Caviar:
			{
				UIStartMenuScript.bCaviarAdd = true;
				GiftRewardSprite.enabled = false;
				GiftRewardCaviarSprite.enabled = true;
				RewardCountPos = 0;
				Pos.x = -30.0f;
				GiftRewardObject.transform.localPosition = Pos;
				CaviarCollectData CGachaData = new CaviarCollectData();
				CGachaData = CaviarScript.DicCaviarDataList[RewardCaviarPos];
				GiftRewardCaviarSprite.spriteName = CGachaData.CaviarTexture;
				GiftRewardCaviarSprite.MakePixelPerfect();
				GiftRewardCaviarSprite.transform.localScale = Vector3.one*0.5f;
				GiftRewardLabel.text = "1";
			}
			break;
		}	
	}
	
	/// <summary>
	/// Fills the gift prize display from the gacha entry at RewardPos. Item rewards take their
	/// sprite and quantity from RewardItemPos. Shell and Gold rewards add the quantity at
	/// RewardCountPos to TotalHeart or TotalGold. Pearl and Caviar rewards only set a sprite and
	/// position.
	/// </summary>
	public void SetReward()
	{
		Vector3 Pos = GiftRewardObject.transform.localPosition;
		
		switch (ItemDataScript.GachaDataList[RewardPos].GachaType)
		{
			case GachaItemType.Item: 
			{
				RewardCountPos = 0;
				// Unlike the other cases, Item keeps the object's current x rather than shifting
				// it to -30.
				GiftRewardObject.transform.localPosition = Pos;
				GiftRewardSprite.spriteName = ItemDataScript.ItemDataList[RewardItemPos].ItemType.ToString();
				GiftRewardSprite.MakePixelPerfect();
				GiftRewardLabel.text = ItemDataScript.GachaDataList[RewardPos].GachaQuantity2[RewardItemPos].ItemQuantity.ToString();
			}
			break;
			case GachaItemType.Shell:
			{
				GiftRewardObject.transform.localPosition = Pos;
				MainRootScript.TotalHeart += ItemDataScript.GachaDataList[RewardPos].GachaQuantity2[RewardCountPos].ItemQuantity;
				GiftRewardSprite.spriteName = "shell";
				GiftRewardSprite.MakePixelPerfect();
				GiftRewardLabel.text = ItemDataScript.GachaDataList[RewardPos].GachaQuantity2[RewardCountPos].ItemQuantity.ToString();
			}
			break;
			case GachaItemType.Gold: 
			{
				Pos.x = -30.0f;
				GiftRewardObject.transform.localPosition = Pos;
				MainRootScript.TotalGold += ItemDataScript.GachaDataList[RewardPos].GachaQuantity2[RewardCountPos].ItemQuantity;
				GiftRewardSprite.spriteName = "main_popup_gold";
				GiftRewardSprite.MakePixelPerfect();
				GiftRewardLabel.text = ItemDataScript.GachaDataList[RewardPos].GachaQuantity2[RewardCountPos].ItemQuantity.ToString();;
			}
			break;
			case GachaItemType.Pearl: 
			{
				Pos.x = -30.0f;
				GiftRewardObject.transform.localPosition = Pos;
				GiftRewardSprite.spriteName = "buy_pearl";
				GiftRewardSprite.MakePixelPerfect();
			}
			break;
			case GachaItemType.Caviar: 
			{
				Pos.x = -30.0f;
				GiftRewardObject.transform.localPosition = Pos;
				GiftRewardSprite.spriteName = "main_popup_gold";
				GiftRewardSprite.MakePixelPerfect();
			}
			break;
		}
	}
	
	/// <summary>
	/// Must run before SetReward, SetTreasureReward or Update's shine, because those steps use the
	/// objects looked up here.
	/// </summary>
	public void SetRewardPopupPage()
	{
		RewardTreasurePopupObject = GameObject.Find("RewardTreasurePopupObject");
		RewardPopupObject = GameObject.Find("RewardPopupObject");
		RewardCloseObject = GameObject.Find("RewardCloseObject");
		RewardDrawObject = GameObject.Find("RewardDrawObject");
		RewardResultObject = GameObject.Find("RewardResultObject");
		
		MainRootScript.SetFadeOutBGM(0.1f);
		
		GameObject GObject = GameObject.Find("MainSceneTopObject");
		// Moves the top of the main scene up by 85 and the bottom down by 190 to make room for the
		// popup; DestroyRewardPage moves both back.
		TweenPosition TopTween = TweenPosition.Begin(GObject, 0.15f, new Vector3(0,85,0));
		
		GameObject GObject2 = GameObject.Find("MainSceneBottomObject");
		TweenPosition BottomTween = TweenPosition.Begin(GObject2, 0.15f, new Vector3(0,-190,0));
		
		
		RewardShineBGSprite = GameObject.Find("RewardShineBGSprite");
		
		for (int i=0; i<4; i++)
		{	
			RewardShineSprite[i] = GetSpriteObjectComponent("RewardShineSprite" +(i+1).ToString());
			// Staggers the sparkles' first appearance at 0, 0.375, 0.75 and 1.125 seconds, so
			// their 1.5-second cycles stay evenly spaced.
			fCreateValue[i] = 0.375f*i;
		}
		
		GiftRewardObject = GameObject.Find("GiftRewardObject");
		GiftRewardSprite = GetSpriteObjectComponent("GiftRewardSprite");
		GiftRewardCaviarSprite = GetSpriteObjectComponent("GiftRewardCaviarSprite");
		GiftRewardCaviarSprite.enabled = false;
		GiftRewardLabel = GetLabelObjectComponent("GiftRewardLabel");
		GiftXSprite = GetSpriteObjectComponent("GiftXSprite");
		RewardSprite = GetSpriteObjectComponent("RewardSprite");
		RewardTreasureSprite = GetSpriteObjectComponent("RewardTreasureSprite");
		
		if ( bTreasure == false )
		{
			RewardTreasurePopupObject.SetActive(false);
			// The box index is zero-based and the sprite names are one-based: SelectGiftBox 0
			// gives "gift1_open".
			RewardSprite.spriteName = "gift"+(UIGiftHelpScript.SelectGiftBox+1).ToString()+"_open";
			SetReward();
		}
		else
		{
			RewardPopupObject.SetActive(false);
			RewardTreasurePopupObject.SetActive(true);
			// Starts the two-second countdown that Update checks. The chest rocks between -5 and 5
			// degrees every 0.2 seconds until SetTreasurePopup hides it.
			bTreasureShake = true;
			TreasureTime = 2.0f;
			TweenRotation RotTween = TweenRotation.Begin(RewardTreasureSprite.gameObject, 0.2f, Quaternion.Euler(0, 0, 5));
			RotTween.from = Quaternion.Euler(0, 0, -5).eulerAngles;
			RotTween.style = UITweener.Style.PingPong;
		}
		
		RewardSprite.MakePixelPerfect();	
		bResultShine = true;
		fShineSpeed = 40.0f;
		fRotValue = 0.0f;
			
		Quaternion Rot = Quaternion.Euler(0, 0, 0);	
		RewardShineBGSprite.transform.localRotation = Rot;
		
		// Only the gift path plays its sounds here; the chest path plays its voice sound in
		// SetTreasurePopup when it opens.
		if ( bTreasure == false )
		{
			GameObject.Find("GUIVoiceSound").GetComponent<GUIVoiceSound>().InGameComboSound(2);
			GameObject.Find("GUISound").GetComponent<GUISound>().ResultPopupSound();
		}
	}
}
