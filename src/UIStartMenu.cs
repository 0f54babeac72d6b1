/*
 * Runs the start-menu screen of a Unity NGUI scene. Start caches the shared scene managers.
 * MainSceneUpdate accumulates deltaTime, so it is built to be called once per frame; it moves the
 * gold, pearl and experience counters toward MainRoot's values, blinks the result shine and pulses
 * the info and mailbox badges. SetStartMenuPage finds the page's widgets by name and draws the
 * starting values, and DestoryStartMenuPage drops those widgets so the null-checked drawing code
 * skips them. Button handlers tween their button on press and release, and on click open a popup
 * through GameGUIManager and play a sound.
 */
using UnityEngine;
using System;

public class UIStartMenu : MonoBehaviour {
	/// <summary>
	/// Manager references filled in by Start through scene lookups; every later method assumes
	/// Start has already run.
	/// </summary>
	GameGUIManager GUIManagerScript;
	MainRoot MainRootScript;
	GameDataManager DataManagerScript;
	UserHeartMessageTableScript HeartMessageTableScript;
	UIStartRank UIStartRankScript;
	UIMailbox UIMailboxScript;
	
	/// <summary>
	/// Page widgets are looked up by SetStartMenuPage and nulled by DestoryStartMenuPage.
	/// CurrentExpLabel, CurrentLevelLabel and CurrentExpSprite are always set and cleared together,
	/// so a null check on one label guards the other two.
	/// </summary>
	UISprite ResultShineSprite;
	UISprite CurrentExpSprite;
	UISprite InfoNewSprite;
	UISprite MailboxNewSprite;
	UILabel MailBoxLabel;
	UILabel CurrentExpLabel;
	UILabel CurrentLevelLabel;
	
	UILabel GoldCountLabel;
	UILabel PearlCountLabel;
	UILabel MailMessageLabel;
	/// <summary>
	/// Shine state: bResultShine turns the blink on, fResultDefaultDealy counts down the lead-in,
	/// bShineDealy marks that the first frame was shown, fResultShineSec times the 0.2 s flips and
	/// nResultShineFrame picks one of the two sprite frames.
	/// </summary>
	bool bResultShine;
	bool bShineDealy;
	float fResultShineSec;
	float fResultDefaultDealy;
	int nResultShineFrame;
	/// <summary>
	/// Set from outside to start the experience animation; UpdateScoringExp clears it once the
	/// shown experience reaches MainRoot's value.
	/// </summary>
	public bool bUpdateExp;
	
	/// <summary>
	/// Badge pulse state: each timer counts up to 4 s, then its flag triggers one grow-and-wobble
	/// and the timer resets.
	/// </summary>
	bool bMailboxNew;
	bool bCaviarNew;
	float fMailboxNewDealySec;
	float fCaviarNewDealySec;
	/// <summary>
	/// While true, MainSceneUpdate shows and pulses InfoNewSprite; OnGameInfoClick clears it.
	/// </summary>
	public bool bCaviarAdd;
	
	/// <summary>
	/// XOR-masked backing field; read and write it only through the matching property at the end of
	/// the class.
	/// </summary>
	int nDrawCurrentTotalGold;	
	/// <summary>
	/// Per-counter accumulator: a step happens only after more than 0.02 s has built up, then the
	/// accumulator restarts at zero, so each call makes at most one step.
	/// </summary>
	float fGoldUpdateDeltaTime;
	
	int nDrawCurrentTotalPearl;	
	float fPearlUpdateDeltaTime;
	
	int nDrawCurrentExp;
	int nPrevDrawCurrentExp;
	
	int nDrawCurrentLevel;
	int nPrevDrawCurrentLevel;
	float fExpUpdateDeltaTime;
	
	/// <summary>
	/// Finds the objects named MainRoot, GameDataManager, LinePangGUIManager, StartRankGUI and
	/// MailboxGUI and caches their components. Each must exist when Start runs, because
	/// GetComponent is called directly on the Find result.
	/// </summary>
	void Start () {
		GameObject Mainroot_Object = GameObject.Find ("MainRoot");
		MainRootScript = Mainroot_Object.GetComponent<MainRoot> (); 	
		
		GameObject DataManager_Object = GameObject.Find("GameDataManager");
		DataManagerScript = DataManager_Object.GetComponent<GameDataManager>();      
		HeartMessageTableScript = DataManager_Object.GetComponent<UserHeartMessageTableScript>();      
		
		GameObject GUI_Object = GameObject.Find("LinePangGUIManager");
		GUIManagerScript = GUI_Object.GetComponent<GameGUIManager>();      
		
		GameObject StartRank_Object = GameObject.Find("StartRankGUI");
		UIStartRankScript = StartRank_Object.GetComponent<UIStartRank>();      
		
		GameObject Mailbox_Object = GameObject.Find("MailboxGUI");
		UIMailboxScript = Mailbox_Object.GetComponent<UIMailbox>();   

	}

