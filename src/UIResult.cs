/*
 * Runs the end-of-game result popup. SetResultPopupPage reads the round's experience, score and
 * gold from GameDataManager, looks up its widgets and turns on per-frame updating. Update then
 * waits one second and counts each shown number up from zero toward its target in shrinking steps.
 * When the counted score passes MainRoot.TotalScore, a best-score badge appears and the stored
 * high score is counted up behind it. Gold and the start menu's experience flag are applied either
 * when their counters finish or in DestroyResultPopupPage, which also applies the high score and
 * resets state for the next game.
 */
using System;
using UnityEngine;

//------------------------------------------------------------------------------
// UIResult
//------------------------------------------------------------------------------	

public class UIResult : MonoBehaviour
{		
	/// <summary>
	/// Scene components cached in Start; the keyed properties below also read MainRootScript, so
	/// they cannot be used before Start runs.
	/// </summary>
	private MainRoot MainRootScript;
	private GameDataManager DataManagerScript;
	private GameGUIManager GUIManagerScript;
	private UIStartMenu UIStartMenuScript;	
	private UIItemSelect UIItemSelectScript;
	private ShipDataScript ShipScript;
	
	//----------------------------------------------------------------------------------------
	//  게임 종료시 얻는 정보를 표시해 주기 위한 변수들
	//----------------------------------------------------------------------------------------
	public string DiffUserUniqueName = string.Empty;
	
	/// <summary>
	/// Gate for Update: true from the end of SetResultPopupPage until DestroyResultPopupPage clears
	/// it.
	/// </summary>
	private bool bResultPopupUpdate;
	
	/// <summary>
	/// Public flags read by other popups; UIRankChanage clears bLevelUp and opens the level-up
	/// popup instead of closing.
	/// </summary>
	public bool bLevelUp;
	public bool bRankChange;
		
	/// <summary>
	/// Backing fields for the keyed properties; they hold the value XORed with the key, so they
	/// should be read and written through the properties.
	/// </summary>
	private int nResultExp;
	private int nAddExp;
	private int nDrawAddExp;
	
	private int nLevelBonus;
	private int nLevelBonusScore;
	private int nResultScore;
	private int nDrawCurrentScore;

	private int nAddGold;
	private int nDrawAddGold;
	
	/// <summary>
	/// Per-counter time accumulators: a counter steps only once its accumulator passes 0.02 s, then
	/// resets it to zero.
	/// </summary>
	private float fResultExpUpdateDeltaTime;
	private float fAddExpUpdateDeltaTime;
	private float fAddGoldUpdateDeltaTime;
	private float fAddLevelBonusScoreUpdateDeltaTime;			
	private float fAddHighScoreUpdateDeltaTime;
	private float fAddScoreBonusDeltaTime;
	private float fAddShipUpdateDeltaTime;
	/// <summary>
	/// Delay before counting starts; SetResultPopupPage sets it to 1 second and Update pins it at
	/// -1 once it runs out.
	/// </summary>
	private float fUpdateResultScoring = 1.0f;
	
	//----------------------------------------------------------------------------------------
	// 결과 화면 반짝임
	//----------------------------------------------------------------------------------------
	private bool bResultShine;	
	/// <summary>
	/// Shine timer in seconds and which of the two shine frames is showing, 0 or 1.
	/// </summary>
	private float fResultShineSec;
	private int nResultShineFrame;
	
	//----------------------------------------------------------------------------------------
	// 결과 화면 플러스
	//----------------------------------------------------------------------------------------
	private bool bUpdateGold;
	/// <summary>
	/// Set when the matching counter finishes, so the gold reward and experience flag are applied
	/// once between set-up and tear-down.
	/// </summary>
	private bool bUpdateExp;
	
	/// <summary>
	/// Chosen from the game's booster type; a plus sprite appears during counting only for the
	/// reward whose flag is set.
	/// </summary>
	private bool bExpPlus;
	private bool bScorePlus;
	private bool bGoldPlus;

	private UISprite ScorePlusSprite;
	private UISprite ExpPlusSprite;
	private UISprite GoldPlusSprite;
	