	public void MainSceneUpdate() {
		UpdateShine();
		UpdateScoringGold();
		UpdateScoringPearl();
		UpdateScoringExp();
		
		if(bCaviarAdd){
			if(InfoNewSprite != null){
				InfoNewSprite.enabled = true;
				
				// Badge cycle, with the timer starting at 0: from 1.0 to 1.2 s, each call restarts
				// a 0.4 s ease-in scale back to size 1 and a short one-shot rotation tween. At 4.0
				// s the flag is set, and the block below handles it in the same call. The pattern
				// therefore repeats about every 4 s.
				if(!bCaviarNew){
					fCaviarNewDealySec += Time.smoothDeltaTime;
					if(fCaviarNewDealySec >= 1.0f && fCaviarNewDealySec <= 1.2f){ 
						TweenScale EventObject = TweenScale.Begin (InfoNewSprite.transform.gameObject, 0.4f, Vector3.one);
						EventObject.method = UITweener.Method.EaseIn;
						EventObject.eventReceiver = gameObject;
						
						TweenRotation EventObject1 = TweenRotation.Begin (InfoNewSprite.transform.gameObject, 0.075f, new Quaternion(0,0,0,0));
						EventObject1.style = UITweener.Style.Once;
					}
					
					if(fCaviarNewDealySec >= 4.0f){ 
						bCaviarNew = true;
					}
				}
				
				// The flag is reset, the timer restarts and a 0.4 s grow to 1.2 begins. NGUI sends
				// callWhenFinished to eventReceiver, which is this object, so OnCaviarScale starts
				// the wobble when the grow ends.
				if(bCaviarNew){
					bCaviarNew = false;
					fCaviarNewDealySec = 0;
					
					if(InfoNewSprite != null){  
						TweenScale EventObject = TweenScale.Begin (InfoNewSprite.transform.gameObject, 0.4f, 1.2f * Vector3.one);
						EventObject.method = UITweener.Method.EaseIn;
						EventObject.eventReceiver = gameObject;
						EventObject.callWhenFinished = "OnCaviarScale";
					}
				}
			}
		} else {
			if(InfoNewSprite != null){
				InfoNewSprite.enabled = false;
			}
		}
		
		// The mailbox badge runs the same 4 s cycle as the info badge, driven by the number of
		// entries in dicMailboxTableList. The label shows that count, and both the label and the
		// badge hide when the count is zero.
		if(HeartMessageTableScript.dicMailboxTableList.Count > 0){
			if(MailMessageLabel != null){
				MailMessageLabel.enabled = true;
				MailMessageLabel.text = HeartMessageTableScript.dicMailboxTableList.Count.ToString();
			}		
			if(MailboxNewSprite != null){
				MailboxNewSprite.enabled = true;
				
				if(!bMailboxNew){
					fMailboxNewDealySec += Time.smoothDeltaTime;
					if(fMailboxNewDealySec >= 1.0f && fMailboxNewDealySec <= 1.2f){ 
						TweenScale EventObject = TweenScale.Begin (MailboxNewSprite.transform.gameObject, 0.4f, Vector3.one);
						EventObject.method = UITweener.Method.EaseIn;
						EventObject.eventReceiver = gameObject;
						
						TweenRotation EventObject1 = TweenRotation.Begin (MailboxNewSprite.transform.gameObject, 0.075f, new Quaternion(0,0,0,0));
						EventObject1.style = UITweener.Style.Once;
					}
					
					if(fMailboxNewDealySec >= 4.0f){ 
						bMailboxNew = true;
					}
				}
				
				if(bMailboxNew){
					bMailboxNew = false;
					fMailboxNewDealySec = 0;
					
					if(MailboxNewSprite != null){  
						TweenScale EventObject = TweenScale.Begin (MailboxNewSprite.transform.gameObject, 0.4f, 1.2f * Vector3.one);
						EventObject.method = UITweener.Method.EaseIn;
						EventObject.eventReceiver = gameObject;
						EventObject.callWhenFinished = "OnMailboxScale";
					}
				}
			}
		} else {
			if(MailMessageLabel != null){
				MailMessageLabel.enabled = false;
			}
			if(MailboxNewSprite != null){
				MailboxNewSprite.enabled = false;
			}
		}
		
		// Once a press: GetKeyDown is true only on the frame the key goes down.
		if( Input.GetKeyDown(KeyCode.Escape)){	
			// Opens a yes/no popup of type EXIT_GAME with a fixed prompt text.
			GUIManagerScript.OpenMessagePopup(UIMessagePopup.PopupType.EXIT_GAME, UIMessagePopup.PopupStyle.POPUP_YESNO, 0, 0, "게임을 종료 하시겠습니까?");
		}
	}
	