	//----------------------------------------------------------------------------------------
	// 결과 화면 베스트
	//----------------------------------------------------------------------------------------
	private bool bBestSprite;	
	/// <summary>
	/// Best-score badge, shown once per set-up when the counted score passes the stored high score;
	/// bBestSprite stops it repeating.
	/// </summary>
	private UISprite ResultBestSprite;
	
	//----------------------------------------------------------------------------------------
	// UILabel
	//----------------------------------------------------------------------------------------
	
	private UISprite ScoreShineSprite;
	private UILabel AddExpLabel;
	private UILabel AddGoldLabel;
	private UILabel HighScoreLabel;
	private UILabel LevelBonusLabel;
	private UILabel TotalScoreLabel;
	//----------------------------------------------------------------------------------------
	// 결과 함선 파괴 개수
	//----------------------------------------------------------------------------------------
	
	public GameObject ResultShipPrefab;
	/// <summary>
	/// Ship-count display used in defense mode; Update counts DrawShipLevel toward
	/// DestroyShipCount.
	/// </summary>
	private GameObject ResultShipObject;
	private GameObject ResultShipLevelObject;
	private UISprite[] ResultShipSprite;
	private UILabel ResultShipLevelLabel;
	public int DrawShipLevel = 0;
	public int ResultShipLevel = 0;
	public int DestroyShipCount = 0;
	public bool bShipStop = false;
	GameObject[] ResultShipArray;
		