	/// <summary>
	/// Blinks the best-score shine: after SetResultShine it waits 0.3 s, shows shine01, then swaps
	/// between shine02 and shine01 every 0.2 s. Example: at 0.016 s per call, the delay ends on the
	/// 19th call and the first swap comes about 12 calls later.
	/// </summary>
	void UpdateShine(){ 
		if(bResultShine == false){
			return;
		} 
		
		fResultDefaultDealy -= Time.smoothDeltaTime;
		// While the lead-in is still positive the else branch returns, so the flip timer starts
		// only after the delay ends.
		if(fResultDefaultDealy <= 0.0f){
			fResultDefaultDealy = 0.0f;
			
			// bShineDealy limits this first-frame setup to once per SetResultShine.
			// MakePixelPerfect resizes the sprite to its new image.
			if(bShineDealy == false){ 
				ResultShineSprite.enabled = true;
				ResultShineSprite.spriteName = "bestscore_shine01";				
                ResultShineSprite.MakePixelPerfect();				
				bShineDealy = true;
			}
		} else {
			return;
		}
		
		fResultShineSec += Time.smoothDeltaTime;
		if(fResultShineSec >= 0.2f){
			fResultShineSec = 0.0f;
			
			if(nResultShineFrame == 0){  
				ResultShineSprite.spriteName = "bestscore_shine02";				
                ResultShineSprite.MakePixelPerfect();	
				nResultShineFrame++;
				
			} else {   
				ResultShineSprite.spriteName = "bestscore_shine01";				
                ResultShineSprite.MakePixelPerfect();	
				nResultShineFrame = 0; 
			}	
		}
	}
	
	/// <summary>
	/// Moves the shown gold one step per tick toward MainRoot.TotalGold, using the largest power of
	/// ten the gap strictly exceeds, then redraws the label with commas. Example: from 0 to 2345
	/// the steps are +1000 twice, +100 three times, +10 four times and +1 five times, 14 ticks in
	/// all. A step is never larger than the gap, so the count lands on the target.
	/// </summary>
	void UpdateScoringGold ()  {
		if(DrawCurrentTotalGold == MainRootScript.TotalGold){
			return;	
		}
		
		// Falling case: the gap is shown minus target, stepped down with the same table.
		if(DrawCurrentTotalGold > MainRootScript.TotalGold){                                                        
			fGoldUpdateDeltaTime += Time.deltaTime;
			if (fGoldUpdateDeltaTime > 0.020f){
				fGoldUpdateDeltaTime = 0.0f;			
				
				int nOutlet = DrawCurrentTotalGold - MainRootScript.TotalGold;
				if(nOutlet > 1000000){
					DrawCurrentTotalGold -= 1000000;
				} else if(nOutlet > 100000){
					DrawCurrentTotalGold -= 100000;
				} else if(nOutlet > 10000){
					DrawCurrentTotalGold -= 10000;
				} else if(nOutlet > 1000){
					DrawCurrentTotalGold -= 1000;
				} else if(nOutlet > 100){
					DrawCurrentTotalGold -= 100;
				} else if(nOutlet > 10){
					DrawCurrentTotalGold -= 10;
				} else {
					DrawCurrentTotalGold -= 1;  		
				}				
			}
		} else if(MainRootScript.TotalGold > DrawCurrentTotalGold){                                                        
			// Rising case mirrors the falling one, with the gap measured the other way round.
			fGoldUpdateDeltaTime += Time.deltaTime;
			if (fGoldUpdateDeltaTime > 0.020f){
				fGoldUpdateDeltaTime = 0.0f;			
				
				int nOutlet = MainRootScript.TotalGold - DrawCurrentTotalGold;
				if(nOutlet > 1000000){
					DrawCurrentTotalGold += 1000000;
				} else if(nOutlet > 100000){
					DrawCurrentTotalGold += 100000;
				} else if(nOutlet > 10000){
					DrawCurrentTotalGold += 10000;
				} else if(nOutlet > 1000){
					DrawCurrentTotalGold += 1000;
				} else if(nOutlet > 100){
					DrawCurrentTotalGold += 100;
				} else if(nOutlet > 10){
					DrawCurrentTotalGold += 10;
				} else {
					DrawCurrentTotalGold += 1;  		
				}				
			}
		} else {
			DrawCurrentTotalGold = MainRootScript.TotalGold;
		}
		
		// Groups digits in threes from the right. Example: 1234567 has length 7, so commas go in
		// at index 4 and then index 1, giving 1,234,567; index -2 ends the loop. A string with a
		// minus sign is left ungrouped.
		if(GoldCountLabel != null){ 
			string strGold = DrawCurrentTotalGold.ToString();
			int nMinus = strGold.IndexOf("-");  
			
			if(nMinus < 0){ 
				int nIndex = strGold.Length;
				while(nIndex > 0){				
					nIndex -= 3;
					if(nIndex > 0){
						strGold = strGold.Insert(nIndex, ",");
					}
				} 
			}    
			
			GoldCountLabel.text = strGold;
		}
	}
	
	/// <summary>
	/// Same stepping as the gold counter, toward MainRoot.TotalCash, but the largest step is 1000.
	/// A gap of 25000 therefore takes 24 steps of 1000 before the smaller steps begin.
	/// </summary>
	void UpdateScoringPearl ()  {	
		if(DrawCurrentTotalPearl == MainRootScript.TotalCash){
			return;	
		}
		
		if(DrawCurrentTotalPearl > MainRootScript.TotalCash){                                                        
			fPearlUpdateDeltaTime += Time.deltaTime;
			if (fPearlUpdateDeltaTime > 0.020f){
				fPearlUpdateDeltaTime = 0.0f;			
				
				int nOutlet = DrawCurrentTotalPearl - MainRootScript.TotalCash;
				if(nOutlet > 1000){
					DrawCurrentTotalPearl -= 1000;
				} else if(nOutlet > 100){
					DrawCurrentTotalPearl -= 100;
				} else if(nOutlet > 10){
					DrawCurrentTotalPearl -= 10;
				} else {
					DrawCurrentTotalPearl -= 1;  		
				}				
			}
		} else if(MainRootScript.TotalCash > DrawCurrentTotalPearl){                                                        
			fPearlUpdateDeltaTime += Time.deltaTime;
			if (fPearlUpdateDeltaTime > 0.020f){
				fPearlUpdateDeltaTime = 0.0f;			
				
				int nOutlet = MainRootScript.TotalCash - DrawCurrentTotalPearl;
				if(nOutlet > 1000){
					DrawCurrentTotalPearl += 1000;
				} else if(nOutlet > 100){
					DrawCurrentTotalPearl += 100;
				} else if(nOutlet > 10){
					DrawCurrentTotalPearl += 10;
				} else {
					DrawCurrentTotalPearl += 1;  		
				}				
			}
		} else {
			DrawCurrentTotalPearl = MainRootScript.TotalCash;
		}
		
		// Same comma grouping as the gold label.
		if(PearlCountLabel != null){ 
			string strPearl = DrawCurrentTotalPearl.ToString();
			int nMinus = strPearl.IndexOf("-");  
			
			if(nMinus < 0){ 
				int nIndex = strPearl.Length;
				while(nIndex > 0){				
					nIndex -= 3;
					if(nIndex > 0){
						strPearl = strPearl.Insert(nIndex, ",");
					}
				} 
			}    
			
			PearlCountLabel.text = strPearl;
		}
	}
	