	/// <summary>
	/// Each keyed property stores value ^ MainRootScript.KeyCode in its backing field and applies
	/// the same XOR on read, since (x ^ k) ^ k == x. With a key of 5, setting 12 stores 9 and
	/// reading returns 12. Reads only match writes while KeyCode stays the same.
	/// </summary>
	public int ResultExp
	{
		get 
		{
			int expKey = this.nResultExp ^ MainRootScript.KeyCode;
			return expKey;
		}
		
		set 
		{
			this.nResultExp = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int AddExp
	{
		get 
		{
			int addExpKey = this.nAddExp ^ MainRootScript.KeyCode;
			return addExpKey;
		}
		
		set 
		{
			this.nAddExp = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int DrawAddExp
	{
		get 
		{
			int addExpKey = this.nDrawAddExp ^ MainRootScript.KeyCode;
			return addExpKey;
		}
		
		set 
		{
			this.nDrawAddExp = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int LevelBonus
	{
		get 
		{
			int levelBonusKey = this.nLevelBonus ^ MainRootScript.KeyCode;
			return levelBonusKey;
		}
		
		set 
		{
			this.nLevelBonus = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int LevelBonusScore
	{
		get 
		{
			int levelBonusScoreKey = this.nLevelBonusScore ^ MainRootScript.KeyCode;
			return levelBonusScoreKey;
		}
		
		set 
		{
			this.nLevelBonusScore = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int ResultScore
	{
		get 
		{
			int resultScoreKey = this.nResultScore ^ MainRootScript.KeyCode;
			return resultScoreKey;
		}
		
		set 
		{
			this.nResultScore = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int DrawCurrentScore
	{
		get 
		{
			int drawCurrentScoreKey = this.nDrawCurrentScore ^ MainRootScript.KeyCode;
			return drawCurrentScoreKey;
		}
		
		set 
		{
			this.nDrawCurrentScore = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int AddGold
	{
		get 
		{
			int addGoldKey = this.nAddGold ^ MainRootScript.KeyCode;
			return addGoldKey;
		}
		
		set 
		{
			this.nAddGold = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int DrawAddGold
	{
		get 
		{
			int drawAddGoldKey = this.nDrawAddGold ^ MainRootScript.KeyCode;
			return drawAddGoldKey;
		}
		
		set 
		{
			this.nDrawAddGold = value ^ MainRootScript.KeyCode;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// Each named object must exist and be active when Start runs, or GetComponent is called on
		// null and throws.
		MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();
		
		GUIManagerScript = GameObject.Find("LinePangGUIManager").GetComponent<GameGUIManager>();
		
		DataManagerScript = GameObject.Find("GameDataManager").GetComponent<GameDataManager>();	
	
		UIStartMenuScript = GameObject.Find("StartMenuGUI").GetComponent<UIStartMenu>();
		
		UIItemSelectScript = GameObject.Find("ItemSelectGUI").GetComponent<UIItemSelect>();
		
		ShipScript = GameObject.Find("ShipDataSettings").GetComponent<ShipDataScript>();
	}
	
	//------------------------------------------------------------------------------
	// UIUpdate
	//------------------------------------------------------------------------------	
	
	void Update()
	{	
		//---------------------------------------------------------------------
		// 결과창
		//---------------------------------------------------------------------	
		
		if(bResultPopupUpdate == false)
			return;
		
		// The shine only animates past the gate above, so clearing bResultPopupUpdate also stops
		// it.
		UpdateShine();		
		
		// Time.smoothDeltaTime is Unity's smoothed frame time, so both the one-second delay and
		// the 0.02 s steps follow it rather than the raw frame time.
		fUpdateResultScoring -= Time.smoothDeltaTime;
		
		if(fUpdateResultScoring <= 0.0f)
		{
			// Pinned to -1 so the counters run every frame once the delay is over, without the
			// value drifting further down.
			fUpdateResultScoring = -1.0f;
			
			// The null check keeps the counter idle before SetResultPopupPage and after
			// DestroyResultPopupPage.
			if(AddGoldLabel != null && AddGold != DrawAddGold)
			{
				fAddGoldUpdateDeltaTime += Time.smoothDeltaTime;
				if(fAddGoldUpdateDeltaTime>0.02f)
				{
                    fAddGoldUpdateDeltaTime = 0;
					// Step size shrinks as the gap closes. For a target of 250 the drawn value
					// goes 100, 200, then 210 through 250 in tens: seven steps in all.
					int nDiff = AddGold - DrawAddGold;
                    if (nDiff > 100) { DrawAddGold += 100; }
                    else if (nDiff > 10) { DrawAddGold += 10; }
                    else { ++DrawAddGold; }
                    
                    
					// On reaching the target, the gold reward is added to MainRoot.TotalGold;
					// bUpdateGold prevents a second add here and in DestroyResultPopupPage.
					if(DrawAddGold >= AddGold)
                    {
						DrawAddGold = AddGold;
						if(bUpdateGold == false)
						{
							bUpdateGold = true;
							MainRootScript.TotalGold += DataManagerScript.GetAddGold();
						}
					}
					
					// The gold plus sprite appears once the count passes half the target, then
					// drifts to (10, -40) while fading out over 1 second; the enabled check stops
					// it restarting.
					if(DrawAddGold >= AddGold * 0.5f && bGoldPlus == true && GoldPlusSprite.enabled == false)
					{
						GoldPlusSprite.enabled = true;
						
						TweenPosition.Begin(GoldPlusSprite.gameObject, 1, new Vector3(10, -40, 0));
						TweenAlpha.Begin(GoldPlusSprite.gameObject, 1, 0); 
					}
					
					AddGoldLabel.text = DrawAddGold.ToString();
				}//fAddGoldUpdateDeltaTime>0.02
			}		
				
			if(AddExpLabel != null && AddExp != DrawAddExp)
			{
				fAddExpUpdateDeltaTime += Time.smoothDeltaTime;
				if(fAddExpUpdateDeltaTime>0.02f)
				{
                    fAddExpUpdateDeltaTime = 0;
					int nDiff = AddExp - DrawAddExp;
                    if (nDiff > 100) { DrawAddExp += 100; }
                    else if (nDiff > 10) { DrawAddExp += 10; }
                    else { ++DrawAddExp; }
                    
                    
                    // Finishing the experience count raises UIStartMenu's bUpdateExp flag once.
                    if(DrawAddExp >= AddExp)
                    {
						DrawAddExp = AddExp;
						
						if(bUpdateExp == false)
						{
							bUpdateExp = true;
							UIStartMenuScript.bUpdateExp = true;
						}
					}
					
					// Same half-way trigger as gold, with the experience sprite moving to (10,
					// -80).
					if(DrawAddExp >= AddExp * 0.5f && bExpPlus == true && ExpPlusSprite.enabled == false)
					{
						ExpPlusSprite.enabled = true;
						
						TweenPosition.Begin(ExpPlusSprite.gameObject, 1, new Vector3(10, -80, 0));
						TweenAlpha.Begin(ExpPlusSprite.gameObject, 1, 0);
					}
					AddExpLabel.text = DrawAddExp.ToString();
				}
			}
			
			if(TotalScoreLabel != null && ResultScore != DrawCurrentScore)
			{
				fAddLevelBonusScoreUpdateDeltaTime += Time.smoothDeltaTime;
				if(fAddLevelBonusScoreUpdateDeltaTime>0.02f)
				{
                    fAddLevelBonusScoreUpdateDeltaTime = 0;
					// Score steps run from 100000 down to 1 by the remaining gap: a target of 123
					// goes 100, 110, 120, then 121, 122, 123.
					int nDiff = ResultScore - DrawCurrentScore;
                    if (nDiff > 100000) { DrawCurrentScore += 100000; }
                    else if (nDiff > 10000) { DrawCurrentScore += 10000; }
                    else if (nDiff > 1000) { DrawCurrentScore += 1000; }
                    else if (nDiff > 100) { DrawCurrentScore += 100; }
                    else if (nDiff > 10) { DrawCurrentScore += 10; }
                    else { ++DrawCurrentScore; }
                    
                    
                    if(DrawCurrentScore > ResultScore)
                        DrawCurrentScore = ResultScore;
					
					string totalScoreString = DrawCurrentScore.ToString();
                    // Comma-separates thousands from the right: 1234567 has length 7, so commas go
                    // in at 4 and then 1, giving 1,234,567.
                    int i = totalScoreString.Length;
                    while (i > 0)
                    {
                        i -= 3;
                        if (i > 0)
                        	totalScoreString = totalScoreString.Insert(i, ",");
                    }
					TotalScoreLabel.text = totalScoreString;
					
					// The score plus sprite waits until 90% of the target, then moves to (50, 130)
					// while fading.
					if(DrawCurrentScore >= ResultScore * 0.9f && bScorePlus == true && ScorePlusSprite.enabled == false)
					{
						ScorePlusSprite.enabled = true;
						
						TweenPosition.Begin(ScorePlusSprite.gameObject, 1, new Vector3(50, 130, 0));
						TweenAlpha.Begin(ScorePlusSprite.gameObject, 1, 0);
					}
				}
			}
			
			// Once the drawn score passes the stored high score, MainRoot.TotalScore itself is
			// counted up behind it, so the high score has already risen if the popup closes
			// mid-count.
			if(DrawCurrentScore > MainRootScript.TotalScore)
			{
				if(bBestSprite == false)
				{
					bBestSprite = true;
					ResultBestSprite.enabled = true;
					UIStartMenuScript.SetResultShine();
					
					GameObject.Find("GUIVoiceSound").GetComponent<GUIVoiceSound>().BestScoreVoiceSound();
					
					// The badge pops to 1.2 scale, and OnResultBestEnd, called by name when that
					// tween finishes, scales it back down.
					TweenScale Tween = TweenScale.Begin(ResultBestSprite.gameObject, 0.15f, new Vector3(1.2f, 1.2f, 1.0f));
					Tween.method = UITweener.Method.EaseOut;
					Tween.eventReceiver = this.transform.gameObject;
					Tween.callWhenFinished = "OnResultBestEnd";
				}
				
				// Shares fAddLevelBonusScoreUpdateDeltaTime with the score counter above, so while
				// both run the accumulator gains two frame deltas per frame and either block may
				// take the step.
				fAddLevelBonusScoreUpdateDeltaTime += Time.smoothDeltaTime;
				if(fAddLevelBonusScoreUpdateDeltaTime>0.02f)
				{                   
                    fAddLevelBonusScoreUpdateDeltaTime = 0;
					// Same step table as the score, chasing DrawCurrentScore; the clamp below
					// keeps TotalScore from passing it.
					int nDiff = DrawCurrentScore - MainRootScript.TotalScore;
                    if (nDiff > 100000) { MainRootScript.TotalScore += 100000; }
                    else if (nDiff > 10000) { MainRootScript.TotalScore += 10000; }
                    else if (nDiff > 1000) { MainRootScript.TotalScore += 1000; }
                    else if (nDiff > 100) { MainRootScript.TotalScore += 100; }
                    else if (nDiff > 10) { MainRootScript.TotalScore += 10; }
                    else { ++MainRootScript.TotalScore; }

                    if (MainRootScript.TotalScore > DrawCurrentScore)
                        MainRootScript.TotalScore = DrawCurrentScore;
					
					string totalScoreString = MainRootScript.TotalScore.ToString();
                    int i = totalScoreString.Length;
                    while (i > 0)
                    {
                        i -= 3;
                        if (i > 0)
                        	totalScoreString = totalScoreString.Insert(i, ",");
                    }
					HighScoreLabel.text = totalScoreString;
				}			
			}
			
			// Ship counter, active only while the label is looked up; it steps by 100, 10 or 1
			// like the gold counter.
			if(ResultShipLevelLabel != null && DestroyShipCount != DrawShipLevel)
			{
				fAddShipUpdateDeltaTime += Time.smoothDeltaTime;
				if(fAddShipUpdateDeltaTime>0.02f)
				{
                    fAddShipUpdateDeltaTime = 0;
					int nDiff = DestroyShipCount - DrawShipLevel;
                    if (nDiff > 100) { DrawShipLevel += 100; }
                    else if (nDiff > 10) { DrawShipLevel += 10; }
                    else { ++DrawShipLevel; }
                    
                    
                    if(DrawShipLevel >= DestroyShipCount)
						DrawShipLevel = DestroyShipCount;
					
					ResultShipLevelLabel.text = DrawShipLevel.ToString();
				}
			}
		}//fUpdateResultScoring
		
	}
	
	//---------------------------------------------------------------------
	// 결과창 반짝임 업데이트
	//---------------------------------------------------------------------		
	
	void UpdateShine()
	{
		if(bResultShine == false)
			return;
		
		fResultShineSec += Time.smoothDeltaTime;
		
		// Every 0.2 s the shine sprite flips between two frames, and MakePixelPerfect resizes the
		// widget to the new sprite's native size.
		if(fResultShineSec >= 0.2f)
		{
			fResultShineSec = 0;
			
			if(nResultShineFrame == 0)
			{
				ScoreShineSprite.spriteName = "score_shine02";
				ScoreShineSprite.MakePixelPerfect();
				nResultShineFrame++;
			}
			else
			{
				ScoreShineSprite.spriteName = "score_shine01";
				ScoreShineSprite.MakePixelPerfect();
				nResultShineFrame = 0;
			}
		}
	}
	
	//---------------------------------------------------------------------
	// 결과창 반짝임 설정/해제
	//---------------------------------------------------------------------		
	
	public void SetResultShine()
	{
		// Restarts from frame 0, so the first flip, 0.2 s later, shows the second sprite.
		bResultShine = true;
		fResultShineSec = 0;
		nResultShineFrame = 0;
	}
	
	/// <summary>
	/// Stops the flipping and leaves the sprite on whichever frame it last showed.
	/// </summary>
	public void ReleaseResultShine()
	{
		bResultShine = false;
		fResultShineSec = 0;
		nResultShineFrame = 0;
	}

	#region # UI EVENT #	
	
	//---------------------------------------------------------------------
	//	결과창 EVENT
	//---------------------------------------------------------------------
	
	public void OnResultBestEnd()
	{
		// Finish callback of the best badge's pop tween; scales it back to normal over 0.3 s.
		TweenScale.Begin(ResultBestSprite.gameObject, 0.3f, new Vector3(1, 1, 1));
	}
	
	#endregion // # UI EVENT #
	
	#region # OBJECT COMPONENT #
	
	//------------------------------------------------------------------------------
	// GetSpriteObjectComponent
	//------------------------------------------------------------------------------	
	private UISprite GetSpriteObjectComponent(string ObjectName)
	{
		// Name-based lookups; a missing or inactive object makes GameObject.Find return null and
		// GetComponent then throws.
		return GameObject.Find(ObjectName).GetComponent<UISprite>();
	}
	
	//------------------------------------------------------------------------------
	// GetLabelObjectComponent
	//------------------------------------------------------------------------------	
	private UILabel GetLabelObjectComponent(string ObjectName)
	{
		return GameObject.Find(ObjectName).GetComponent<UILabel>();
	}
	
	#endregion OBJECT COMPONENT
	
    //---------------------------------------------------------------------------------
    // 결과화면
    //---------------------------------------------------------------------------------	

	#region # 결과화면 #
	//------------------------------------------------------------------------------
	// DestroyResultPopupPage
	//------------------------------------------------------------------------------	
	public void DestroyResultPopupPage()
	{	
		//----------------------------------------------------------
		// 결과 반영
		//----------------------------------------------------------
		
		if(MainRootScript.TotalScore < ResultScore)
		{
			//하이 스코어 갱신
			MainRootScript.TotalScore = ResultScore;
		}
		
		// Results are applied before the reset below zeroes ResultScore. Gold is added here only
		// if the gold counter never finished and added it, so it lands once per set-up.
		if(bUpdateGold == false)
		{
			//골드 갱신
			MainRootScript.TotalGold += DataManagerScript.GetAddGold();
		}
		
		// Likewise raises the start menu's experience flag only if the experience counter did not.
		if(bUpdateExp == false)
		{
			//경험치 갱신
			UIStartMenuScript.bUpdateExp = true;
		}
		
		//----------------------------------------------------------
		//UI 갱신 해제
		//----------------------------------------------------------
		
		bResultPopupUpdate = false;
		// This releases UIStartMenu's shine; this component's own shine stops because UpdateShine
		// only runs past Update's gate.
		UIStartMenuScript.ReleaseResultShine();
		
		//----------------------------------------------------------
		//UI 결과창 갱신
		//----------------------------------------------------------
		
		nAddExp = 0;
		DrawAddExp = 0;
		ResultExp = 0;
		
		ResultShipLevel = 0;
		DestroyShipCount = 0;
		
		bExpPlus = false;
		bScorePlus = false;
		bGoldPlus = false;
		
		nAddGold = 0;
		DrawAddGold = 0;
		
		// The properties store 0 XORed with the key, so reading them back with the same key gives
		// 0.
		LevelBonus = 0;
		LevelBonusScore = 0;
		ResultScore = 0;
		DrawCurrentScore = 0;		
		
		fResultExpUpdateDeltaTime = 0;
		fAddExpUpdateDeltaTime = 0;
		fAddLevelBonusScoreUpdateDeltaTime = 0;
		// The delay is left at 0 here; SetResultPopupPage restores it to 1 second.
		fUpdateResultScoring = 0;
		
		fAddHighScoreUpdateDeltaTime = 0;
		fAddScoreBonusDeltaTime = 0;
		fAddShipUpdateDeltaTime = 0;
		
		// Nulling the labels keeps Update's counters idle until the next set-up looks them up
		// again.
		AddExpLabel = null;
		AddGoldLabel = null;
		HighScoreLabel = null;
		LevelBonusLabel = null;
		TotalScoreLabel = null;
		ScoreShineSprite = null;
		
		DrawShipLevel = 0;
		ResultShipLevelLabel = null;
	}
	
	//------------------------------------------------------------------------------
	// SetResultPopupPage
	//------------------------------------------------------------------------------	
	public void SetResultPopupPage()
	{			
		//UI 초기화	
		TweenPosition.Begin(GameObject.Find("MainSceneBottomObject"), 0.15f, new Vector3(0, -190, 0));
		
		// Update waits this one second before any counter moves.
		fUpdateResultScoring = 1.0f;
		fResultExpUpdateDeltaTime = 0;
		fAddExpUpdateDeltaTime = 0;
		fAddGoldUpdateDeltaTime = 0;
		fAddLevelBonusScoreUpdateDeltaTime = 0;
		fAddHighScoreUpdateDeltaTime = 0;
		fAddScoreBonusDeltaTime = 0;
		fAddShipUpdateDeltaTime = 0;
	
		bUpdateGold = false;
		bUpdateExp = false;	
		
		// Widgets are looked up on every set-up, since DestroyResultPopupPage nulls them.
		AddExpLabel = GetLabelObjectComponent("AddExpLabel");
		AddGoldLabel = GetLabelObjectComponent("AddGoldLabel");
		HighScoreLabel = GetLabelObjectComponent("HighScoreLabel");
		LevelBonusLabel = GetLabelObjectComponent("LevelBonusLabel");
		TotalScoreLabel = GetLabelObjectComponent("TotalScoreLabel");
		
		// The plus sprites and the best badge start hidden; Update enables them when their
		// thresholds are reached.
		ScorePlusSprite = GetSpriteObjectComponent("ScorePlusSprite");
		ScorePlusSprite.enabled = false;
		
		ExpPlusSprite = GetSpriteObjectComponent("ExpPlusSprite");
		ExpPlusSprite.enabled = false;
		
		GoldPlusSprite = GetSpriteObjectComponent("GoldPlusSprite");
		GoldPlusSprite.enabled = false;
		
		bBestSprite = false;
		ResultBestSprite = GetSpriteObjectComponent("ResultBestSprite");
		ResultBestSprite.enabled = false;
		
		ScoreShineSprite = GetSpriteObjectComponent("ScoreShineSprite");
		ScoreShineSprite.enabled = true;
		// Starts this component's two-frame shine on the score sprite.
		SetResultShine();		
				
		GameObject ResultPopupObject = GameObject.Find("ResultPopupObject");		
				
		//결과 함선 파괴 개수 표시
		ResultShipObject = GameObject.Find("ResultShipObject");		
		// Each object is found before it is deactivated, because GameObject.Find skips inactive
		// objects.
		ResultShipObject.SetActive(false);
		
		ResultShipLevelObject = GameObject.Find("ResultShipLevelObject");	
		ResultShipLevelLabel = GetLabelObjectComponent("ResultShipLevelLabel");	
		ResultShipLevelObject.SetActive(false);
		
		// Only defense mode shows the ship count, starting from DrawShipLevel, which
		// DestroyResultPopupPage resets to 0.
		if(MainRootScript.bDefenseMode == true)
		{	
			//디펜스 모드
			ResultShipLevelObject.SetActive(true);
			ResultShipLevelLabel.text = DrawShipLevel.ToString();
		}
		
		//경험치 획득 표시
		AddExp = DataManagerScript.GetAddExp();
		if(UIItemSelectScript.GameBoosterType == UIItemSelect.BoosterType.ExpPlus)
		{
			bExpPlus = true;
		}
		
		//점수 획득 표시
		ResultScore = DataManagerScript.GetCurrentScore();
		if(UIItemSelectScript.GameBoosterType == UIItemSelect.BoosterType.ScorePlus)
		{
			bScorePlus = true;
		}
		
		//골드 획득 표시
		AddGold = DataManagerScript.GetAddGold();
		if(UIItemSelectScript.GameBoosterType == UIItemSelect.BoosterType.GoldPlus)
		{
			bGoldPlus = true;
		}
		
		// The shown values restart at 0 so Update counts each label up from zero toward its
		// target.
		DrawAddGold = 0;
		AddGoldLabel.text = DrawAddGold.ToString();
		
		DrawAddExp = 0;
		AddExpLabel.text = DrawAddExp.ToString();
				
		//게임중 획득한 스코어 표시
		DrawCurrentScore = 0;
		TotalScoreLabel.text = DrawCurrentScore.ToString();
		
		//최고 점수 표시
		if(MainRootScript.TotalScore == 0)
		{			
			HighScoreLabel.text = "0";
		}
		else
		{
			string totalScoreString = MainRootScript.TotalScore.ToString();
            // Same thousands separator as in Update; a zero high score takes the plain "0" branch
            // above.
            int i = totalScoreString.Length;
            while (i > 0)
            {
                i -= 3;
                if (i > 0)
                	totalScoreString = totalScoreString.Insert(i, ",");
            }
            
			HighScoreLabel.text = totalScoreString;
		}
		
		//---------------------------------------------------------
		//	ResultPopup UPDATE ON
		//---------------------------------------------------------	
		
		bResultPopupUpdate = true;
	}

	#endregion
}