	/// <summary>
	/// Runs only while bUpdateExp is set. While the two level values differ, the bar fills to
	/// PrevLevelExp of the shown level, then that level goes up by one and experience restarts at
	/// 0. Once the levels match, the bar counts up to MainRoot.CurrentExp instead.
	/// </summary>
	void UpdateScoringExp ()  { 
		if(!bUpdateExp){
			return;
		} 
		
		if(DrawCurrentLevel != PrevDrawCurrentLevel){	// 레벨 업 되었을 경우. 				
			// The cap is fetched on every call, before the tick test, because the percentage below
			// divides by it.
			int nCurrMaxExp = DataManagerScript.PrevLevelExp(PrevDrawCurrentLevel);
			
			fExpUpdateDeltaTime += Time.deltaTime;
			if (fExpUpdateDeltaTime > 0.020f){
				fExpUpdateDeltaTime = 0.0f;			
				
				int nOutlet = nCurrMaxExp - DrawCurrentExp;
				if(nOutlet > 100){
					DrawCurrentExp += 100;
				} else if(nOutlet > 10){
					DrawCurrentExp += 10;
				} else {
					DrawCurrentExp += 1;  		
				}				
				
				// Reaching the cap rolls over to the next level with an empty bar, so each extra
				// level fills from zero.
				if(DrawCurrentExp >= nCurrMaxExp){
					PrevDrawCurrentLevel++;
					DrawCurrentExp = 0;
				}
			} 
			
			// Redrawn on every call, whether or not a tick happened. Example: 45 of 200 gives
			// 22.5, which the int cast cuts to 22, so the label reads 22% and the fill is 0.22.
			if(CurrentExpLabel != null){ 
				int nPercent = (int)(((float)DrawCurrentExp/(float)nCurrMaxExp) * 100);	
				CurrentExpLabel.text = nPercent.ToString() + "%";
				CurrentLevelLabel.text = PrevDrawCurrentLevel.ToString();
				
				CurrentExpSprite.fillAmount = nPercent/100.0f;
			}	
		} else if(DrawCurrentExp != MainRootScript.CurrentExp){              
			fExpUpdateDeltaTime += Time.deltaTime;
			if (fExpUpdateDeltaTime > 0.020f){
				fExpUpdateDeltaTime = 0.0f;			
				
				int nOutlet = MainRootScript.CurrentExp - DrawCurrentExp;
				if(nOutlet > 100){
					DrawCurrentExp += 100;
				} else if(nOutlet > 10){
					DrawCurrentExp += 10;
				} else {
					DrawCurrentExp += 1;  		
				}				
				
				// On reaching or passing the target, the shown value is written into
				// MainRoot.CurrentExp and the flag is cleared, so the next call returns at once.
				if(DrawCurrentExp >= MainRootScript.CurrentExp){ 
					MainRootScript.CurrentExp = DrawCurrentExp; 
					
					bUpdateExp = false;
				}
			} 

			// The cap is recomputed here because this branch did not fetch it.
			if(CurrentExpLabel != null){   
				int nCurrMaxExp = DataManagerScript.PrevLevelExp(PrevDrawCurrentLevel);
				int nPercent = (int)(((float)DrawCurrentExp/(float)nCurrMaxExp) * 100);	
				CurrentExpLabel.text = nPercent.ToString() + "%";
				CurrentLevelLabel.text = PrevDrawCurrentLevel.ToString();
				
				CurrentExpSprite.fillAmount = nPercent/100.0f;
			}	
		}
	}
	
	/// <summary>
	/// Arms the shine with a 0.3 s lead-in. Clearing bShineDealy lets UpdateShine show the first
	/// frame again.
	/// </summary>
	public void SetResultShine(){
		bResultShine = true;
		bShineDealy = false;
		fResultDefaultDealy = 0.3f;
		fResultShineSec = 0.0f;
		nResultShineFrame = 0;
	}
	
	/// <summary>
	/// Stops the shine and hides its sprite. This relies on SetStartMenuPage having set
	/// ResultShineSprite.
	/// </summary>
	public void ReleaseResultShine(){ 
		bResultShine = false;
		fResultShineSec = 0.0f;
		nResultShineFrame = 0;
		fResultDefaultDealy = 0.0f;
		
		ResultShineSprite.enabled = false;
	}
	
	/// <summary>
	/// Sets shop type 1 and clears bPearlPopup before opening the gold popup. It then hides the
	/// start sprite, resets enStartFalg to None and plays the button sound, finding GUISound by
	/// name on each click.
	/// </summary>
	public void OnBuyGoldClick(){
		UIStartRankScript.nShopType = 1;   
		GUIManagerScript.bPearlPopup = false;
		GUIManagerScript.OpenBuyGoldPopup();
		UIStartRankScript.SetStartSpriteEnable(false);
		UIStartRankScript.enStartFalg = UIStartRank.StartFlag.None;  
		
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound();  
	}   
	
	/// <summary>
	/// Mirrors OnBuyGoldClick, but with shop type 0 and bPearlPopup set, and it opens the pearl
	/// popup.
	/// </summary>
	public void OnBuyPearlClick(){
		UIStartRankScript.nShopType = 0;   
		GUIManagerScript.bPearlPopup = true;
		GUIManagerScript.OpenUIPearlPopup();
		UIStartRankScript.SetStartSpriteEnable(false);
		UIStartRankScript.enStartFalg = UIStartRank.StartFlag.None;
		
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound();  
	} 
	
    
    /// <summary>
    /// Press shrinks the named object to (0.6, 0.8, 1) over 0.15 s with ease-out, and the paired
    /// release springs it back to full size over 0.3 s with a bounce. The other Press/Release pairs
    /// below do the same on their own named objects.
    /// </summary>
    public void OnAddFriendPress() {
        GameObject AreaCheckerObject = GameObject.Find("MainPopFriend");
        TweenScale EventObject = TweenScale.Begin (AreaCheckerObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f)); 
        EventObject.method = UITweener.Method.EaseOut;
    }
    
    public void OnAddFriendRelease() { 
        GameObject AreaCheckerObject = GameObject.Find("MainPopFriend");
        TweenScale EventObject = TweenScale.Begin (AreaCheckerObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f)); 
        EventObject.method = UITweener.Method.BounceIn;
    } 
	 
	/// <summary>
	/// Opens the add-friend popup, hides the start sprite and plays the button sound. The mailbox,
	/// option and gift clicks follow this pattern with their own popups.
	/// </summary>
	public void OnAddFriendClick(){
		GUIManagerScript.OpenAddFriendPopup();
		UIStartRankScript.SetStartSpriteEnable(false);  
		
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound();  
	}
	
	public void OnMailBoxClick(){
		GUIManagerScript.OpenMailboxPopup();
		UIStartRankScript.SetStartSpriteEnable(false); 
		
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound();  
	}
    
    public void OnMailBoxPress() {
        GameObject AreaCheckerObject = GameObject.Find("MainPopMail");
        TweenScale EventObject = TweenScale.Begin (AreaCheckerObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f)); 
        EventObject.method = UITweener.Method.EaseOut;
    }
    
    public void OnMailBoxRelease() { 
        GameObject AreaCheckerObject = GameObject.Find("MainPopMail");
        TweenScale EventObject = TweenScale.Begin (AreaCheckerObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f)); 
        EventObject.method = UITweener.Method.BounceIn;
    }  
    
    public void OnOptionPress() {
        GameObject AreaCheckerObject = GameObject.Find("MainPopOption");
        TweenScale EventObject = TweenScale.Begin (AreaCheckerObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f)); 
        EventObject.method = UITweener.Method.EaseOut;
    }
    
    public void OnOptionRelease() { 
        GameObject AreaCheckerObject = GameObject.Find("MainPopOption");
        TweenScale EventObject = TweenScale.Begin (AreaCheckerObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f)); 
        EventObject.method = UITweener.Method.BounceIn;
    } 
	 
	public void OnOptionClick(){   
		GUIManagerScript.OpenOptionPopup();
		UIStartRankScript.SetStartSpriteEnable(false); 
		
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound();  
	}  
    
    public void OnGameInfoPress() {
        GameObject AreaCheckerObject = GameObject.Find("MainPopInfo");
        TweenScale EventObject = TweenScale.Begin (AreaCheckerObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f)); 
        EventObject.method = UITweener.Method.EaseOut;
    }
    
    public void OnGameInfoRelease() { 
        GameObject AreaCheckerObject = GameObject.Find("MainPopInfo");
        TweenScale EventObject = TweenScale.Begin (AreaCheckerObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f)); 
        EventObject.method = UITweener.Method.BounceIn;
    } 
	 
	/// <summary>
	/// Clearing bCaviarAdd makes the next MainSceneUpdate hide the info badge. This click leaves
	/// the start sprite as it is.
	/// </summary>
	public void OnGameInfoClick(){
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound(); 
		
		bCaviarAdd = false;
		GUIManagerScript.OpenUIInvenPopup();
	}
     
    public void OnMessageGiftPress() {
        GameObject AreaCheckerObject = GameObject.Find("MainPopGift");
        TweenScale EventObject = TweenScale.Begin (AreaCheckerObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f)); 
        EventObject.method = UITweener.Method.EaseOut;
    }
    
    public void OnMessageGiftRelease() { 
        GameObject AreaCheckerObject = GameObject.Find("MainPopGift");
        TweenScale EventObject = TweenScale.Begin (AreaCheckerObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f)); 
        EventObject.method = UITweener.Method.BounceIn;
    } 
	  
	public void OnMessageGiftClick(){  
		GUIManagerScript.OpenGiftFriendPopup();
		UIStartRankScript.SetStartSpriteEnable(false); 
		
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound();  
	}
	
	public void OnPetshopPress() {
        GameObject AreaCheckerObject = GameObject.Find("MainPopPetshop");
        TweenScale EventObject = TweenScale.Begin (AreaCheckerObject, 0.15f, new Vector3(0.6f, 0.8f, 1.0f)); 
        EventObject.method = UITweener.Method.EaseOut;
    }
    
    public void OnPetshopRelease() { 
        GameObject AreaCheckerObject = GameObject.Find("MainPopPetshop");
        TweenScale EventObject = TweenScale.Begin (AreaCheckerObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f)); 
        EventObject.method = UITweener.Method.BounceIn;
    } 
	 
	/// <summary>
	/// Plays the sound first, then opens the whale popup; the start sprite is left unchanged.
	/// </summary>
	public void OnPetshopClick(){
		GameObject SoundObject = GameObject.Find("GUISound");
		GUISound SoundScript = SoundObject.GetComponent<GUISound>();   		
		SoundScript.UIButtonSound();  
		
		GUIManagerScript.OpenWhalePopup();
	}
	
	/// <summary>
	/// Finish callback of the info badge's grow tween. It starts a 0.08 s ping-pong rotation that
	/// swings z between -5 and 5 degrees and keeps going until the badge cycle next starts a
	/// rotation tween on that object.
	/// </summary>
	public void OnCaviarScale(){ 
		TweenRotation SubObject = TweenRotation.Begin(InfoNewSprite.transform.gameObject, 0.08f, new Quaternion(0,0,0,0));
		SubObject.style = UITweener.Style.PingPong;
		SubObject.from.z = -5.0f;
		SubObject.to.z = 5.0f;
		SubObject.eventReceiver = gameObject;
	}
	
	/// <summary>
	/// Same wobble, applied to the mailbox badge.
	/// </summary>
	public void OnMailboxScale(){ 
		TweenRotation SubObject = TweenRotation.Begin(MailboxNewSprite.transform.gameObject, 0.08f, new Quaternion(0,0,0,0));
		SubObject.style = UITweener.Style.PingPong;
		SubObject.from.z = -5.0f;
		SubObject.to.z = 5.0f;
		SubObject.eventReceiver = gameObject;
	}
	
	/// <summary>
	/// Returns the UISprite on the object found by name; that object must exist, since GetComponent
	/// is called on the Find result directly.
	/// </summary>
	UISprite GetSpriteObjectComponent(string ObjectName){
		GameObject NoticeObject = GameObject.Find(ObjectName);
		return NoticeObject.GetComponent<UISprite>();   
	}
	
	UILabel GetLabelObjectComponent(string ObjectName){
		GameObject NoticeObject = GameObject.Find(ObjectName);
		return NoticeObject.GetComponent<UILabel>();   
	}
	
	/// <summary>
	/// Drops every page widget reference and stops the experience animation, so the null checks in
	/// MainSceneUpdate skip drawing. SetStartMenuPage must run again before the page is drawn.
	/// </summary>
	public void DestoryStartMenuPage(){ 
		MailBoxLabel = null;
		CurrentExpLabel = null;   
		CurrentLevelLabel = null;
		GoldCountLabel = null;
		PearlCountLabel = null;
		MailMessageLabel = null;    
		
		ResultShineSprite = null;   
		CurrentExpSprite = null;
		InfoNewSprite = null;
		MailboxNewSprite = null;
		
		bUpdateExp = false;
	}
	
	/// <summary>
	/// Resets the timers and flags and snaps the shown gold and pearl to MainRoot's values, so no
	/// count-up plays on entry. It then finds each widget by name, hides the shine and info badge,
	/// and draws the level, the experience percentage and the grouped totals. Start must have run
	/// first.
	/// </summary>
	public void SetStartMenuPage(){ 
		fGoldUpdateDeltaTime = 0.0f;	
		fPearlUpdateDeltaTime = 0.0f;			
		fExpUpdateDeltaTime = 0.0f; 
		
		bResultShine = false;
		fResultShineSec = 0.0f;
		nResultShineFrame = 0;
		bUpdateExp = false;
		
		DrawCurrentTotalGold = MainRootScript.TotalGold;  
		DrawCurrentTotalPearl = MainRootScript.TotalCash;   
		
		ResultShineSprite = GetSpriteObjectComponent("ResultShineSprite");
		ResultShineSprite.enabled = false;
		
		CurrentExpSprite = GetSpriteObjectComponent("CurrentExpSprite");
		InfoNewSprite = GetSpriteObjectComponent("InfoNewSprite");
		InfoNewSprite.enabled = false;
		MailboxNewSprite = GetSpriteObjectComponent("MailboxNewSprite");
		
		CurrentExpLabel = GetLabelObjectComponent("CurrentExpLabel");
		CurrentLevelLabel = GetLabelObjectComponent("CurrentLevelLabel");
		GoldCountLabel = GetLabelObjectComponent("GoldCountLabel");
		PearlCountLabel = GetLabelObjectComponent("PearlCountLabel");
		MailMessageLabel = GetLabelObjectComponent("MailMessageLabel");
		
		// The mail count is written only when there is mail; MainSceneUpdate toggles the label's
		// visibility.
		if(HeartMessageTableScript.dicMailboxTableList.Count > 0){ 
			MailMessageLabel.text = HeartMessageTableScript.dicMailboxTableList.Count.ToString();
		}
		
		// Uses the shown experience and level as earlier animation left them, not MainRoot's
		// current values.
		int nCurrMaxExp = DataManagerScript.PrevLevelExp(PrevDrawCurrentLevel);
		int nPercent = (int)(((float)DrawCurrentExp/(float)nCurrMaxExp) * 100);	
		CurrentExpLabel.text = nPercent.ToString() + "%";
		CurrentLevelLabel.text = PrevDrawCurrentLevel.ToString();
		CurrentExpSprite.fillAmount = nPercent/100.0f;
		
		// Same comma grouping as in UpdateScoringGold.
		string strGold = DrawCurrentTotalGold.ToString();
		int nMinus = strGold.IndexOf("-");  
		
		if(nMinus < 0){ 
			int nIndex = strGold.Length;
			while(nIndex > 0){				
				nIndex -= 3;
				if(nIndex > 0){
					strGold = strGold.Insert(nIndex, ",");
				}
			} 
		}    
		
		GoldCountLabel.text = strGold;
		
		
		string strPearl = DrawCurrentTotalPearl.ToString();
		nMinus = strPearl.IndexOf("-");
		
		if(nMinus < 0){ 
			int nIndex = strPearl.Length;
			while(nIndex > 0){				
				nIndex -= 3;
				if(nIndex > 0){
					strPearl = strPearl.Insert(nIndex, ",");
				}
			} 
		}     
		    
		PearlCountLabel.text = strPearl;
	}
	
	/// <summary>
	/// Stores the value XORed with MainRoot.KeyCode and XORs again on read, since (v ^ k) ^ k
	/// equals v. Example with k = 5: setting 12 stores 9, and reading gives 12 back. Reads are
	/// right only while KeyCode is unchanged since the set. An unset field holds 0, so it reads
	/// back as KeyCode itself.
	/// </summary>
	public int DrawCurrentTotalGold{ 
		get 
		{ 
			int Mix = nDrawCurrentTotalGold^MainRootScript.KeyCode;
			return Mix;
		}
		set 
		{
			nDrawCurrentTotalGold = value^MainRootScript.KeyCode;
			
		}
	}
	
	/// <summary>
	/// Same XOR masking as DrawCurrentTotalGold.
	/// </summary>
	public int DrawCurrentTotalPearl{ 
		get 
		{ 
			int Mix = nDrawCurrentTotalPearl^MainRootScript.KeyCode;
			return Mix;
		}
		set 
		{
			nDrawCurrentTotalPearl = value^MainRootScript.KeyCode;
			
		}
	}
	
	/// <summary>
	/// Same masking. In this class, UpdateScoringExp writes it, and the experience animation and
	/// SetStartMenuPage read it.
	/// </summary>
	public int DrawCurrentExp{ 
		get 
		{ 
			int Mix = nDrawCurrentExp^MainRootScript.KeyCode;
			return Mix;
		}
		set 
		{
			nDrawCurrentExp = value^MainRootScript.KeyCode;
			
		}
	}
	
	/// <summary>
	/// Same XOR masking as the other counters.
	/// </summary>
	public int PrevDrawCurrentExp{ 
		get 
		{ 
			int Mix = nPrevDrawCurrentExp^MainRootScript.KeyCode;
			return Mix;
		}
		set 
		{
			nPrevDrawCurrentExp = value^MainRootScript.KeyCode;
			
		}
	}  
	
	
	/// <summary>
	/// Same masking; UpdateScoringExp compares it with PrevDrawCurrentLevel to decide whether a
	/// level-up fill is still running.
	/// </summary>
	public int DrawCurrentLevel{ 
		get 
		{ 
			int Mix = nDrawCurrentLevel^MainRootScript.KeyCode;
			return Mix;
		}
		set 
		{
			nDrawCurrentLevel = value^MainRootScript.KeyCode;
			
		}
	}
	
	/// <summary>
	/// Same masking; holds the level whose bar is drawn, which UpdateScoringExp advances one at a
	/// time until it equals DrawCurrentLevel.
	/// </summary>
	public int PrevDrawCurrentLevel{ 
		get 
		{ 
			int Mix = nPrevDrawCurrentLevel^MainRootScript.KeyCode;
			return Mix;
		}
		set 
		{
			nPrevDrawCurrentLevel = value^MainRootScript.KeyCode;
			
		}
	}  
}
