/*
 * Runs the in-game heads-up display for the puzzle scene and the defense scene. It caches sprites,
 * labels and objects that it finds by name, animates them every frame, and moves the round through
 * its phases by reading and setting MainRoot's game event. SetMainGamePage must run first: it
 * looks up every reference, resets the round state and switches the event to StartWait. From there
 * Update counts Ready and Go down, runs the round clock, and on time-out goes to a continue offer,
 * a last-pang sweep or the end of the game. Other scripts call in with fever, combo, miss, gauge,
 * blind and boss updates, and the pet methods launch one of four animated creatures that sweep the
 * board and call back into PuzzleManager. fWaitElaspeTime is a single countdown shared by every
 * phase and by the whistle item, so each phase sets it before switching.
 */
using UnityEngine;

public class UIMainGame : MonoBehaviour
{
    /// <summary>
    /// SetMainGamePage copies this into fWaitElaspeTime. Update shows Go once the countdown reaches
    /// 1, so with the default of 3.0 the Ready banner stays up for about two seconds.
    /// </summary>
    public float WaitTime = 3.0f;

    /// <summary>
    /// Scene-wide managers that Start looks up by object name. Update and the public methods use
    /// them without null checks, so each named object must exist and be active when Start runs.
    /// </summary>
    MainRoot MainRootScript;
    PuzzleManager PuzzleManagerScript;
    GameDataManager GameDataManagerScript;
    GameItemDataSettings ItemDataScript;
    GameGUIManager GUIManagerScript;
    GUISound GUISoundScript;
    GUIVoiceSound GUIVoiceSoundScript;
    UIItemSelect UIItemSelectScript;

    // 쉽 정보.
    ShipDataScript ShipScript;

    // 라벨 & UI.
    UILabel LeftTimeLabel;
    /// <summary>
    /// SetMainGamePage fills the label and object references below and DestroyMainGamePage clears
    /// them. Update null-checks only the score and gold labels, so every other reference must be
    /// set whenever a game scene is active.
    /// </summary>
    UILabel CurrentScoreLabel;
    GameObject InGameGoObject;
    GameObject InGameReadyObject;
    GameObject InGameTimeOverObject;
    GameObject InGameLastSaveObject;
    GameObject GameBoomObject;
    GameObject GamePauseObject;
    GameObject InGameEventObject;
    GameObject InGameComboObject;
    GameObject InGameLinkObject;
    GameObject InGameFeverObject;
    UILabel InGameComboLabel;
    UILabel InGameLinkLabel;
    UILabel InGameEarnGoldLabel;
    UISprite InGameComboSprite;
    UISprite InGameLinkSprite;
    UISprite InGameMissSprite;
    UISprite InGameGoSprite;
    UISprite InGameReadySprite;
    UISprite InGameTimeOverSprite;
    UISprite InGameBlindSprite;
    UISprite InGameLastSprite;
    UISprite LeftTimeBarSprite;
    UISprite InGameFeverMultiplySprite;
    UISprite InGameFeverMessageSprite;
    UISprite InGameFeverXSprite;
    UISprite InGameBoomSprite;
    UISprite InGameBoomArrowSprite;
    UISprite InGameBoomFrontSprite;
    UISprite InGameBoomBackSprite;
    UISprite InGameBomeBarSprite;
    UISprite FeverBlackSprite;
    UISprite LastWhaleSprite;
    UISprite LastKWhaleSprite;
    UISprite LastSharkSprite;
    UISprite LastSharkSprite2;
    UISprite LastMantaRaySprite;
    GameObject LastWhaleObject;
    GameObject LastWhaleObject2;
    UISprite InGameWhaleEffectSprite;
    UISprite InGamePowerSprite;
    GameObject LeftTimeObject;

    

    /// <summary>
    /// One sprite per item slot, found as InGameItemSlotSprite0 to InGameItemSlotSprite2. Each
    /// stays hidden unless the matching UIItemSelect slot holds an item.
    /// </summary>
    UISprite[] InGameItemSlotSprite = new UISprite[3];

    /// <summary>
    /// Each pet launch instantiates this prefab once and parents it to the pet sprite. The pet
    /// update methods destroy it when the pet leaves the screen.
    /// </summary>
    public GameObject WhaleEffectPrefab;
    GameObject CurrentWhaleEffectObject;

    /// <summary>
    /// bLastPangStart makes the LastPangGame phase call SetLastSave and show its banner only once.
    /// bEndGame is set by OnLastSaveEnd and lets that phase move on to EndGame.
    /// </summary>
    bool bLastPangStart = false;
    bool bEndGame = false;
    /// <summary>
    /// bWhaleMoving gates every pet update method. For the killer whale, nWhaleSpin is 0 while the
    /// normal frames play and becomes 1 after one full cycle, which switches to the spin frames; a
    /// value of -1 keeps the normal frames looping.
    /// </summary>
    bool bWhaleMoving = false;
    int nWhaleSpin = 0;
    /// <summary>
    /// Set when the pet first comes within 32 units of its target. This makes SetLastPang or
    /// SelectedWhalePuzzleRelease run once per launch, and it also raises the pet's speed to 440
    /// units per second for the rest of the flight.
    /// </summary>
    bool bSetLastpang = false;
    int nWhaleDrawTexture = 0;
    float fWhaleDealySec = 0.0f;
    /// <summary>
    /// Four parallel arrays of 13 sprites, found as FeverSprite1..13, InGameFeverSprite1..13 and so
    /// on. During fever, indices 0-6 and 7-12 are the two frames of a blink. Outside fever,
    /// SetFeverCount uses indices 1-5 as a count display.
    /// </summary>
    UISprite[] FeverSprite = new UISprite[13];
    UISprite[] InGameFeverSprite = new UISprite[13];
    UISprite[] DoubleFeverSprite = new UISprite[13];
    UISprite[] DoubleInGameFeverSprite = new UISprite[13];

    /// <summary>
    /// Per-effect frame index and delay. SetWhale and SetMantaRay reset all eight entries to zero.
    /// </summary>
    UISprite[] LastWhaleEffectSprite = new UISprite[8];
    int[] nWhaleLastEffectDrawTexture = new int[8];
    float[] fWhaleLastEffectDealySec = new float[8];


    /// <summary>
    /// Unit vector pointing from the target to the start position. The pet update methods subtract
    /// it, scaled by the frame's travel distance, so the pet moves toward the target.
    /// vecWhaleLastPos2 does the same for the second shark during fever.
    /// </summary>
    Vector3 vecWhaleLastPos;
    Vector3 vecWhaleLastPos2;

    /// <summary>
    /// Urchin animation state for the boom button. fUrchinUpdateDealySec is the number of seconds
    /// per frame, chosen from the boom gauge ratio that is kept in fBoomBarValue.
    /// </summary>
    int nUrchinDrawTexture = 0;
    float fUrchinUpdateDealySec = 0;
    float fUrchinDealySec = 0;
    float fBoomBarValue = 0;

    /// <summary>
    /// Each flag marks an overlay that is showing, and each float holds its remaining seconds.
    /// Update counts these down and hides the overlay at zero or below.
    /// </summary>
    bool bLink = false;
    float fLinkShowSec = 0;
    bool bCombo = false;
    float fComboShowSec = 0;
    bool bMiss = false;
    float fMissShowSec = 0;

    /// <summary>
    /// The fever message shows for 0.8 s (set in SetFeverMessageObject), after which Update hides
    /// the message, the x sign and the multiplier sprites.
    /// </summary>
    bool bFeverMessage = false;
    float fFeverMessageShowSec = 0;

    /// <summary>
    /// bFever is true from a successful SetFever until DisableFever. fFeverTimeSec holds the
    /// seconds left. nFeverCount is the tally returned by SetFeverCount, and SetFever and
    /// DisableFever reset it.
    /// </summary>
    bool bFever = false;
    int nFeverCount = 0;
    float fFeverTimeSec = 0;
    float fFeverDrawSec = 0;
    bool bFeverDrawType = false;
    /// <summary>
    /// Set by a whistle press in OnBoomClick. Update calls PuzzleManager.CreateItemWhistle once the
    /// 0.5 s pause on the shared countdown has run out.
    /// </summary>
    bool bWhistle = false;
    bool bDoubleFever = false;
    float fDoubleFeverTimeSec = 0;
    float fDoubleFeverDrawSec = 0;
    bool bDoubleFeverDrawType = false;
    bool bTripleFever = false;

    /// <summary>
    /// The values the score and gold labels currently show. Update moves them toward MainRoot's
    /// CurrentScore and EarnGold, and rewrites a label only when its value differs.
    /// </summary>
    int DrawCurrentTotalScore = 0;
    int DrawCurrentEarnGold = 0;
    
    float fAddGoldUpdateDeltaTime;

    /// <summary>
    /// Shared countdown. It is used for Ready to Go, Go to clock start, the whistle pause, the
    /// time-over banner, the delay before the last save and the delay before the end scene. The
    /// puzzle clock and the boss clock run only while it is exactly 0.
    /// </summary>
    float fWaitElaspeTime = 0;

    /// <summary>
    /// nGameTimer holds the whole seconds left, stored XORed with MainRoot.KeyCode, and should be
    /// read and written only through GameTimer. fMainGameTimer holds the seconds left as a float.
    /// fDeafultGameTime is the full duration, used as the divisor for the time bar.
    /// </summary>
    int nGameTimer;
	float fMainGameTimer;
	float fDeafultGameTime;

    /// <summary>
    /// Makes the five-second warning sound play only once per round. SetMainGamePage clears it.
    /// </summary>
    bool bLeftGameTimeSound = false;

    /// <summary>
    /// While set, StartWait does not count down. Once bFallDownEnd is true, Update opens the help
    /// popup once and then clears this flag.
    /// </summary>
    bool bInGameHelp = false;
    bool bReadyGame = false;

    /// <summary>
    /// Set from outside this class. In defense mode SetMainGamePage sets it to true immediately, so
    /// a pending help popup does not wait for pieces to fall.
    /// </summary>
    public bool bFallDownEnd = false;
    float fGravity = 0;

    /// <summary>
    /// bLeadGame records that a continue was offered this round; the LeadGameWait phase sets it.
    /// bPlayLeadGame records that LeadGameTime bought one. The next time-out compares the two to
    /// decide whether to show the time-over banner.
    /// </summary>
    bool bLeadGame = false;
    bool bPlayLeadGame = false;

    /// <summary>
    /// In each frame enum below, the member names are sprite names. Code casts an index to the enum
    /// and calls ToString to get spriteName, and TotalCount is the frame count used to wrap the
    /// index back to 0.
    /// </summary>
    enum NormalUrchinTextureNameList
    {
        urchin0,
        urchin1,
        urchin2,
        urchin3,
        urchin4,
        urchin5,
        urchin6,
        urchin7,
        urchin8,
        urchin9,
        urchin10,
        urchin11,
        urchin12,
        TotalCount,
    };

    /// <summary>
    /// Thirty whale frames. UpdateWhale advances them every 0.030 s, so one loop takes about 0.9 s.
    /// </summary>
    enum LastWhaleTextureNameList
    {
        whale0000,
        whale0001,
        whale0002,
        whale0003,
        whale0004,
        whale0005,
        whale0006,
        whale0007,
        whale0008,
        whale0009,
        whale0010,
        whale0011,
        whale0012,
        whale0013,
        whale0014,
        whale0015,
        whale0016,
        whale0017,
        whale0018,
        whale0019,
        whale0020,
        whale0021,
        whale0022,
        whale0023,
        whale0024,
        whale0025,
        whale0026,
        whale0027,
        whale0028,
        whale0029,
        TotalCount,
    };

    /// <summary>
    /// Twenty-five killer whale frames at 0.040 s each. UpdateKillerWhale plays this list once
    /// before switching to the spin list.
    /// </summary>
    enum LastKillerWhaleTextureNameList
    {
        k_whale0000,
        k_whale0001,
        k_whale0002,
        k_whale0003,
        k_whale0004,
        k_whale0005,
        k_whale0006,
        k_whale0007,
        k_whale0008,
        k_whale0009,
        k_whale0010,
        k_whale0011,
        k_whale0012,
        k_whale0013,
        k_whale0014,
        k_whale0015,
        k_whale0016,
        k_whale0017,
        k_whale0018,
        k_whale0019,
        k_whale0020,
        k_whale0021,
        k_whale0022,
        k_whale0023,
        k_whale0024,
        TotalCount,
    };

    /// <summary>
    /// Spin frames that loop after the first pass of the normal killer whale frames, as long as
    /// nWhaleSpin is 1.
    /// </summary>
    enum LastKillerWhaleSpinTextureNameList
    {
        k_whale_spin0000,
        k_whale_spin0001,
        k_whale_spin0002,
        k_whale_spin0003,
        k_whale_spin0004,
        k_whale_spin0005,
        k_whale_spin0006,
        k_whale_spin0007,
        k_whale_spin0008,
        k_whale_spin0009,
        k_whale_spin0010,
        k_whale_spin0011,
        k_whale_spin0012,
        k_whale_spin0013,
        k_whale_spin0014,
        k_whale_spin0015,
        k_whale_spin0016,
        k_whale_spin0017,
        k_whale_spin0018,
        k_whale_spin0019,
        k_whale_spin0020,
        k_whale_spin0021,
        k_whale_spin0022,
        k_whale_spin0023,
        k_whale_spin0024,
        TotalCount,
    };

    /// <summary>
    /// Fifteen shark frames. UpdateShark writes the same frame to both shark sprites so they
    /// animate in step.
    /// </summary>
    enum LastSharkTextureNameList
    {
        shark0000,
        shark0001,
        shark0002,
        shark0003,
        shark0004,
        shark0005,
        shark0006,
        shark0007,
        shark0008,
        shark0009,
        shark0010,
        shark0011,
        shark0012,
        shark0013,
        shark0014,
        TotalCount,
    };

    enum LastMantaRayTextureNameList
    {
        ray0000,
        ray0001,
        ray0002,
        ray0003,
        ray0004,
        ray0005,
        ray0006,
        ray0007,
        ray0008,
        ray0009,
        ray0010,
        ray0011,
        ray0012,
        ray0013,
        ray0014,
        ray0015,
        ray0016,
        ray0017,
        ray0018,
        ray0019,
        ray0020,
        ray0021,
        ray0022,
        ray0023,
        ray0024,
        ray0025,
        ray0026,
        ray0027,
        ray0028,
        ray0029,
        ray0030,
        ray0031,
        ray0032,
        ray0033,
        ray0034,
        ray0035,
        ray0036,
        ray0037,
        ray0038,
        ray0039,
        ray0040,
        ray0041,
        ray0042,
        ray0043,
        ray0044,
        ray0045,
        ray0046,
        ray0047,
        ray0048,
        TotalCount,
    };

    /// <summary>
    /// Forty-seven manta ray frames at 0.030 s each, used by SetMantaRay and UpdateMantaRay.
    /// </summary>
    enum LastMantaRaySpinTextureNameList
    {
        ray_spin0001,
        ray_spin0002,
        ray_spin0003,
        ray_spin0004,
        ray_spin0005,
        ray_spin0006,
        ray_spin0007,
        ray_spin0008,
        ray_spin0009,
        ray_spin0010,
        ray_spin0011,
        ray_spin0012,
        ray_spin0013,
        ray_spin0014,
        ray_spin0015,
        ray_spin0016,
        ray_spin0017,
        ray_spin0018,
        ray_spin0019,
        ray_spin0020,
        ray_spin0021,
        ray_spin0022,
        ray_spin0023,
        ray_spin0024,
        ray_spin0025,
        ray_spin0026,
        ray_spin0027,
        ray_spin0028,
        ray_spin0029,
        ray_spin0030,
        ray_spin0031,
        ray_spin0032,
        ray_spin0033,
        ray_spin0034,
        ray_spin0035,
        ray_spin0036,
        ray_spin0037,
        ray_spin0038,
        ray_spin0039,
        ray_spin0040,
        ray_spin0041,
        ray_spin0042,
        ray_spin0043,
        ray_spin0044,
        ray_spin0045,
        ray_spin0046,
        ray_spin0047,
        TotalCount,
    }

    enum LastWhaleEffectTextureNameList1
    {
        d0045,
        d0046,
        d0047,
        d0048,
        d0049,
        d0050,
        d0051,
        d0052,
        d0053,
        d0054,
        d0055,
        d0056,
        d0057,
        d0058,
        d0059,
        d0060,
        d0061,
        d0062,
        d0063,
        d0064,
        d0065,
        d0066,
        d0067,
        d0068,
        d0069,
        d0070,
        d0071,
        d0072,
        d0073,
        d0074,
        d0075,
        TotalCount,
    };

    enum LastWhaleEffectTextureNameList2
    {
        f0045,
        f0046,
        f0047,
        f0048,
        f0049,
        f0050,
        f0051,
        f0052,
        f0053,
        f0054,
        f0055,
        f0056,
        f0057,
        f0058,
        f0059,
        f0060,
        f0061,
        f0062,
        f0063,
        f0064,
        f0065,
        f0066,
        f0067,
        f0068,
        f0069,
        f0070,
        f0071,
        f0072,
        f0073,
        f0074,
        f0075,
        TotalCount,
    };

    enum LastWhaleEffectTextureNameList3
    {
        e0045,
        e0046,
        e0047,
        e0048,
        e0049,
        e0050,
        e0051,
        e0052,
        e0053,
        e0054,
        e0055,
        e0056,
        e0057,
        e0058,
        e0059,
        e0060,
        e0061,
        e0062,
        e0063,
        e0064,
        e0065,
        e0066,
        e0067,
        e0068,
        e0069,
        e0070,
        e0071,
        e0072,
        e0073,
        e0074,
        e0075,
        TotalCount,
    };

    /// <summary>
    /// bLastSelect holds one flag per board column for the whale, killer whale and shark sweeps.
    /// bLastSelect2 holds one flag per row for the manta ray sweep. PuzzleWidth must not exceed 6
    /// and PuzzleHeight must not exceed 7, or the reset loops index out of range.
    /// </summary>
    bool[] bLastSelect = new bool[6] { false, false, false, false, false, false };
    bool[] bLastSelect2 = new bool[7] { false, false, false, false, false, false, false };

    GameObject InGamePetObject;

    // html 요구에 일시적으로 빠진것.
    GameObject InGameBoomObject;

    private UIAnchor AnchorInGameBoom;

    /// <summary>
    /// Both the getter and the setter XOR with MainRoot.KeyCode, so a value round-trips as long as
    /// KeyCode does not change in between. For example, setting 42 stores 42 ^ KeyCode, and reading
    /// XORs again to give 42.
    /// </summary>
    public int GameTimer
    {
		get{ return nGameTimer ^ MainRootScript.KeyCode; 		}
		set{ nGameTimer = value ^ MainRootScript.KeyCode;	}
	}

    /// <summary>
    /// Fifteen wave frames. In the defense scene Update advances them every 0.15 s, so one loop
    /// takes about 2.25 s.
    /// </summary>
    enum InGameWaveTextureNameList
    {
        Wave_0000,
        Wave_0001,
        Wave_0002,
        Wave_0003,
        Wave_0004,
        Wave_0005,
        Wave_0006,
        Wave_0007,
        Wave_0008,
        Wave_0009,
        Wave_0010,
        Wave_0011,
        Wave_0012,
        Wave_0013,
        Wave_0014,
        TotalCount,
    };

    int nWaveDrawTexture = 0;
    float fWaveDelaySec = 0;
    UISprite InGameWaveSprite;
    
    
    
    /// <summary>
    /// In defense mode this flag makes ActivePetSkill fire only once per launch, on the first frame
    /// the pet's x reaches the ship's x. Each Set* launch method clears it.
    /// </summary>
    bool bWhaleSkillUse;

    /// <summary>
    /// Read by other scripts. SetWhale sets it to true and the other launches set it to false. In
    /// defense mode, reaching the target sets it to false for the whale and to true for the other
    /// three pets.
    /// </summary>
    public bool bPetSkillStart;

    /// <summary>
    /// Set by the first blue or whistle item found in the slots, so only that item arms the boom
    /// button's icon and tweens.
    /// </summary>
    public bool bFirstItem;

    GameObject ShipHealthObject;
    UISprite InGameShipHealthSprite;

    /// <summary>
    /// Defense boss clock. BossTimeGauge turns it on and loads the time, and fBossSpeed is the
    /// number of seconds drained per real second.
    /// </summary>
    public bool bBossTime = false;
    public float fBossSpeed = 0;

    /// <summary>
    /// Blind overlay timer. SetBlind sets it to 2 s, and Update calls SetBlindDisable when it runs
    /// out.
    /// </summary>
    bool bBlind = false;
    float fBlindShowSec = 0;

    // Use this for initialization
    void Start ()
    {
        // Start only caches the managers. The per-round references are found later by
        // SetMainGamePage, because the in-game UI objects are looked up when a round begins.
        MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();
        GUIManagerScript = GameObject.Find("LinePangGUIManager").GetComponent<GameGUIManager>();
        GameDataManagerScript = GameObject.Find("GameDataManager").GetComponent<GameDataManager>();
        ItemDataScript = GameObject.Find("ItemDataSettings").GetComponent<GameItemDataSettings>();
        PuzzleManagerScript = GameObject.Find("PuzzleManager").GetComponent<PuzzleManager>();

        UIItemSelectScript = GameObject.Find("ItemSelectGUI").GetComponent<UIItemSelect>();

        ShipScript = GameObject.Find("ShipDataSettings").GetComponent<ShipDataScript>();

        GUISoundScript = GameObject.Find("GUISound").GetComponent<GUISound>();
        GUIVoiceSoundScript = GameObject.Find("GUIVoiceSound").GetComponent<GUIVoiceSound>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // 시작전에는 스킵.
        if( MainRootScript.MainSceneEventReason != MainRoot.SceneEventChangeReason.MainGameScene &&
            MainRootScript.MainSceneEventReason != MainRoot.SceneEventChangeReason.DefenseGameScene )
            return;
        
        // In the puzzle scene the boom button shows the urchin animation, but only while no boom
        // or whistle item is waiting. That item icon uses the same InGameBoomSprite, and the next
        // urchin frame would overwrite it.
        if( MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.MainGameScene )
        {
            // 아이템 대기 중인 경우 넘어감.
            if( PuzzleManagerScript.bBoomItem == false &&
                PuzzleManagerScript.bWhistleItem == false)
            {                
                // The interval comes from SetBoomGage: a gauge of 0.5 gives 0.060 s per frame.
                // Only one frame advances per Update, so at most one step happens per rendered
                // frame however small the interval is.
                fUrchinDealySec += Time.smoothDeltaTime;
                if( fUrchinDealySec >= fUrchinUpdateDealySec )
                {
                    fUrchinDealySec = 0;
                    nUrchinDrawTexture++;
                    if( (int)NormalUrchinTextureNameList.TotalCount <= nUrchinDrawTexture )
                    {
                        nUrchinDrawTexture = 0;
                    }

                    NormalUrchinTextureNameList FrameName = (NormalUrchinTextureNameList)nUrchinDrawTexture;
                    InGameBoomSprite.spriteName = FrameName.ToString();
                    // MakePixelPerfect resets the sprite to its native size, so the 0.8 shrink has
                    // to be reapplied after every frame change. Without it the icon would grow
                    // back to full size.
                    InGameBoomSprite.MakePixelPerfect();
                    Vector3 vecScale = InGameBoomSprite.transform.localScale;
                    vecScale.x *= 0.8f;
                    vecScale.y *= 0.8f;
                    InGameBoomSprite.transform.localScale = vecScale;
                }                
            }
        }
        else if( MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.DefenseGameScene )
        {
            // The wave cycles at a fixed 0.15 s per frame whatever the game state, because this
            // block does not check any item or event flags.
            fWaveDelaySec += Time.smoothDeltaTime;
            if( fWaveDelaySec >= 0.15f )
            {
                fWaveDelaySec = 0;
                nWaveDrawTexture++;
                if((int)InGameWaveTextureNameList.TotalCount <= nWaveDrawTexture )
                {
                    nWaveDrawTexture = 0;
                }
                
                InGameWaveTextureNameList FrameName = (InGameWaveTextureNameList)nWaveDrawTexture;
                InGameWaveSprite.spriteName = FrameName.ToString();
                InGameWaveSprite.MakePixelPerfect();
            }
        }

        // 스코어 & 획득골드 표시.
        if(( InGameEarnGoldLabel != null  ) &&
           (MainRootScript.EarnGold != DrawCurrentEarnGold))
        {
            // The gold label counts up one unit at a time, once the accumulator passes 0.02 s. At
            // 60 fps that happens every second frame, so 150 gold takes about five seconds. If
            // EarnGold ever drops below the shown value, the clamp below makes the label jump
            // straight down to it.
            fAddGoldUpdateDeltaTime += Time.smoothDeltaTime;
            if(fAddGoldUpdateDeltaTime > 0.02f)
            {
                fAddGoldUpdateDeltaTime = 0;
                DrawCurrentEarnGold++;
                if( DrawCurrentEarnGold > MainRootScript.EarnGold )
                {
                    DrawCurrentEarnGold = MainRootScript.EarnGold;
                }
            }
           
            // Commas are inserted from the right in steps of three, so each insert does not shift
            // the positions still to be visited. For 1234567 the length is 7, so commas go in at 4
            // and then at 1, giving 1,234,567; values under 1000 get none.
            string EarnGold = DrawCurrentEarnGold.ToString();

            // 3의 배수가 될때마다 , 를 끼워넣어줌.
            for( int i = EarnGold.Length - 3; i > 0; i -= 3 )
            {
                if( i > 0 )
                {
                    EarnGold = EarnGold.Insert( i, "," );
                }
            }

            InGameEarnGoldLabel.text = EarnGold;
        }

        // Unlike gold, the score label takes the new total at once, with no count-up.
        if(( CurrentScoreLabel != null ) &&
           (MainRootScript.CurrentScore != DrawCurrentTotalScore ) )
        {
            DrawCurrentTotalScore = MainRootScript.CurrentScore;
            string TotalScore = DrawCurrentTotalScore.ToString();

            // 3의 배수가 될때마다 , 를 끼워넣어줌.
            for(int i = TotalScore.Length - 3; i > 0; i -= 3 )
            {
                if(i > 0)
                {
                    TotalScore = TotalScore.Insert( i, "," );
                }
            }
            
            CurrentScoreLabel.text = TotalScore;
        }

        // 콤보 출력 시간 제한.
        if(bLink == true)
        {
            // When the link display expires it also clears the combo label and sprite, because
            // SetEventObject shows all four together and only bLink tracks their timer.
            fLinkShowSec -= Time.smoothDeltaTime;
            if(fLinkShowSec <= 0)
            {
                bLink = false;
                InGameLinkLabel.text = string.Empty;
                InGameLinkLabel.enabled = false;
                InGameLinkSprite.enabled = false;
                InGameComboLabel.text = string.Empty;
                InGameComboLabel.enabled = false;
                InGameComboSprite.enabled = false;
            }
        }

        // miss 출력 시간 제한.
        if( bMiss == true )
        {
            fMissShowSec -= Time.smoothDeltaTime;
            if( fMissShowSec <= 0 )
            {
                bMiss = false;
                InGameMissSprite.enabled = false;
            }
        }

        // 피버 메시지 출력 시간 제한.
        if( bFeverMessage == true )
        {
            fFeverMessageShowSec -= Time.smoothDeltaTime;
            if( fFeverMessageShowSec <= 0 )
            {
                bFeverMessage = false;
                InGameFeverMultiplySprite.enabled = false;
                InGameFeverMessageSprite.enabled = false;
                InGameFeverXSprite.enabled = false;
            }
        }

        // 블라인드 시간 제한.
        if( bBlind == true )
        {
            fBlindShowSec -= Time.smoothDeltaTime;
            if( fBlindShowSec <= 0 )
            {
                SetBlindDisable();
            }
        }

        // The pet update runs every frame whatever the game event, so a launched pet keeps flying
        // through time-over, the last pang and the end phase.
        SetWhaleUpdateState( GameDataManagerScript.CurrentWhaleState );

        // Main Event.
        if(MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartWait)
        {
            // GameRoot에서 넘어오자마자 체크. 
            if(bInGameHelp == true)
            {
                // 바닥까지 떨어진 다음에 도움말 보여줌.
                if(bFallDownEnd == true)
                {
                    // The flag is cleared before the popup opens, so the popup opens once. The
                    // return below keeps the Ready countdown frozen until the pieces have landed;
                    // from the following frame the countdown runs.
                    bInGameHelp = false;

                    GUIManagerScript.OpenMainHelpPopup();
                }
                return;
            }

            // The countdown starts from WaitTime. Go appears at 1 s left, and StartGame counts
            // down the rest before the clock may run.
            fWaitElaspeTime -= Time.smoothDeltaTime;

            // 대기 시간표시 및 스타트 사운드 출력 체크.
            if(fWaitElaspeTime <= 1)
            {
                InGameReadySprite.enabled = false;
                InGameGoSprite.enabled = true;
                TweenScale ts = InGameGoObject.GetComponent<TweenScale>();
                ts.method = UITweener.Method.EaseOut;

                // Go pops to 1.4x over 0.15 s. OnGoStart then bounces it back to 1x, reached by
                // name through callWhenFinished.
                ts = TweenScale.Begin( InGameGoObject, 0.15f, new Vector3( 1.4f, 1.4f, 1 ) );
                ts.eventReceiver = gameObject;
                ts.callWhenFinished = "OnGoStart";
                GUIVoiceSoundScript.InGameGoSound();
                if(MainRootScript.bDefenseMode == true )
                {
                    // 디펜스에서는 하지 않는다.
                }
                else
                {
                    // Only the puzzle scene hides the water wave and background bubbles once play
                    // starts; the defense scene leaves them as they are.
                    GUIManagerScript.WaterWaveObject.SetActive(false);
                    GUIManagerScript.BgBubble.SetActive(false);
                }

                // Switching to StartGame here means the Go block runs only once, even though
                // fWaitElaspeTime stays at or below 1.
                MainRootScript.OnActiveMainGameEventChanged(MainRoot.MainGameEventChangeReason.StartGame);
            }
        }
        else if(MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame)
        {
            // The Escape key goes through the same path as the pause button, so OnPauseClick's own
            // checks still apply.
            if(Input.GetKeyUp(KeyCode.Escape))
            {
                OnPauseClick();
            }

            // 피버 상황인경우 타이머 감소.
            if(bFever == true)
            {
                // The fever clock is frozen while PuzzleManager.bDestroyRelease is true, but the
                // blink below keeps running.
                if(PuzzleManagerScript.bDestroyRelease == false)
                    fFeverTimeSec -= Time.smoothDeltaTime;

                // 피버타임 만료.
                if(fFeverTimeSec < 0)
                {                    
                    DisableFever();
                }
                else
                {
                    // 횟수에 상관없이 피버 유지.
                    // 피버타임 만료가 아니고, 아이템으로 에디트도 아닌경우 피버 메시지 깜빡임.
                    fFeverDrawSec += Time.smoothDeltaTime;
                    if( fFeverDrawSec >= 0.08f )
                    {
                        fFeverDrawSec = 0;
                        // The two halves of the sprite arrays swap every 0.08 s, so a full blink
                        // cycle takes 0.16 s. When bFeverDrawType is true, indices 7-12 show and
                        // the flag flips back; otherwise indices 0-6 show.
                        if( bFeverDrawType == true )
                        {
                            bFeverDrawType = !bFeverDrawType;
                            for( int i = 0; i < 13; i++ )
                            {
                                if( i < 7 )
                                {
                                    FeverSprite[i].enabled = false;
                                    InGameFeverSprite[i].enabled = false;
                                }
                                else
                                {
                                    FeverSprite[i].enabled = true;
                                    InGameFeverSprite[i].enabled = true;
                                }
                            }
                        }
                        else
                        {
                            for( int i = 0; i < 13; i++ )
                            {
                                if( i < 7 )
                                {
                                    FeverSprite[i].enabled = true;
                                    InGameFeverSprite[i].enabled = true;
                                }
                                else
                                {
                                    FeverSprite[i].enabled = false;
                                    InGameFeverSprite[i].enabled = false;
                                }
                            }
                            bFeverDrawType = !bFeverDrawType;
                        }
                    }

                    // 더블 피버 상황인경우.
                    if(bDoubleFever == true)
                    {
                        // Double fever, which triple fever also uses, blinks its own pair of
                        // arrays on a separate accumulator with the same 0.08 s rhythm, so the two
                        // layers can drift apart in phase.
                        fDoubleFeverDrawSec += Time.smoothDeltaTime;
                        // 횟수에 상관없이 피버 유지.
                        // 피버타임 만료가 아니고, 아이템으로 에디트도 아닌경우 피버 메시지 깜빡임.
                        if( fDoubleFeverDrawSec >= 0.08f )
                        {
                            fDoubleFeverDrawSec = 0;
                            if( bDoubleFeverDrawType == true )
                            {
                                bDoubleFeverDrawType = !bDoubleFeverDrawType;
                                for( int i = 0; i < 13; i++ )
                                {
                                    if( i < 7 )
                                    {
                                        DoubleFeverSprite[i].enabled = false;
                                        DoubleInGameFeverSprite[i].enabled = false;
                                    }
                                    else
                                    {
                                        DoubleFeverSprite[i].enabled = true;
                                        DoubleInGameFeverSprite[i].enabled = true;
                                    }
                                }
                            }
                            else
                            {
                                for( int i = 0; i < 13; i++ )
                                {
                                    if( i < 7 )
                                    {
                                        DoubleFeverSprite[i].enabled = true;
                                        DoubleInGameFeverSprite[i].enabled = true;
                                    }
                                    else
                                    {
                                        DoubleFeverSprite[i].enabled = false;
                                        DoubleInGameFeverSprite[i].enabled = false;
                                    }
                                }
                                bDoubleFeverDrawType = !bDoubleFeverDrawType;
                            }
                        }


                    }
                }                
            }

            // The countdown keeps running from about 1 s after Go. It crosses 0 roughly one second
            // later and is then pinned to 0, which starts the clock. A whistle's 0.5 s pause ends
            // the same way.
            fWaitElaspeTime -= Time.smoothDeltaTime;

            if(fWaitElaspeTime < 0)
            {
                InGameGoSprite.enabled = false;                
                fWaitElaspeTime = 0;

                // A fever item is used up on the frame the clock starts. It launches a double
                // fever, and then tells PuzzleManager that fever type 2 is active and flags every
                // piece on the board.
                if(PuzzleManagerScript.bFeverItem == true )
                {
                    PuzzleManagerScript.bFeverItem = false;
                    PuzzleManagerScript.bFever = SetFever( 1 );
                    if( bFever == true )
                    {
                        PuzzleManagerScript.nFeverType = 2;
                        PuzzleManagerScript.bCreateJellyfish = true;
                        PuzzleManagerScript.fJellyfishCreateSec = Random.Range( 0.2f, 1.0f );
                        // Board keys 0-41 are checked one by one. Keys that are not in
                        // dicPuzzleObject are skipped, so empty cells do nothing.
                        for( int i = 0; i < 42; i++ )
                        {
                            if( PuzzleManagerScript.dicPuzzleObject.ContainsKey( i ) )
                            {
                                PuzzleManagerScript.dicPuzzleObject[i].GetComponent<GamePuzzleScript>().FeverTime = true;
                            }
                        }
                    }
                }

                // The whistle's board effect is held back until the 0.5 s pause set in OnBoomClick
                // has passed.
                if(bWhistle == true )
                {                    
                    bWhistle = false;
                    PuzzleManagerScript.CreateItemWhistle();
                }
            }

            // 딜레이를 거치면서 마지막 팡 체크.
            {
                // 경기중 업데이트.
                if( MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.MainGameScene )
                {
                    // The round clock runs only while fWaitElaspeTime is exactly 0. The block above
                    // snaps it to 0 after "Go". A whistle use sets it back to 0.5, so the clock pauses
                    // for that half second.
                    if( fWaitElaspeTime == 0 )
                    {
						fMainGameTimer -= Time.smoothDeltaTime;
                    }
				
				    // The fill is the time left divided by the full time: 30 s of 60 gives 0.5.
				    // GameTimer truncates, so 4.9 s shows as 4.
				    LeftTimeBarSprite.fillAmount = fMainGameTimer / fDeafultGameTime;
				    GameTimer = (int)fMainGameTimer;
				    LeftTimeLabel.text = GameTimer.ToString();

                    // 후미시작 5초 남았을때 사운드 출력.
                    if(bLeftGameTimeSound == false && fMainGameTimer <= 5.0)
                    {
                        // The five-second warning plays only once because the flag is set before
                        // the sound; SetMainGamePage resets it.
                        bLeftGameTimeSound = true;
                        GameObject.Find("GUISubSound").GetComponent<GUISubSound>().InGameLeftTimeSound();
                    }

                    // 게임 종료체크.
                    if( fMainGameTimer <= 0 )
                    {
                        // The clock is pinned to 0 so the bar and label never show negative time
                        // and SetFever refuses to start a fever.
                        fMainGameTimer = 0;
                        
                        // 이어하기가 가능하면 이어하기 대기로, 아니면 마지막 팡으로 간다.
                        if(MainRootScript.TotalCash - 5 >= 0 && bLeadGame == false)
                        {
                            // 피버활성 중지.
                            if( bFever == true )
                            {
                                DisableFever();
                            }

                            // The time-over banner stays up for 2 s before the LeadGameWait phase
                            // opens the continue popup. A continue is offered only if 5 cash is
                            // available and none has been offered this round; LeadGameTime charges
                            // the 5.
                            fWaitElaspeTime = 2.0f;
                            InGameTimeOverSprite.enabled = true;
                            TweenScale ts = InGameTimeOverObject.GetComponent<TweenScale>();
                            ts.method = UITweener.Method.EaseOut;

                            ts = TweenScale.Begin( InGameTimeOverObject, 0.15f, new Vector3( 1.2f, 1.2f, 1 ) );
                            ts.eventReceiver = gameObject;
                            ts.callWhenFinished = "OnTimeoverStart";

                            GUIVoiceSoundScript.InGameTimeOverSound();

                            // The game stays in LeadGameWait until the countdown above expires.
                            // Changing MainGameEventReason here also stops the StartGame branch
                            // from running again.
                            MainRootScript.OnActiveMainGameEventChanged(MainRoot.MainGameEventChangeReason.LeadGameWait);
                        }
                        else
                        {
                            // 피버활성 중지.
                            if( bFever == true)
                            {
                                DisableFever();
                            }

                            // These are reset so the LastPangGame phase can run SetLastSave again
                            // and does not jump straight to EndGame.
                            bLastPangStart = false;
                            bEndGame = false;
                            // By default the last save starts after 1 s without a banner. The
                            // branch below can lengthen this to 2 s and show the banner.
                            fWaitElaspeTime = 1.0f;

                            // 그전까지 한게 없을때는 타임 오버화면 바로 종료.
                            if(bPlayLeadGame == bLeadGame)
                            {
                                // The flags match when no continue was ever offered, or when one
                                // was offered and bought. In that case the banner shows for 2 s
                                // and bPlayLeadGame is cleared. If a continue was offered but
                                // LeadGameTime never ran, the banner is skipped.
                                bPlayLeadGame = false;

                                fWaitElaspeTime = 2.0f;
                                InGameTimeOverSprite.enabled = true;
                                TweenScale ts = InGameTimeOverObject.GetComponent<TweenScale>();
                                ts.method = UITweener.Method.EaseOut;

                                ts = TweenScale.Begin( InGameTimeOverObject, 0.15f, new Vector3( 1.2f, 1.2f, 1 ) );
                                ts.eventReceiver = gameObject;
                                ts.callWhenFinished = "OnTimeoverStart";
                                
                                GUIVoiceSoundScript.InGameTimeOverSound();
                            }

                            MainRootScript.OnActiveMainGameEventChanged(MainRoot.MainGameEventChangeReason.LastPangGame);
                        }
                    }
                }
                else if(MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.DefenseGameScene )
                {
                    if(bBossTime == true )
                    {
                        // In boss time the clock drops by fBossSpeed every second.
                        if(fWaitElaspeTime == 0)
                        {
                            // 보스 시간 감소.
                            fMainGameTimer -= fBossSpeed * Time.smoothDeltaTime;
                        }

                        // In boss time the bar and label use the same fill and truncation as the
                        // puzzle clock, with fDeafultGameTime set by BossTimeGauge. For example,
                        // with fBossSpeed 2 a 20 s boss clock empties in 10 s.
                        LeftTimeBarSprite.fillAmount = fMainGameTimer / fDeafultGameTime;
                        GameTimer = (int)fMainGameTimer;
                        LeftTimeLabel.text = GameTimer.ToString();

                        // 게임 종료체크.
                        if(fMainGameTimer <= 0 )
                        {
                            fMainGameTimer = 0;
                            // Running out of boss time counts as defeat: setting nGameVictory to 0
                            // lets the check just below end the game in the same frame.
                            PuzzleManagerScript.nGameVictory = 0;
                        }
                    }

                    // Defense has no continue offer. Defeat always shows the time-over banner for
                    // 2 s and then goes straight to EndGame.
                    if(PuzzleManagerScript.nGameVictory == 0)
                    {
                        // 피버활성 중지.
                        if(bFever == true)
                        {
                            DisableFever();
                        }
                        bLastPangStart = false;
                        bEndGame = false;
                        fWaitElaspeTime = 2.0f;

                        // 그전까지 한게 없을때는 타임 오버화면 바로 종료.
                        InGameTimeOverSprite.enabled = true;
                        TweenScale ts = InGameTimeOverObject.GetComponent<TweenScale>();
                        ts.method = UITweener.Method.EaseOut;

                        ts = TweenScale.Begin(InGameTimeOverObject, 0.15f, new Vector3(1.2f, 1.2f, 1));
                        ts.eventReceiver = gameObject;
                        ts.callWhenFinished = "OnTimeoverStart";

                        GUIVoiceSoundScript.InGameTimeOverSound();

                        MainRootScript.OnActiveMainGameEventChanged(MainRoot.MainGameEventChangeReason.EndGame);
                        
                    }
                }
                
            }            
        }
        else if(MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.LeadGameWait)
        {
            // 딜레이 끝나면 이어하기 판넬 오픈 체크.
            fWaitElaspeTime -= Time.smoothDeltaTime;
            // When the banner's delay ends, the continue popup opens, but only the first time in a
            // round.
            if(fWaitElaspeTime <= 0)
            {
                fWaitElaspeTime = 0;
                InGameTimeOverSprite.enabled = false;

                // 팝업 오픈.
                if( bLeadGame == false )
                {
                    GUIVoiceSoundScript.OneMoreGameSound();
                    GUIManagerScript.OpenUILeadGamePopup();
                }

                // bLeadGame is set even if the popup was skipped, so the next time-out in this
                // round goes to the last pang instead of offering again.
                bLeadGame = true;
                MainRootScript.OnActiveMainGameEventChanged(MainRoot.MainGameEventChangeReason.LeadGame);
            }
        }
            
        else if(MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.LastPangGame)
        {
            // bEndGame is set by OnLastSaveEnd, which also loads 0.5 s into the shared countdown
            // for the EndGame phase.
            if(bEndGame == true )
            {
                MainRootScript.OnActiveMainGameEventChanged(MainRoot.MainGameEventChangeReason.EndGame);
            }
            else
            {
                // 딜레이 끝나면 마지막전 판넬 오픈 체크.
                fWaitElaspeTime -= Time.smoothDeltaTime;
                if(fWaitElaspeTime <= 0)
                {
                    fWaitElaspeTime = 0;
                    InGameTimeOverSprite.enabled = false;

                    // 팝업 오픈.
                    if(bLastPangStart == false)
                    {
                        // Once the delay runs out, the last save and its sound start only once,
                        // guarded by bLastPangStart.
                        PuzzleManagerScript.SetLastSave();
                        GUIVoiceSoundScript.InGameLastSaveSound();
                        bLastPangStart = true;
                        InGameLastSprite.enabled = true;

                        // The banner starts flattened at 1.8 x 0.1 and unfolds to 1x over 0.3 s.
                        // SetEndGame plays the reverse and ends the phase through its callback.
                        InGameLastSaveObject.transform.localScale = new Vector3(1.8f, 0.1f, 1);
                        TweenScale ts = InGameLastSaveObject.GetComponent<TweenScale>();
                        ts.method = UITweener.Method.EaseOut;
                        TweenScale.Begin(InGameLastSaveObject, 0.3f, new Vector3(1, 1, 1));
                    }
                }
            }
        }
        else if(MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.EndGame)
        {
            // 딜레이 끝나면 게임 종료.
            fWaitElaspeTime -= Time.smoothDeltaTime;
            // The EndGame phase waits out whatever delay was loaded, either 2 s from a defense
            // defeat or 0.5 s from OnLastSaveEnd, then clears the game event and asks MainRoot for
            // the end scene.
            if(fWaitElaspeTime <= 0)
            {
                fWaitElaspeTime = 0;
                MainRootScript.OnActiveMainGameEventChanged(MainRoot.MainGameEventChangeReason.None);
                MainRootScript.OnActiveSceneEventChanged(MainRoot.SceneEventChangeReason.EndGameScene);
            }
        }                
    }

    /// <summary>
    /// Adds one to nFeverCount and returns the new total. Outside fever, sprites 1-5 light up as a
    /// tally. During single fever the double arrays show it instead. During double or triple fever
    /// only the count changes.
    /// </summary>
    public int SetFeverCount()
    {
        nFeverCount += 1;

        if(bFever == false)
        {
            // Here n always equals i - 1, so sprite i lights when i - 1 < nFeverCount. With a
            // count of 3, sprites 1-3 are on and 4-5 are off; any count of 5 or more lights all
            // five. Index 0 and indices 6-12 are left as they are.
            int n = 0;
            for( int i = 1; i < 6; i++ )
            {
                if( n < nFeverCount )
                {
                    FeverSprite[i].enabled = true;
                    InGameFeverSprite[i].enabled = true;
                }
                else
                {
                    FeverSprite[i].enabled = false;
                    InGameFeverSprite[i].enabled = false;
                }
                n += 1;
            }
        }
        else
        {
            if(bDoubleFever == true)
            {

            }
            else if(bTripleFever == true )
            {
            }
            else
            {
                int n = 0;
                for( int i = 1; i < 6; i++ )
                {
                    if( n < nFeverCount )
                    {
                        DoubleFeverSprite[i].enabled = true;
                        DoubleInGameFeverSprite[i].enabled = true;
                    }
                    else
                    {
                        DoubleFeverSprite[i].enabled = false;
                        DoubleInGameFeverSprite[i].enabled = false;
                    }
                    n += 1;
                }
            }
        }

        // Callers get the running count. SetFever and DisableFever are the only places shown here
        // that reset it.
        return nFeverCount;
    }

    /// <summary>
    /// Collapses the last-save banner back to 1.8 x 0.1 over 0.3 s. The tween callback,
    /// OnLastSaveEnd, then sets bEndGame so the LastPangGame phase hands over to EndGame.
    /// </summary>
    public void SetEndGame()
    {
        InGameLastSprite.enabled = true;
        TweenScale ts = InGameLastSaveObject.GetComponent<TweenScale>();
        ts.method = UITweener.Method.EaseOut;
        ts = TweenScale.Begin(InGameLastSaveObject, 0.3f, new Vector3(1.8f, 0.1f, 1));
        ts.eventReceiver = gameObject;
        ts.callWhenFinished = "OnLastSaveEnd";
    }

    /// <summary>
    /// Shows the static icon for the current pet on the boom button. An unknown state leaves the
    /// sprite name as it was but still resizes it.
    /// </summary>
    public void SetWhaleSprite(int nState)
    {
        switch( nState )
        {
            case (int)MainRoot.WhaleStateType.Whale:
                InGameBoomSprite.spriteName = "in_pet_whale";
                break;
            case (int)MainRoot.WhaleStateType.KillerWhale:
                InGameBoomSprite.spriteName = "in_pet_Kwhale";
                break;
            case (int)MainRoot.WhaleStateType.Shark:
                InGameBoomSprite.spriteName = "in_pet_shark";
                break;
            case (int)MainRoot.WhaleStateType.MantaRay:
                InGameBoomSprite.spriteName = "in_pet_ray";
                break;
        }
        InGameBoomSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Launches the pet that matches the given state. SetWhaleUpdateState below maps the same
    /// states to the per-frame movers, and any other value makes both methods do nothing.
    /// </summary>
    public void SetWhaleState( int nState )
    {
        switch( nState )
        {
            case (int)MainRoot.WhaleStateType.Whale:
                SetWhale();
                break;
            case (int)MainRoot.WhaleStateType.KillerWhale:
                SetKillerWhale();
                break;
            case (int)MainRoot.WhaleStateType.Shark:
                SetShark();
                break;
            case (int)MainRoot.WhaleStateType.MantaRay:
                SetMantaRay();
                break;
        }
    }

    public void SetWhaleUpdateState( int nState )
    {
        switch( nState )
        {
            case (int)MainRoot.WhaleStateType.Whale:
                UpdateWhale();
                break;
            case (int)MainRoot.WhaleStateType.KillerWhale:
                UpdateKillerWhale();
                break;
            case (int)MainRoot.WhaleStateType.Shark:
                UpdateShark();
                break;
            case (int)MainRoot.WhaleStateType.MantaRay:
                UpdateMantaRay();
                break;
        }
    }

    /// <summary>
    /// Launches the whale. It resets the sweep flags and frame counters, creates the trailing
    /// effect, places the whale at its start position and works out its direction of travel. From
    /// the next frame on, UpdateWhale moves it.
    /// </summary>
    public void SetWhale()
    {
        // GameObject.Find runs on every launch, so a GUIExtraSound object must be present and
        // active whenever a pet starts.
        GameObject.Find("GUIExtraSound").GetComponent<GUIExtraSound>().StartWhaleSound();

        // Only the whale sets bPetSkillStart at launch; the other pets set it to false here and
        // change it later in defense mode.
        bPetSkillStart = true;
        bWhaleMoving = true;
        bWhaleSkillUse = false;
        bSetLastpang = false;
        // The column flags are shared by the whale, killer whale and shark sweeps, so each launch
        // must clear them before columns can be selected again.
        for(int i = 0; i < PuzzleManagerScript.PuzzleWidth; i++ )
        {
            bLastSelect[i] = false;
        }

        nWhaleDrawTexture = 0;
        fWhaleDealySec = 0;
        
        if((int)LastWhaleTextureNameList.TotalCount <= nWhaleDrawTexture)
        {
            nWhaleDrawTexture = 0;
        }
                       
        // The first frame is shown at once so the sprite is not blank until the first 0.030 s
        // tick.
        LastWhaleSprite.enabled = true;
        LastWhaleTextureNameList FrameName = (LastWhaleTextureNameList)nWhaleDrawTexture;
        LastWhaleSprite.spriteName = FrameName.ToString();
        LastWhaleSprite.MakePixelPerfect();

        // 생성.
        CurrentWhaleEffectObject = ( GameObject )Instantiate( WhaleEffectPrefab );
        // The effect is parented to the pet sprite with a fixed local offset, so it travels with
        // the pet without any per-frame updates.
        CurrentWhaleEffectObject.SetActive( true );
        CurrentWhaleEffectObject.transform.parent = LastWhaleSprite.transform;
        Vector3 vecPos = CurrentWhaleEffectObject.transform.localPosition;
        vecPos.y = -0.2f;
        vecPos.x = -0.9f;
        vecPos.z = -4.0f;
        CurrentWhaleEffectObject.transform.localPosition = vecPos;
        CurrentWhaleEffectObject.transform.localScale = new Vector3( 1, 1, 1 );

        for(int i = 0; i < 8; i++ )
        {
            nWhaleLastEffectDrawTexture[i] = 0;
            fWhaleLastEffectDealySec[i] = 0.0f;
        }

        // 위치잡기.
        Vector3 CurrentPosition = new Vector3(-270, -217, 0);
        // In the puzzle scene the whale starts off-screen at x -270 and runs to x 480 along y
        // -217. Start minus target is (-750, 0, 0), which normalizes to (-1, 0, 0), so subtracting
        // it each frame moves the whale right.
        Vector3 TargetPos = new Vector3(480, -217, 0);

        // In defense mode the pet is shrunk to 0.7x and its lane moves to y 180. UpdateWhale's
        // target applies the same override.
        if(MainRootScript.bDefenseMode == true )
        {
            LastWhaleObject.transform.localScale = Vector3.one * 0.7f;
            CurrentPosition.y = 180;
            TargetPos.y = 180;
        }

        LastWhaleObject.transform.localPosition = CurrentPosition;
        vecWhaleLastPos = LastWhaleObject.transform.localPosition - TargetPos;
        vecWhaleLastPos.Normalize();
    }
    
    /// <summary>
    /// Same launch steps as SetWhale, but with the killer whale sprite and a lane at y -167. It
    /// also resets nWhaleSpin so the normal frames play once before the spin frames, and leaves
    /// bPetSkillStart false.
    /// </summary>
    public void SetKillerWhale()
    {
        nWhaleSpin = 0;
        GameObject.Find("GUIExtraSound").GetComponent<GUIExtraSound>().StartWhaleSound();

        // 월드펫 관련 셋팅.
        bPetSkillStart = false;
        bWhaleMoving = true;
        bWhaleSkillUse = false;
        bSetLastpang = false;

        for( int i = 0; i < PuzzleManagerScript.PuzzleWidth; i++ )
        {
            bLastSelect[i] = false;
        }


        nWhaleDrawTexture = 0;
        fWhaleDealySec = 0;

        if( ( int )LastKillerWhaleTextureNameList.TotalCount <= nWhaleDrawTexture )
        {
            nWhaleDrawTexture = 0;
        }

        LastKWhaleSprite.enabled = true;
        LastKillerWhaleTextureNameList FrameName = ( LastKillerWhaleTextureNameList )nWhaleDrawTexture;
        LastKWhaleSprite.spriteName = FrameName.ToString();
        LastKWhaleSprite.MakePixelPerfect();

        // 생성.
        CurrentWhaleEffectObject = ( GameObject )Instantiate( WhaleEffectPrefab );
        CurrentWhaleEffectObject.SetActive( true );
        CurrentWhaleEffectObject.transform.parent = LastKWhaleSprite.transform;
        Vector3 vecPos = CurrentWhaleEffectObject.transform.localPosition;
        vecPos.y = -0.2f;
        vecPos.x = -0.9f;
        vecPos.z = -4.0f;
        CurrentWhaleEffectObject.transform.localPosition = vecPos;
        CurrentWhaleEffectObject.transform.localScale = new Vector3( 1, 1, 1 );

        // 위치잡기.
        Vector3 CurrentPosition = new Vector3(-270, -167, 0);
        // UpdateKillerWhale uses the same -167 lane for its arrival check, so the two values must
        // change together.
        Vector3 TargetPos = new Vector3(480, -167, 0);

        if(MainRootScript.bDefenseMode == true )
        {
            LastWhaleObject.transform.localScale = Vector3.one * 0.7f;
            CurrentPosition.y = 180;
            TargetPos.y = 180;
        }

        LastWhaleObject.transform.localPosition = CurrentPosition;
        vecWhaleLastPos = LastWhaleObject.transform.localPosition - TargetPos;
        vecWhaleLastPos.Normalize();
    }

    /// <summary>
    /// Launches the shark, either on a first pass from the left or, when PuzzleManager.bSharkReturn
    /// is set, on a return pass from the right. During fever a second shark also enters from the
    /// right on the first pass.
    /// </summary>
    public void SetShark()
    {
        GameObject.Find("GUIExtraSound").GetComponent<GUIExtraSound>().StartWhaleSound();

        // The darkening overlay fades from 0 to 0.625 over 0.5 s, but only on a normal first pass.
        // Fever already turns the overlay on, and a return pass keeps the existing one.
        if( PuzzleManagerScript.bSharkReturn == false &&
            PuzzleManagerScript.bFeverWhale == false )
        {
            FeverBlackSprite.enabled = true;
            FeverBlackSprite.alpha = 0;
            TweenAlpha.Begin( FeverBlackSprite.gameObject, 0.5f, 0.625f ).method = UITweener.Method.Linear;
        }

        // 상어는 순서대로 행을 없애야하므로, 월드 펫 관련 정보는 사용하지 않음.
        bPetSkillStart = false;
        // The shark starts with bPetSkillStart false, and in defense mode it is set to true only
        // on reaching its target.
        bWhaleMoving = true;
        bWhaleSkillUse = false;
        bSetLastpang = false;

        // 모든 라스트 팡 체크 공용으로 사용.
        for( int i = 0; i < PuzzleManagerScript.PuzzleWidth; i++ )
        {
            bLastSelect[i] = false;
        }

        nWhaleDrawTexture = 0;
        fWhaleDealySec = 0;

        if( ( int )LastWhaleTextureNameList.TotalCount <= nWhaleDrawTexture )
        {
            nWhaleDrawTexture = 0;
        }

        LastSharkSprite.enabled = true;
        LastSharkTextureNameList FrameName = ( LastSharkTextureNameList )nWhaleDrawTexture;
        LastSharkSprite.spriteName = FrameName.ToString();
        LastSharkSprite.MakePixelPerfect();

        // Both shark sprites start on the same frame and UpdateShark keeps them in step.
        LastSharkSprite2.enabled = true;
        LastSharkSprite2.spriteName = FrameName.ToString();
        LastSharkSprite2.MakePixelPerfect();

        // The effect, the left-side start and the second shark belong only to the first pass. The
        // return branch instead reuses the effect object left by the first pass, so a return must
        // follow a first pass whose effect has not yet been destroyed.
        if( PuzzleManagerScript.bSharkReturn == false )
        {
            
            // 이펙트도 생성.
            CurrentWhaleEffectObject = ( GameObject )Instantiate( WhaleEffectPrefab );
            CurrentWhaleEffectObject.SetActive( true );
            CurrentWhaleEffectObject.transform.parent = LastSharkSprite.transform;
            Vector3 vecPos = CurrentWhaleEffectObject.transform.localPosition;
            vecPos.y = -0.2f;
            vecPos.x = -0.9f;
            vecPos.z = -4.0f;
            CurrentWhaleEffectObject.transform.localPosition = vecPos;
            CurrentWhaleEffectObject.transform.localScale = new Vector3( 1, 1, 1 );

            // 위치잡기.
            // 초기에는 왼쪽에서 시작.
            Vector3 CurrentPosition = new Vector3(-270, -217, 0);
            // Same lane and arrival target as the whale: from x -270 to x 480 along y -217, or y
            // 180 at 0.7x in defense mode.
            Vector3 TargetPos = new Vector3(480, -217, 0);

            if(MainRootScript.bDefenseMode == true )
            {
                LastWhaleObject.transform.localScale = Vector3.one * 0.7f;
                CurrentPosition.y = 180;
                TargetPos.y = 180;
            }

            LastWhaleObject.transform.localPosition = CurrentPosition;
            vecWhaleLastPos = LastWhaleObject.transform.localPosition - TargetPos;
            vecWhaleLastPos.Normalize();

            // The fever shark starts at (300, 217) heading for (-480, 217). Start minus target is
            // (780, 0, 0), which normalizes to (1, 0, 0), so subtracting it moves this shark left
            // across the upper lane.
            if( PuzzleManagerScript.bFeverWhale == true )
            {
                // 오른쪽에서 시작.
                LastWhaleObject2.transform.localPosition = new Vector3( 300, 217, 0 );
                TargetPos = new Vector3( -480, 217, 0 );
                vecWhaleLastPos2 = LastWhaleObject2.transform.localPosition - TargetPos;
                vecWhaleLastPos2.Normalize();
            }
        }
        else
        {
            // The return pass starts at (300, 217) and moves left toward (-480, 217). UpdateShark
            // mirrors its arrival target to match.
            bSetLastpang = false;

            // 오른쪽에서 시작.
            LastWhaleObject.transform.localPosition = new Vector3( 300, 217, 0 );
            Vector3 TargetPos = new Vector3( -480, 217, 0 );
            vecWhaleLastPos = LastWhaleObject.transform.localPosition - TargetPos;
            vecWhaleLastPos.Normalize();

            // Negating the x scale flips the shark to face left. Each return flips it again, so
            // the facing depends on how many returns have run.
            Vector3 vecScale = LastWhaleObject.transform.localScale;
            vecScale.x *= -1;
            LastWhaleObject.transform.localScale = vecScale;
            
            // The particle velocity's x is negated on the effect and its first child, so the trail
            // streams the other way to match the flipped sprite.
            vecScale = CurrentWhaleEffectObject.particleEmitter.localVelocity;
            vecScale.x *= -1;
            CurrentWhaleEffectObject.particleEmitter.localVelocity = vecScale;
            CurrentWhaleEffectObject.transform.GetChild(0).particleEmitter.localVelocity = vecScale;
        }
    }

    /// <summary>
    /// Launches the manta ray. In the puzzle scene it rises vertically from y -400 toward y 800 and
    /// clears rows. In defense mode it crosses horizontally at y 150, rotated 270 degrees.
    /// </summary>
    public void SetMantaRay()
    {
        GameObject.Find("GUIExtraSound").GetComponent<GUIExtraSound>().StartWhaleSound();

        // 맨타레이는 순서대로 행을 없애야하므로, 월드 펫 관련 정보는 사용하지 않음.
        bPetSkillStart = false;
        // Like the shark, the manta ray leaves bPetSkillStart false at launch.
        bWhaleMoving = true;
        bWhaleSkillUse = false;
        bSetLastpang = false;

        // 모든 라스트 팡 체크 공용으로 사용.
        for( int i = 0; i < PuzzleManagerScript.PuzzleHeight; i++ )
        {
            // Row flags are reset up to PuzzleHeight, but UpdateMantaRay always checks seven rows,
            // so the board should be seven rows high.
            bLastSelect2[i] = false;
        }

        nWhaleDrawTexture = 0;
        fWhaleDealySec = 0;

        if( ( int )LastMantaRaySpinTextureNameList.TotalCount <= nWhaleDrawTexture )
        {
            nWhaleDrawTexture = 0;
        }

        // The manta ray uses the spin frame list from the first frame on.
        LastMantaRaySprite.enabled = true;
        LastMantaRaySpinTextureNameList FrameName = ( LastMantaRaySpinTextureNameList )nWhaleDrawTexture;
        LastMantaRaySprite.spriteName = FrameName.ToString();
        LastMantaRaySprite.MakePixelPerfect();

        // 생성.
        CurrentWhaleEffectObject = ( GameObject )Instantiate( WhaleEffectPrefab );
        CurrentWhaleEffectObject.SetActive( true );
        CurrentWhaleEffectObject.transform.parent = LastMantaRaySprite.transform;
        Vector3 vecPos = CurrentWhaleEffectObject.transform.localPosition;
        vecPos.y = -0.2f;
        vecPos.x = -0.9f;
        vecPos.z = -4.0f;
        CurrentWhaleEffectObject.transform.localPosition = vecPos;
        CurrentWhaleEffectObject.transform.localScale = new Vector3( 1, 1, 1 );

        // In the puzzle scene the trail's particle velocity is set to point straight down (x 0, y
        // -0.5) to suit the upward flight; the defense scene keeps the prefab's own velocity.
        if(MainRootScript.bDefenseMode == false )
        {
            vecPos = CurrentWhaleEffectObject.particleEmitter.localVelocity;
            vecPos.x = 0;
            vecPos.y = -0.5f;
            CurrentWhaleEffectObject.particleEmitter.localVelocity = vecPos;
            CurrentWhaleEffectObject.transform.GetChild( 0 ).particleEmitter.localVelocity = vecPos;
        }

        for( int i = 0; i < 8; i++ )
        {
            nWhaleLastEffectDrawTexture[i] = 0;
            fWhaleLastEffectDealySec[i] = 0.0f;
        }

        // 이펙트.
        Vector3 CurrentPosition = new Vector3(0, -400, 0);
        // The rotation is reset to zero on every launch, because a defense launch may have left it
        // at 270 degrees.
        Vector3 TargetPos = new Vector3(0, 800, 0);
        LastMantaRaySprite.transform.localRotation = Quaternion.Euler(Vector3.zero);


        if(MainRootScript.bDefenseMode == true )
        {
            LastWhaleObject.transform.localScale = Vector3.one * 0.7f;
            CurrentPosition.x = -270;
            CurrentPosition.y = 150;
            TargetPos.x = 480;
            TargetPos.y = 150;

            // Rotating 270 degrees turns the vertically drawn frames to face along the horizontal
            // defense lane.
            LastMantaRaySprite.transform.localRotation = Quaternion.Euler( new Vector3( 0, 0, 270) );
        }

        LastWhaleObject.transform.localPosition = CurrentPosition;
        // In the puzzle scene start minus target is (0, -1200, 0), which normalizes to (0, -1, 0),
        // so subtracting it moves the ray up.
        vecWhaleLastPos = LastWhaleObject.transform.localPosition - TargetPos;
        vecWhaleLastPos.Normalize();
    }

    /// <summary>
    /// Moves the whale each frame, checks for arrival at its target, sweeps board columns as it
    /// passes them, removes it once it is off-screen and advances its animation. Only while
    /// bWhaleMoving is true.
    /// </summary>
    void UpdateWhale()
    {
        if(bWhaleMoving == true )
        {
            Vector3 PetPos = LastWhaleObject.transform.localPosition;
            float fMoveDistance = 0;
            // Speed, checked in this order: 440 units/s after arrival, 180 in defense mode, 340
            // during fever, otherwise 240. At 240 the puzzle run from x -270 to x 480 takes about
            // 3.1 s.
            if(bSetLastpang == true )
            {
                fMoveDistance = 440 * Time.smoothDeltaTime;
            }
            else if(MainRootScript.bDefenseMode == true )
            {
                fMoveDistance = 180 * Time.smoothDeltaTime;
            }
            else if(PuzzleManagerScript.bFeverWhale == true )
            {
                fMoveDistance = 340 * Time.smoothDeltaTime;
            }
            else
            {
                fMoveDistance = 240 * Time.smoothDeltaTime;
            }
            PetPos -= vecWhaleLastPos * fMoveDistance;
            LastWhaleObject.transform.localPosition = PetPos;

            // This target has to match the one used in SetWhale, or the 32-unit arrival check
            // never fires and the last pang is never called.
            Vector3 TargetPos = new Vector3(480, -217, 0);
            // 디펜스 위치 다름.
            if(MainRootScript.bDefenseMode == true )
            {
                TargetPos.y = 180;
                 // In defense mode the pet skill fires once, on the first frame the whale's x
                 // reaches the ship's x. It only fires when at least one ship exists.
                 if( bWhaleSkillUse == false && ShipScript.dicShipObject.Count > 0 )
                 {
                     // 거리 체크.
                     if( PetPos.x >= ShipScript.GetShipPosition().x )
                     {
                         bWhaleSkillUse = true;
                         PuzzleManagerScript.ActivePetSkill();
                     }
                 }
            }

            // 타겟위치에 약간의 오차로 끝트머리까지 가게 조정.
            float DistanceEnd = Vector3.Distance( PetPos, TargetPos );
            bool bGo = true;
            // Arriving within 32 units ends the run. In the puzzle scene this calls SetLastPang,
            // or SelectedWhalePuzzleRelease during fever, once. The whale then speeds up and keeps
            // going until it is off-screen.
            if( DistanceEnd <= 32 )
            {
                bGo = false;
                if(MainRootScript.bDefenseMode == true )
                {
                    // 해당적 위치까지 이동했기 때문에, RayCast에 체크됨.
                    // 여기까지 체크 하면됨.
                    // 다 날라갈때까지 유지해줘야 함.
                    // 알아보고 false 시킴.
                    bPetSkillStart = false;
                }
                else
                {
                    if(bSetLastpang == false)
                    {
                        bSetLastpang = true;
                        if( PuzzleManagerScript.bFeverWhale == true )
                        {
                            PuzzleManagerScript.SelectedWhalePuzzleRelease();
                        }
                        else
                        {
                            PuzzleManagerScript.SetLastPang();
                        }
                    }
                }
            }
            else
            {
                // The whale sprite hides and its effect is destroyed at x 1000 in either mode.
                if(PetPos.x >= 1000 )
                {
                    LastWhaleSprite.enabled = false;
                    bWhaleMoving = false;

                    // 이펙트 삭제.
                    if(CurrentWhaleEffectObject != null )
                    {
                        Destroy(CurrentWhaleEffectObject);
                        CurrentWhaleEffectObject = null;
                    }
                }

                // This defense-mode check stops movement and destroys any remaining effect once x
                // passes 1200.
                if(MainRootScript.bDefenseMode == true )
                {
                    if(PetPos.x >= 1200)
                    {
                        bWhaleMoving = false;

                        // 이펙트 삭제.
                        if( CurrentWhaleEffectObject != null )
                        {
                            Destroy( CurrentWhaleEffectObject );
                            CurrentWhaleEffectObject = null;
                        }
                    }
                }
                else
                {
                    // Columns are 96 units apart starting at x -192, so column i triggers once the
                    // whale's x reaches -192 + 96i: column 0 at -192, column 3 at 96. Each column
                    // fires only once per launch because of bLastSelect.
                    float xStartpos = -192;
                    // 하나씩 줄을 없앤다.
                    for( int i = 0; i < PuzzleManagerScript.PuzzleWidth; i++ )
                    {
                        // 줄 체크.
                        if( xStartpos <= PetPos.x
                            &&bLastSelect[i] == false )
                        {
                            bLastSelect[i] = true;

                            // If PuzzleHeight were 7, column 3 would give 3*7 + 7 - 2 = 26 as the
                            // cell index passed to PuzzleManager.
                            int nStartIndex = ( i * PuzzleManagerScript.PuzzleHeight ) + PuzzleManagerScript.PuzzleHeight - 2;
                            if(PuzzleManagerScript.bFeverWhale == true )
                            {
                                PuzzleManagerScript.LastWhaleSelect2( nStartIndex );
                            }
                            else
                            {
                                PuzzleManagerScript.LastWhaleSelect( nStartIndex );
                            }
                        }
                        xStartpos += 96;
                    }
                }
            }

            // While the whale is within 32 units of the target the animation does not advance, so
            // it holds a single frame as it passes through.
            if(bGo == false )
                return;

            fWhaleDealySec += Time.smoothDeltaTime;
            // Frames advance every 0.030 s. Because the accumulator is reset to 0 rather than
            // reduced by the interval, long frames lose their leftover time.
            if(fWhaleDealySec >= 0.030f)
            {
                fWhaleDealySec = 0;
                nWhaleDrawTexture++;
                if((int)LastWhaleTextureNameList.TotalCount <= nWhaleDrawTexture )
                {
                    nWhaleDrawTexture = 0;
                }

                LastWhaleTextureNameList FrameName = (LastWhaleTextureNameList)nWhaleDrawTexture;
                LastWhaleSprite.spriteName = FrameName.ToString();
                LastWhaleSprite.MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// Same movement, speeds and column sweep as UpdateWhale. The differences are the lane at y
    /// -167, cell index PuzzleHeight - 3 within each column, LastKillerWhaleSelect, frames every
    /// 0.040 s, and the switch from normal to spin frames.
    /// </summary>
    void UpdateKillerWhale()
    {

        if( bWhaleMoving == true )
        {
            Vector3 PetPos = LastWhaleObject.transform.localPosition;
            float fMoveDistance = 0;
            if( bSetLastpang == true )
            {
                fMoveDistance = 440 * Time.smoothDeltaTime;
            }
            else if( MainRootScript.bDefenseMode == true )
            {
                fMoveDistance = 180 * Time.smoothDeltaTime;
            }
            else if( PuzzleManagerScript.bFeverWhale == true )
            {
                fMoveDistance = 340 * Time.smoothDeltaTime;
            }
            else
            {
                fMoveDistance = 240 * Time.smoothDeltaTime;
            }
            PetPos -= vecWhaleLastPos * fMoveDistance;
            LastWhaleObject.transform.localPosition = PetPos;

            // Must match the -167 lane used in SetKillerWhale for the arrival check to fire.
            Vector3 TargetPos = new Vector3( 480, -167, 0 ); 
            // 디펜스 위치 다름.
            if( MainRootScript.bDefenseMode == true )
            {
                TargetPos.y = 180;
                 if( bWhaleSkillUse == false && ShipScript.dicShipObject.Count > 0 )
                 {
                     // 거리 체크.
                     if( PetPos.x >= ShipScript.GetShipPosition().x )
                     {
                         bWhaleSkillUse = true;
                         PuzzleManagerScript.ActivePetSkill();
                     }
                 }
            }

            // 타겟위치에 약간의 오차로 끝트머리까지 가게 조정.
            float DistanceEnd = Vector3.Distance( PetPos, TargetPos );
            bool bGo = true;
            // In defense mode the killer whale sets bPetSkillStart to true on arrival, where the
            // whale sets it to false.
            if( DistanceEnd <= 32 )
            {
                bGo = false;
                if( MainRootScript.bDefenseMode == true )
                {
                    // 해당적 위치까지 이동했기 때문에, RayCast에 체크됨.
                    // 여기까지 체크 하면됨.
                    // 다 날라갈때까지 유지해줘야 함.
                    // 다른 펫과 다르게 체크에서 사라짐.
                    bPetSkillStart = true;

                    // 바깥으로 나가면.
                    if(PetPos.x >= 800)
                    {
                        bWhaleMoving = false;
                    }
                }
                else
                {
                    // In the puzzle scene arrival triggers the last pang once, just as UpdateWhale
                    // does.
                    if( bSetLastpang == false )
                    {
                        bSetLastpang = true;

                        if( PuzzleManagerScript.bFeverWhale == true )
                        {
                            PuzzleManagerScript.SelectedWhalePuzzleRelease();
                        }
                        else
                        {
                            PuzzleManagerScript.SetLastPang();
                        }
                    }
                }
            }
            else
            {
                if( PetPos.x >= 1000 )
                {
                    LastKWhaleSprite.enabled = false;
                    bWhaleMoving = false;

                    // 이펙트 삭제.
                    if( CurrentWhaleEffectObject != null )
                    {
                        Destroy( CurrentWhaleEffectObject );
                        CurrentWhaleEffectObject = null;
                    }
                }

                // The sweep works only in the puzzle scene. If PuzzleHeight were 7, column i would
                // pass the cell index i*7 + 4 to PuzzleManager.
                if( MainRootScript.bDefenseMode == false )
                {
                    float xStartpos = -192;
                    // 하나씩 줄을 없앤다.
                    for( int i = 0; i < PuzzleManagerScript.PuzzleWidth; i++ )
                    {
                        // 줄 체크.
                        if( xStartpos <= PetPos.x
                            && bLastSelect[i] == false )
                        {
                            bLastSelect[i] = true;

                            int nStartIndex = (i * PuzzleManagerScript.PuzzleHeight) + PuzzleManagerScript.PuzzleHeight - 3;
                            if( PuzzleManagerScript.bFeverWhale == true )
                            {
                                PuzzleManagerScript.LastWhaleSelect2( nStartIndex );
                            }
                            else
                            {
                                PuzzleManagerScript.LastKillerWhaleSelect( nStartIndex );
                            }
                        }
                        xStartpos += 96;
                    }
                }
            }

            if( bGo == false )
                return;

            fWhaleDealySec += Time.smoothDeltaTime;
            if( fWhaleDealySec >= 0.040f )
            {
                fWhaleDealySec = 0;
                nWhaleDrawTexture++;

                // Once nWhaleSpin is 1 the spin list loops for good. Only a new launch, through
                // SetKillerWhale, sets it back to 0.
                if( nWhaleSpin == 1 )
                {
                    if( ( int )LastKillerWhaleSpinTextureNameList.TotalCount <= nWhaleDrawTexture )
                    {
                        nWhaleDrawTexture = 0;
                    }

                    LastKillerWhaleSpinTextureNameList FrameName = ( LastKillerWhaleSpinTextureNameList )nWhaleDrawTexture;
                    LastKWhaleSprite.spriteName = FrameName.ToString();
                    LastKWhaleSprite.MakePixelPerfect();
                }
                else
                {
                    // Wrapping past the last normal frame switches to the spin list, unless
                    // nWhaleSpin is -1. The frame index restarts at 0 either way.
                    if( ( int )LastKillerWhaleTextureNameList.TotalCount <= nWhaleDrawTexture )
                    {
                        if( nWhaleSpin != -1 )
                        {
                            nWhaleSpin = 1;
                        }
                        nWhaleDrawTexture = 0;
                    }

                    LastKillerWhaleTextureNameList FrameName = ( LastKillerWhaleTextureNameList )nWhaleDrawTexture;
                    LastKWhaleSprite.spriteName = FrameName.ToString();
                    LastKWhaleSprite.MakePixelPerfect();
                }
            }
        }
    }

    /// <summary>
    /// Moves one shark or two, checks for arrival, sweeps columns left to right on a first pass or
    /// right to left on a return, and animates both sprites with the same frame.
    /// </summary>
    void UpdateShark()
    {
        if( bWhaleMoving == true )
        {
            Vector3 PetPos = LastWhaleObject.transform.localPosition;
            // The second shark's position is read every frame but written back only when it moves,
            // in the check below.
            Vector3 PetPos2 = LastWhaleObject2.transform.localPosition;
            
            // 비쥬얼상 파이어 보다 살짝 늦게 나가도록 조정.
            float fMoveDistance = 0;
            if( bSetLastpang == true )
            {
                fMoveDistance = 440 * Time.smoothDeltaTime;
            }
            else if( MainRootScript.bDefenseMode == true )
            {
                // Shark speeds are 440 after arrival, 240 in defense mode, and 340 in all other
                // cases, fever included.
                fMoveDistance = 240 * Time.smoothDeltaTime;
            }
            else if( PuzzleManagerScript.bFeverWhale == true )
            {
                fMoveDistance = 340 * Time.smoothDeltaTime;
            }
            else
            {
                fMoveDistance = 340 * Time.smoothDeltaTime;
            }

            PetPos -= vecWhaleLastPos * fMoveDistance;
            LastWhaleObject.transform.localPosition = PetPos;

            // The second shark moves only in the puzzle scene and while PuzzleManager.bLastShark
            // is false; otherwise it stays where it is.
            if( MainRootScript.bDefenseMode == false && PuzzleManagerScript.bLastShark == false )
            {
                PetPos2 -= vecWhaleLastPos2 * fMoveDistance;
                LastWhaleObject2.transform.localPosition = PetPos2;
            }

            Vector3 TargetPos = new Vector3(480, -217, 0);
            
            // 디펜스 위치 다름.
            if(MainRootScript.bDefenseMode == true )
            {
                TargetPos.y = 180;
                 if( bWhaleSkillUse == false && ShipScript.dicShipObject.Count > 0 )
                 {
                     // 거리 체크.
                     if( PetPos.x >= ShipScript.GetShipPosition().x )
                     {
                         bWhaleSkillUse = true;
                         PuzzleManagerScript.ActivePetSkill();
                     }
                 }
            }

            // 반대로 나갈때.
            if(PuzzleManagerScript.bSharkReturn == true )
            {
                // A return pass mirrors the arrival target through the origin, so (480, -217)
                // becomes (-480, 217), the end point set in SetShark's return branch.
                TargetPos.x *= -1;
                TargetPos.y *= -1;
            }

            // 타겟위치에 약간의 오차로 끝트머리까지 가게 조정.
            float DistanceEnd = Vector3.Distance( PetPos, TargetPos );
            bool bGo = true;
            if( DistanceEnd <= 32 )
            {
                bGo = false;
                if( MainRootScript.bDefenseMode == true )
                {
                    // 해당적 위치까지 이동했기 때문에, RayCast에 체크됨.
                    // 여기까지 체크 하면됨.
                    // 다 날라갈때까지 유지해줘야 함.
                    bPetSkillStart = true;

                    // 바깥으로 나가면.
                    if( PetPos.x >= 800 )
                    {
                        bWhaleMoving = false;
                    }
                }
                else
                {
                    if( bSetLastpang == false )
                    {
                        bSetLastpang = true;
                        if( PuzzleManagerScript.bFeverWhale == true )
                        {
                            PuzzleManagerScript.SelectedWhalePuzzleRelease();
                        }
                        else
                        {
                            PuzzleManagerScript.SetLastPang();
                        }
                    }
                }
            }
            else
            {
                // Off screen to the right, or to the left after a return pass.
                if( PetPos.x >= 1000 || PetPos.x <= -1000 )
                {
                    // Either shark going past x 1000 or x -1000, measured on the first shark,
                    // hides both sprites and destroys the shared effect.
                    bWhaleMoving = false;
                    LastSharkSprite.enabled = false;
                    LastSharkSprite2.enabled = false;

                    // 이펙트 삭제.
                    if( CurrentWhaleEffectObject != null )
                    {
                        Destroy( CurrentWhaleEffectObject );
                        CurrentWhaleEffectObject = null;
                    }
                }
                
                if(MainRootScript.bDefenseMode == false )
                {
                    // 순서대로 줄을 없앤다.
                    if( PuzzleManagerScript.bSharkReturn == false )
                    {
                        // The first pass sweeps columns left to right on the same 96-unit grid as
                        // the whale, from x -192, using index PuzzleHeight - 2 within each column.
                        float xStartpos = -192;
                        for( int i = 0; i < PuzzleManagerScript.PuzzleWidth; i++ )
                        {
                            // 줄 체크.
                            if( xStartpos <= PetPos.x
                                && bLastSelect[i] == false )
                            {
                                bLastSelect[i] = true;
                                int nStartIndex = (i * PuzzleManagerScript.PuzzleHeight) + PuzzleManagerScript.PuzzleHeight - 2;
                                if( PuzzleManagerScript.bFeverWhale == true )
                                {
                                    PuzzleManagerScript.LastWhaleSelect2( nStartIndex );
                                }
                                else
                                {
                                    PuzzleManagerScript.LastSharkSelect( nStartIndex );
                                }

                            }
                            xStartpos += 96;
                        }
                    }
                    else
                    {
                        // The return pass walks the grid the other way: column i triggers once x
                        // falls to 192 - 96i or below.
                        float xStartpos = 192;
                        for( int i = 0; i < PuzzleManagerScript.PuzzleWidth; i++ )
                        {
                            // 줄 체크.
                            if( xStartpos >= PetPos.x
                                && bLastSelect[i] == false )
                            {
                                bLastSelect[i] = true;
                                // If PuzzleHeight were 7, i = 0 would give (7-2-0)*7 + 1 = 36 and
                                // i = 1 would give 29. This index is sent to LastSharkSelect even
                                // during fever.
                                int nStartIndex = ((PuzzleManagerScript.PuzzleHeight - 2 - i) * PuzzleManagerScript.PuzzleHeight) + 1;
                                PuzzleManagerScript.LastSharkSelect( nStartIndex );
                            }
                            xStartpos -= 96;
                        }
                    }
                }
            }

            if( bGo == false )
                return;

            fWhaleDealySec += Time.smoothDeltaTime;
            // Both shark sprites take the same frame every 0.030 s, and the 15 frames loop in 0.45
            // s.
            if( fWhaleDealySec >= 0.030f )
            {
                fWhaleDealySec = 0;
                nWhaleDrawTexture++;
                if( ( int )LastSharkTextureNameList.TotalCount <= nWhaleDrawTexture )
                {
                    nWhaleDrawTexture = 0;
                }

                LastSharkTextureNameList FrameName = ( LastSharkTextureNameList )nWhaleDrawTexture;
                LastSharkSprite.spriteName = FrameName.ToString();
                LastSharkSprite.MakePixelPerfect();
                LastSharkSprite2.spriteName = FrameName.ToString();
                LastSharkSprite2.MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// Moves the manta ray. In the puzzle scene it rises and clears board rows from bottom to top;
    /// in defense mode it crosses horizontally and triggers the pet skill by the ship.
    /// </summary>
    void UpdateMantaRay()
    {
        if( bWhaleMoving == true )
        {
            Vector3 PetPos = LastWhaleObject.transform.localPosition;
            float fMoveDistance = 0;
            if( bSetLastpang == true )
            {
                fMoveDistance = 440 * Time.smoothDeltaTime;
            }
            else if( MainRootScript.bDefenseMode == true )
            {
                fMoveDistance = 180 * Time.smoothDeltaTime;
            }
            else if( PuzzleManagerScript.bFeverWhale == true )
            {
                fMoveDistance = 340 * Time.smoothDeltaTime;
            }
            else
            {
                fMoveDistance = 240 * Time.smoothDeltaTime;
            }
            PetPos -= vecWhaleLastPos * fMoveDistance;
            LastWhaleObject.transform.localPosition = PetPos;

            // The puzzle arrival point is at y 800, and the ray is removed at y 1000. Both lie
            // above the rows it clears.
            Vector3 TargetPos = new Vector3( 0, 800, 0 );

            // 디펜스 위치 다름.
            if( MainRootScript.bDefenseMode == true )
            {
                // In defense mode the target becomes (480, 150), which matches the lane set in
                // SetMantaRay.
                TargetPos.x = 480;
                TargetPos.y = 150;
            
                if( bWhaleSkillUse == false && ShipScript.dicShipObject.Count > 0 )
                {
                    // 거리 체크.
                    if( PetPos.x >= ShipScript.GetShipPosition().x )
                    {
                        bWhaleSkillUse = true;
                        PuzzleManagerScript.ActivePetSkill();
                    }
                }
            }

            // 타겟위치에 약간의 오차로 끝트머리까지 가게 조정.
            float DistanceEnd = Vector3.Distance( PetPos, TargetPos );
            bool bGo = true;
            // Arrival behaves as for the shark: in defense mode bPetSkillStart becomes true; in
            // the puzzle scene the last pang runs once.
            if( DistanceEnd <= 32 )
            {
                bGo = false;

                if( MainRootScript.bDefenseMode == true )
                {
                    // 해당적 위치까지 이동했기 때문에, RayCast에 체크됨.
                    // 여기까지 체크 하면됨.
                    // 다 날라갈때까지 유지해줘야 함.
                    bPetSkillStart = true;

                    // 바깥으로 나가면.
                    if(PetPos.x >= 800)
                    {
                        bWhaleMoving = false;
                    }
                }
                else
                {
                    if( bSetLastpang == false )
                    {
                        bSetLastpang = true;
                        if( PuzzleManagerScript.bFeverWhale == true )
                        {
                            PuzzleManagerScript.SelectedWhalePuzzleRelease();
                        }
                        else
                        {
                            PuzzleManagerScript.SetLastPang();
                        }
                    }
                }
            }
            else
            {
                if( MainRootScript.bDefenseMode == false )
                {
                    // In the puzzle scene the ray leaves through the top, so removal checks y and
                    // not x.
                    if( PetPos.y >= 1000 )
                    {
                        bWhaleMoving = false;
                        LastMantaRaySprite.enabled = false;

                        // 이펙트 삭제.
                        if( CurrentWhaleEffectObject != null )
                        {
                            Destroy( CurrentWhaleEffectObject );
                            CurrentWhaleEffectObject = null;
                        }
                    }

                    // Rows are 96 units apart starting at y -282, so row i triggers at y >= -282 +
                    // 96i: row 0 at -282, row 6 at 294. There are always seven rows.
                    float yStarpos = -282;
                    // 하나씩 줄을 없앤다.
                    for( int i = 0; i < 7; i++ )
                    {
                        // 줄 체크.
                        if( yStarpos <= PetPos.y
                            && bLastSelect2[i] == false )
                        {
                            bLastSelect2[i] = true;
                            // If PuzzleWidth were 6 and PuzzleHeight 7, row i would give 3*7 - 1 -
                            // i = 20 - i, so the indices run from 20 down to 14 as the ray rises.
                            int nStartIndex = ( PuzzleManagerScript.PuzzleWidth - 3 ) * PuzzleManagerScript.PuzzleHeight - 1 - i;
                            if( PuzzleManagerScript.bFeverWhale == true )
                            {
                                PuzzleManagerScript.LastWhaleSelect2( nStartIndex );
                            }
                            else
                            {
                                PuzzleManagerScript.LastMantaRaySelect( nStartIndex );
                            }
                        }
                        yStarpos += 96;
                    }
                }
                else
                {
                    // In defense mode the ray is removed at x 1000, on its horizontal lane.
                    if(PetPos.x >= 1000 )
                    {
                        bWhaleMoving = false;
                        LastMantaRaySprite.enabled = false;

                        // 이펙트 삭제.
                        if( CurrentWhaleEffectObject != null )
                        {
                            Destroy( CurrentWhaleEffectObject );
                            CurrentWhaleEffectObject = null;
                        }
                    }
                }
            }

            if( bGo == false )
            {
                return;
            }

            fWhaleDealySec += Time.smoothDeltaTime;
            // The spin frames advance every 0.030 s, and the 47 frames loop in about 1.4 s.
            if( fWhaleDealySec >= 0.030f )
            {
                fWhaleDealySec = 0;
                nWhaleDrawTexture++;
                if( ( int )LastMantaRaySpinTextureNameList.TotalCount <= nWhaleDrawTexture )
                {
                    nWhaleDrawTexture = 0;
                }

                LastMantaRaySpinTextureNameList FrameName = ( LastMantaRaySpinTextureNameList )nWhaleDrawTexture;
                LastMantaRaySprite.spriteName = FrameName.ToString();
                LastMantaRaySprite.MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// Starts a fever of type 0 (single), 1 (double) or 2 (triple) and returns true. It returns
    /// false, with no fever started, for a type above 2 or once the clock has run out. Callers
    /// store the result in PuzzleManager.bFever.
    /// </summary>
    public bool SetFever( int nFeverType )
    {
        // The fever tally is reset before the checks, so even a refused call clears it.
        nFeverCount = 0;

        // 0.일반 1.더블 2.트리플.
        if(nFeverType > 2)
        {
            return false;
        }

        // No fever is allowed at or after zero time. This is why LeadGameTime adds time before it
        // calls this method.
        if(fMainGameTimer <= 0)
        {
            return false;
        }

        // bDoubleFever is cleared here and set again below only for types 1 and up, so the double
        // layer always matches the new type.
        bFever = true;
        bDoubleFever = false;

        if(nFeverType == 0 )
        {
            GUIVoiceSoundScript.InGameFeverSound();
            // Duration is a base of 14, 12 or 10 seconds for single, double or triple, plus
            // GetAddFeverTimeSec. With a bonus of 3, a double fever lasts 15 s.
            fFeverTimeSec = ( 14 + GameDataManagerScript.GetAddFeverTimeSec() );

        }
        else if ( nFeverType == 1 )
        {
            GUIVoiceSoundScript.InGameDoubleFeverSound();
            fFeverTimeSec = ( 12 + GameDataManagerScript.GetAddFeverTimeSec() );
        }
        else if(nFeverType >= 2)
        {
            GUIVoiceSoundScript.InGameTripleFeverSound();
            fFeverTimeSec = ( 10 + GameDataManagerScript.GetAddFeverTimeSec() );
        }

        // bFeverWhale must be set before the launch, because the pet update methods read it to
        // choose fever speed and to call LastWhaleSelect2 or SelectedWhalePuzzleRelease.
        PuzzleManagerScript.bFeverWhale = true;

        // Every fever launches the current pet right away.
        SetWhaleState( GameDataManagerScript.CurrentWhaleState );

        SetFeverMessageObject( nFeverType );

        // The blink restarts with indices 0-6 showing on both layers.
        fFeverDrawSec = 0;
        bFeverDrawType = false;
        fDoubleFeverDrawSec = 0;
        bDoubleFeverDrawType = false;
        FeverBlackSprite.enabled = true;
        for( int i = 0; i < 13; i++ )
        {
            if( i < 7 )
            {
                FeverSprite[i].enabled = true;
                InGameFeverSprite[i].enabled = true;
            }
            else
            {
                FeverSprite[i].enabled = false;
                InGameFeverSprite[i].enabled = false;
            }
        }


        // 더블인경우.
        // 트리플도 더블로써 활용.
        if(nFeverType == 1)
        {
            // Double fever also lights the second pair of arrays, which Update then blinks on its
            // own timer.
            bDoubleFever = true;

            for( int i = 0; i < 13; i++ )
            {
                if( i < 7 )
                {
                    DoubleFeverSprite[i].enabled = true;
                    DoubleInGameFeverSprite[i].enabled = true;
                }
                else
                {
                    DoubleFeverSprite[i].enabled = false;
                    DoubleInGameFeverSprite[i].enabled = false;
                }
            }
        }
        else if(nFeverType >= 2)
        {
            // Triple fever uses the same double-layer display and also sets bTripleFever, which
            // makes SetFeverCount leave the tally sprites alone.
            bDoubleFever = true;
            bTripleFever = true;

            for( int i = 0; i < 13; i++ )
            {
                if( i < 7 )
                {
                    DoubleFeverSprite[i].enabled = true;
                    DoubleInGameFeverSprite[i].enabled = true;
                }
                else
                {
                    DoubleFeverSprite[i].enabled = false;
                    DoubleInGameFeverSprite[i].enabled = false;
                }
            }
        }
        // The fever state is live at this point, and Update's StartGame branch takes over its
        // countdown and blink.
        return true;
    }

    /// <summary>
    /// Ends any fever. It clears all three fever flags, hides every fever sprite on both layers and
    /// the darkening overlay, and tells PuzzleManager to leave fever.
    /// </summary>
    public void DisableFever()
    {
        bFever = false;
        bDoubleFever = false;
        bTripleFever = false;

        // The timer is reset to 14, the base single-fever length. Each SetFever overwrites it
        // anyway.
        fFeverTimeSec = 14;
        fFeverDrawSec = 0;
        bFeverDrawType = false;
        FeverBlackSprite.enabled = false;

        for( int i = 0; i < 13; i++ )
        {
            FeverSprite[i].enabled = false;
            InGameFeverSprite[i].enabled = false;

            DoubleFeverSprite[i].enabled = false;
            DoubleInGameFeverSprite[i].enabled = false;
        }

        nFeverCount = 0;
        PuzzleManagerScript.DisableFever();
    }

    /// <summary>
    /// Adds a flat 5 seconds. SetMainGamePage calls this for the TimePlus booster before
    /// fDeafultGameTime is captured, so the bar still starts full.
    /// </summary>
    public void IncreaseGameTime()
    {
        fMainGameTimer += 5;
    }

    /// <summary>
    /// Buys a continue. It marks the round as continued, charges 5 cash, adds the given seconds,
    /// and then starts a triple fever with fever type 3 on every board piece.
    /// </summary>
    public void LeadGameTime(float time)
    {
        bPlayLeadGame = true;
        MainRootScript.TotalCash -= 5;
        // Time must be added before SetFever, because SetFever refuses to start while
        // fMainGameTimer is at or below 0.
        fMainGameTimer += time;

        // 아이템이랑 연동될 필요가 없다.
        PuzzleManagerScript.bFeverItem = false;
        // Any pending fever item is cleared first, so the continue's triple fever does not also
        // set off the item's double fever.
        PuzzleManagerScript.bFever = SetFever( 2 );
        if( bFever == true )
        {
            PuzzleManagerScript.nFeverType = 3;
            PuzzleManagerScript.bCreateJellyfish = true;
            PuzzleManagerScript.fJellyfishCreateSec = Random.Range( 0.2f, 1.0f );
            for( int i = 0; i < 42; i++ )
            {
                if( PuzzleManagerScript.dicPuzzleObject.ContainsKey( i ) )
                {
                    PuzzleManagerScript.dicPuzzleObject[i].GetComponent<GamePuzzleScript>().FeverTime = true;
                }
            }
        }
    }

    /// <summary>
    /// Sets the boom gauge to score divided by BoomStartScore and picks the urchin frame interval
    /// from that ratio. For example, 300 of 500 gives 0.6, so each frame lasts 0.030 s. The cast to
    /// float keeps the division from truncating to 0.
    /// </summary>
    public void SetBoomGage(int nScore)
    {
        fBoomBarValue = (float)nScore / GameDataManagerScript.BoomStartScore;

        // Bands, highest first: 0.8 and up gives 0.010 s, 0.6 gives 0.030, 0.4 gives 0.060, 0.2
        // gives 0.080, and anything lower 0.100. A fuller gauge spins the urchin faster.
        if(fBoomBarValue >= 0.8f)
        {
            fUrchinUpdateDealySec = 0.010f;
        }
        else if(fBoomBarValue >= 0.6f)
        {
            fUrchinUpdateDealySec = 0.030f;
        }
        else if(fBoomBarValue >= 0.4f)
        {
            fUrchinUpdateDealySec = 0.060f;
        }
        else if(fBoomBarValue >= 0.2f)
        {
            fUrchinUpdateDealySec = 0.080f;
        }
        else
        {
            fUrchinUpdateDealySec = 0.100f;
        }


        InGameBomeBarSprite.fillAmount = fBoomBarValue;
    }

    /// <summary>
    /// Shows the link and combo counts just above the last matched position and floats them upward
    /// for 0.6 s. Update hides them when fLinkShowSec runs out.
    /// </summary>
    public void SetEventObject(int nLinkCount, int nComboCount, Vector3 vcLastPos)
    {
        // The popup is placed 55 units above the match, pulled forward to z -3, and its x is held
        // between -180 and 85. A match at (-250, 10) becomes (-180, 65, -3), and OnEventEnd then
        // floats it to y 145.
        Vector3 vcTempLastPos = vcLastPos;
        vcTempLastPos.y += 55;
        vcTempLastPos.z = -3;

        if(vcTempLastPos.x < -180)
        {
            vcTempLastPos.x = -180;
        }
        if(vcTempLastPos.x > 85)
        {
            vcTempLastPos.x = 85;
        }
        InGameEventObject.transform.localPosition = vcTempLastPos;

        InGameLinkLabel.enabled = true;
        InGameLinkSprite.enabled = true;
        InGameComboLabel.enabled = true;
        InGameComboSprite.enabled = true;
        InGameComboLabel.text = nComboCount.ToString();
        InGameLinkLabel.text = nLinkCount.ToString();

        // The float-up tween starts from the position just set, so each new event restarts from
        // its own match point.
        OnEventEnd();
        
        bLink = true;
        fLinkShowSec = 0.6f;
    }

    /// <summary>
    /// Shows the miss marker at the same clamped spot as link and combo events, with the same 0.6 s
    /// float and timeout.
    /// </summary>
    public void SetEventMiss( Vector3 vcLastPos )
    {
        Vector3 vcTempLastPos = vcLastPos;
        vcTempLastPos.y += 55;
        vcTempLastPos.z = -3;

        if( vcTempLastPos.x < -180 )
        {
            vcTempLastPos.x = -180;
        }
        if( vcTempLastPos.x > 85 )
        {
            vcTempLastPos.x = 85;
        }
        InGameEventObject.transform.localPosition = vcTempLastPos;

        InGameMissSprite.enabled = true;

        OnEventEnd();

        bMiss = true;
        fMissShowSec = 0.6f;
    }

    public void SetLinkObject(int nLinkCount, Vector3 vcLastPos)
    {        
    }

    public void SetComboObject(int nComboCount)
    {
    }

    /// <summary>
    /// Shows the fever banner for 0.8 s and pops it. Types 1 and 2 add the x sign and a multiplier
    /// sprite of 2 or 3; type 0 shows only the message.
    /// </summary>
    public void SetFeverMessageObject(int nFeverType)
    {
        bFeverMessage = true;
        fFeverMessageShowSec = 0.8f;
        InGameFeverMessageSprite.enabled = true;

        if( nFeverType == 1 )
        {
            InGameFeverXSprite.enabled = true;
            InGameFeverMultiplySprite.enabled = true;
            InGameFeverMultiplySprite.spriteName = "fever_2";
            InGameFeverMultiplySprite.MakePixelPerfect();
        }
        else if( nFeverType >= 2 )
        {
            InGameFeverXSprite.enabled = true;
            InGameFeverMultiplySprite.enabled = true;
            InGameFeverMultiplySprite.spriteName = "fever_3";
            InGameFeverMultiplySprite.MakePixelPerfect();
        }

        // The banner scales to 1.2x over 0.15 s, and OnFeverScale returns it to 1x. The callback
        // is a method name in a string, so renaming it breaks the pop without any error.
        TweenScale ts = TweenScale.Begin(InGameFeverObject, 0.15f, new Vector3(1.2f, 1.2f, 1));
        ts.method = UITweener.Method.EaseOut;
        ts.eventReceiver = gameObject;
        ts.callWhenFinished = "OnFeverScale";
    }

    /// <summary>
    /// OnFeverScale, OnGoStart, OnReadyStart, OnTimeoverStart and OnLastSaveEnd are reached only
    /// through callWhenFinished strings, so they must stay public and keep these exact names.
    /// </summary>
    public void OnFeverScale()
    {
        TweenScale.Begin(InGameFeverObject, 0.15f, new Vector3(1, 1, 1));
    }

    public void OnLinkScale()
    {
        TweenScale ts = TweenScale.Begin(InGameLinkObject, 0.15f, new Vector3(1, 1, 1));
        ts.eventReceiver = gameObject;
        ts.callWhenFinished = "OnLinkScaleEnd";
    }
    
    /// <summary>
    /// Floats the event popup 80 units up over 0.6 s, which matches the show time set by its
    /// callers.
    /// </summary>
    public void OnEventEnd()
    {
        Vector3 Pos = InGameEventObject.transform.localPosition;
        Pos.y += 80;
        TweenPosition tp = TweenPosition.Begin(InGameEventObject, 0.6f, Pos);
        tp.method = UITweener.Method.EaseOut;
        
    }

    public void OnComboScale()
    {
        TweenScale.Begin(InGameComboObject, 0.15f, new Vector3(1, 1, 1));
    }

    /// <summary>
    /// The pause menu opens only while play is live. During Ready, time-over or the last pang, the
    /// click is ignored.
    /// </summary>
    public void OnPauseClick()
    {
        if( MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.MainGameScene ||
            MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.DefenseGameScene )
        {
            if( MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame )
            {
                GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();

                GUIManagerScript.OpenMainMenuPopup();
            }
        }
    }

    /// <summary>
    /// Press and release only squash the pause button and bounce it back, under the same scene and
    /// event checks as the click.
    /// </summary>
    public void OnPausePress()
    {
        if( MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.MainGameScene ||
            MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.DefenseGameScene )
        {
            if( MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame )
            {
                TweenScale ts = TweenScale.Begin( GamePauseObject, 0.15f, new Vector3( 0.6f, 0.8f, 1 ) );
                ts.method = UITweener.Method.EaseOut;
            }
        }
    }

    public void OnPauseRelease()
    {
        if( MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.MainGameScene ||
            MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.DefenseGameScene )
        {
            if( MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame )
            {
                TweenScale ts = TweenScale.Begin( GamePauseObject, 0.3f, new Vector3( 1f, 1f, 1 ) );
                ts.method = UITweener.Method.BounceIn;
            }
        }
    }

    /// <summary>
    /// If a boom item is still waiting, it is set off automatically, and the button goes back to
    /// the urchin gauge at the interval that matches the current gauge band.
    /// </summary>
    public void LastBoom()
    {
        // 라스트 부움 체크 후,아이콘 재설정.
        if(PuzzleManagerScript.bBoomItem == true )
        {
            PuzzleManagerScript.bBoomItem = false;
            // 일단 자동 생성.
            PuzzleManagerScript.CreateItemBoom();

            InGameBoomBackSprite.enabled = true;
            InGameBoomFrontSprite.enabled = true;
            InGameBoomArrowSprite.enabled = false;

            // The ping-pong pulse that armed the icon is switched to Once and disabled, so the
            // urchin frames do not keep pulsing.
            TweenScale TmpTween = InGameBoomSprite.GetComponent<TweenScale>();
            if(TmpTween != null )
            {
                TmpTween.style = UITweener.Style.Once;
                TmpTween.enabled = false;
            }

            fUrchinDealySec = 0;
            if(fBoomBarValue >= 0.8f)
            {
                fUrchinUpdateDealySec = 0.010f;
            }
            else if(fBoomBarValue >= 0.6f)
            {
                fUrchinUpdateDealySec = 0.030f;
            }
            else if(fBoomBarValue >= 0.4f )
            {
                fUrchinUpdateDealySec = 0.060f;
            }
            else if(fBoomBarValue >= 0.2f)
            {
                fUrchinUpdateDealySec = 0.080f;
            }
            else
            {
                fUrchinUpdateDealySec = 0.100f;
            }

            // Restarting at frame 0 and reapplying the 0.8 shrink puts the urchin back exactly as
            // SetMainGamePage first drew it.
            nUrchinDrawTexture = 0;
            NormalUrchinTextureNameList FrameName = ( NormalUrchinTextureNameList )nUrchinDrawTexture;
            InGameBoomSprite.spriteName = FrameName.ToString();
            InGameBoomSprite.MakePixelPerfect();
            Vector3 vecScale2 = InGameBoomSprite.transform.localScale;
            vecScale2.x *= 0.8f;
            vecScale2.y *= 0.8f;
            InGameBoomSprite.transform.localScale = vecScale2;
        }
    }

    /// <summary>
    /// Uses whichever item the boom button holds. A boom fires at once. A whistle pauses the clock
    /// for 0.5 s and fires afterwards. Then the button shows either the next queued item or the
    /// urchin gauge again.
    /// </summary>
    public void OnBoomClick()
    {
        if( MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.MainGameScene ||
            MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.DefenseGameScene )
        {
            if( MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame )
            {
                // 라스트 부움 체크 후,아이콘 재설정.
                if( PuzzleManagerScript.bSortEnd == true )
                {
                    // While PuzzleManager.bSortEnd is true, further clicks are ignored. This keeps
                    // a second item from firing before the board has settled from the first.
                    return;
                }

                if( PuzzleManagerScript.bBoomItem == true )
                {
                    PuzzleManagerScript.bBoomItem = false;
                    PuzzleManagerScript.CreateItemBoom();

                    // bSortEnd is raised here; PuzzleManager clears it, which re-enables the
                    // button.
                    PuzzleManagerScript.bSortEnd = true;

                    // A whistle queued behind the boom takes over the button at once, with the
                    // same arrow and pulse as an item armed at game start.
                    if( PuzzleManagerScript.bWhistleNext == true )
                    {
                        PuzzleManagerScript.bWhistleNext = false;
                        PuzzleManagerScript.bWhistleItem = true;
                        InGameBoomBackSprite.enabled = false;
                        InGameBoomFrontSprite.enabled = false;
                        InGameBoomArrowSprite.enabled = true;

                        InGameBoomSprite.spriteName = "item_whistle";
                        InGameBoomSprite.MakePixelPerfect();

                        TweenScale ts = TweenScale.Begin( InGameBoomSprite.transform.gameObject, 0.5f, new Vector3( 0.95f, 0.95f, 1 ) );
                        ts.method = UITweener.Method.Linear;
                        ts.style = UITweener.Style.PingPong;
                        TweenPosition tp = TweenPosition.Begin( InGameBoomArrowSprite.transform.gameObject, 0.5f, new Vector3( 55.0f, -8.0f, 1 ) );
                        tp.method = UITweener.Method.Linear;
                        tp.style = UITweener.Style.PingPong;
                    }
                    else
                    {
                        // If nothing is queued, the button goes back to the urchin gauge, set up
                        // exactly as in LastBoom.
                        InGameBoomBackSprite.enabled = true;
                        InGameBoomFrontSprite.enabled = true;
                        InGameBoomArrowSprite.enabled = false;

                        TweenScale TmpTween = InGameBoomSprite.GetComponent<TweenScale>();
                        if( TmpTween != null )
                        {
                            TmpTween.style = UITweener.Style.Once;
                            TmpTween.enabled = false;
                        }

                        fUrchinDealySec = 0;
                        if( fBoomBarValue >= 0.8f )
                        {
                            fUrchinUpdateDealySec = 0.010f;
                        }
                        else if( fBoomBarValue >= 0.6f )
                        {
                            fUrchinUpdateDealySec = 0.030f;
                        }
                        else if( fBoomBarValue >= 0.4f )
                        {
                            fUrchinUpdateDealySec = 0.060f;
                        }
                        else if( fBoomBarValue >= 0.2f )
                        {
                            fUrchinUpdateDealySec = 0.080f;
                        }
                        else
                        {
                            fUrchinUpdateDealySec = 0.100f;
                        }

                        nUrchinDrawTexture = 0;
                        NormalUrchinTextureNameList FrameName = ( NormalUrchinTextureNameList )nUrchinDrawTexture;
                        InGameBoomSprite.spriteName = FrameName.ToString();
                        InGameBoomSprite.MakePixelPerfect();
                        Vector3 vecScale2 = InGameBoomSprite.transform.localScale;
                        vecScale2.x *= 0.8f;
                        vecScale2.y *= 0.8f;
                        InGameBoomSprite.transform.localScale = vecScale2;
                    }
                }
                else if( PuzzleManagerScript.bWhistleItem == true )
                {
                    // 호각.
                    PuzzleManagerScript.bWhistleItem = false;
                    GUISoundScript.WhistleSound();

                    // 이펙트는 0.5초동안 켜두고,
                    bWhistle = true;
                    // The shared countdown leaves 0, so the clock stops. Update's StartGame branch
                    // counts down the 0.5 s, pins it back to 0 and calls CreateItemWhistle.
                    fWaitElaspeTime = 0.5f;

                    PuzzleManagerScript.bSortEnd = true;

                    // A boom queued behind the whistle takes over the button with the blue item
                    // icon.
                    if( PuzzleManagerScript.bBoomNext == true )
                    {
                        PuzzleManagerScript.bBoomNext = false;
                        PuzzleManagerScript.bBoomItem = true;
                        InGameBoomBackSprite.enabled = false;
                        InGameBoomFrontSprite.enabled = false;
                        InGameBoomArrowSprite.enabled = true;

                        InGameBoomSprite.spriteName = "item_blue";
                        InGameBoomSprite.MakePixelPerfect();

                        TweenScale ts = TweenScale.Begin( InGameBoomSprite.transform.gameObject, 0.5f, new Vector3( 0.95f, 0.95f, 1 ) );
                        ts.method = UITweener.Method.Linear;
                        ts.style = UITweener.Style.PingPong;
                        TweenPosition tp = TweenPosition.Begin( InGameBoomArrowSprite.transform.gameObject, 0.5f, new Vector3( 55.0f, -8.0f, 1 ) );
                        tp.method = UITweener.Method.Linear;
                        tp.style = UITweener.Style.PingPong;
                    }
                    else
                    {
                        InGameBoomBackSprite.enabled = true;
                        InGameBoomFrontSprite.enabled = true;
                        InGameBoomArrowSprite.enabled = false;

                        TweenScale TmpTween = InGameBoomSprite.GetComponent<TweenScale>();
                        if( TmpTween != null )
                        {
                            TmpTween.style = UITweener.Style.Once;
                            TmpTween.enabled = false;
                        }

                        fUrchinDealySec = 0;
                        if( fBoomBarValue >= 0.8f )
                        {
                            fUrchinUpdateDealySec = 0.010f;
                        }
                        else if( fBoomBarValue >= 0.6f )
                        {
                            fUrchinUpdateDealySec = 0.030f;
                        }
                        else if( fBoomBarValue >= 0.4f )
                        {
                            fUrchinUpdateDealySec = 0.060f;
                        }
                        else if( fBoomBarValue >= 0.2f )
                        {
                            fUrchinUpdateDealySec = 0.080f;
                        }
                        else
                        {
                            fUrchinUpdateDealySec = 0.100f;
                        }

                        nUrchinDrawTexture = 0;
                        NormalUrchinTextureNameList FrameName = ( NormalUrchinTextureNameList )nUrchinDrawTexture;
                        InGameBoomSprite.spriteName = FrameName.ToString();
                        InGameBoomSprite.MakePixelPerfect();
                        Vector3 vecScale2 = InGameBoomSprite.transform.localScale;
                        vecScale2.x *= 0.8f;
                        vecScale2.y *= 0.8f;
                        InGameBoomSprite.transform.localScale = vecScale2;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The button squashes only when it is usable: play is live, the board is not sorting and an
    /// item is waiting. Release mirrors this with a bounce back to 1x.
    /// </summary>
    public void OnBoomPress()
    {
        if( MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.MainGameScene ||
            MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.DefenseGameScene )
        {
            if( MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame )
            {
                if( PuzzleManagerScript.bSortEnd == true )
                {
                    return;
                }

                if( PuzzleManagerScript.bBoomItem == true ||
                    PuzzleManagerScript.bWhistleItem == true)
                {
                    TweenScale ts = TweenScale.Begin( GameBoomObject, 0.15f, new Vector3( 0.6f, 0.8f, 1 ) );
                    ts.method = UITweener.Method.EaseOut;
                }
            }
        }
    }

    public void OnBoomRelease()
    {
        if( MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.MainGameScene ||
            MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.DefenseGameScene )
        {
            if( MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame )
            {
                if( PuzzleManagerScript.bSortEnd == true )
                {
                    return;
                }

                if( PuzzleManagerScript.bBoomItem == true ||
                    PuzzleManagerScript.bWhistleItem == true )
                {
                    TweenScale ts = TweenScale.Begin( GameBoomObject, 0.3f, new Vector3( 1.0f, 1.0f, 1 ) );
                    ts.method = UITweener.Method.BounceIn;
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the pet power display on the boom button, then puts the current pet's icon on
    /// it. The back and front gauge sprites are always re-enabled.
    /// </summary>
    public void SetPetGauge(bool bEnable)
    {
        InGameBoomBackSprite.enabled = true;
        InGameBoomFrontSprite.enabled = true;

        // 색상 때문에 원색으로 돌림.
        if( bEnable == false )
        {
            // Before the power sprite is hidden its colour goes back to white, so a colour left by
            // its tween does not carry into the next time it is shown.
            InGamePowerSprite.color = Color.white;
        }

        InGamePowerSprite.enabled = bEnable;
        InGamePowerSprite.GetComponent<TweenAlpha>().enabled = bEnable;

        InGameWhaleEffectSprite.enabled = bEnable;
        InGameBoomArrowSprite.enabled = bEnable;
        InGameBomeBarSprite.GetComponent<TweenColor>().enabled = bEnable;

        SetWhaleSprite(GameDataManagerScript.CurrentWhaleState);
    }

    /// <summary>
    /// Both helpers look up an active object by name and take its component. They throw if the
    /// object cannot be found.
    /// </summary>
    UISprite GetSpriteObjectComponent(string ObjectName)
    {
        return GameObject.Find(ObjectName).GetComponent<UISprite>();
    }

    UILabel GetLabelObjectComponent(string ObjectName)
    {
        return GameObject.Find(ObjectName).GetComponent<UILabel>();
    }
    /// <summary>
    /// Clears the cached scene references so SetMainGamePage can find them again for the next
    /// round. Update's null checks on the score and gold labels then skip those blocks.
    /// </summary>
    public void DestroyMainGamePage()
    {
        LeftTimeLabel = null;
        CurrentScoreLabel = null;

        LeftTimeObject = null;
        LastWhaleObject = null;
        LastWhaleObject2 = null;
        InGameGoObject = null;
        InGameReadyObject = null;
        InGameTimeOverObject = null;
        InGameLastSaveObject = null;
        GameBoomObject = null;
        GamePauseObject = null;
        InGameEventObject = null;
        InGameComboObject = null;
        InGameLinkObject = null;
        InGameFeverObject = null;

        InGameComboLabel = null;
        InGameLinkLabel = null;
        InGameComboSprite = null;
        InGameLinkSprite = null;
        InGameMissSprite = null;
        InGameGoSprite = null;
        InGameReadySprite = null;
        InGameTimeOverSprite = null;
        InGameLastSprite = null;
        LeftTimeBarSprite = null;
        FeverBlackSprite = null;
        LastWhaleSprite = null;
        LastKWhaleSprite = null;
        LastSharkSprite = null;
        LastSharkSprite2 = null;
        LastMantaRaySprite = null;
        InGameFeverMultiplySprite = null;
        InGameFeverMessageSprite = null;
        InGameFeverXSprite = null;
        
        InGameBoomBackSprite = null;
        InGameBoomFrontSprite = null;
        InGameBoomArrowSprite = null;
        InGameBoomSprite = null;

        for( int i = 0; i < 3; i++ )
        {
            InGameItemSlotSprite[i] = null;
        }
        for(int i = 0; i < 8; i++)
        {
            LastWhaleEffectSprite[i] = null;
        }
        for(int i = 0; i < 13; i++ )
        {
            FeverSprite[i] = null;
            InGameFeverSprite[i] = null;

            DoubleFeverSprite[i] = null;
            DoubleInGameFeverSprite[i] = null;
        }
    }

    /// <summary>
    /// Second half of the Ready pop: SetMainGamePage grows the banner to 1.2x, and this bounces it
    /// back to 1x.
    /// </summary>
    public void OnReadyStart()
    {
        TweenScale ts = TweenScale.Begin( InGameReadyObject, 0.3f, new Vector3( 1f, 1f, 1 ) );
        ts.method = UITweener.Method.BounceIn;
    }

    public void OnGoStart()
    {
        TweenScale ts = TweenScale.Begin( InGameGoObject, 0.3f, new Vector3( 1.0f, 1f, 1 ) );
        ts.method = UITweener.Method.BounceIn;
    }

    public void OnTimeoverStart()
    {
        TweenScale ts = TweenScale.Begin(InGameTimeOverObject, 0.3f, new Vector3(1.0f, 1, 1));
        ts.method = UITweener.Method.BounceIn;
    }

    /// <summary>
    /// Runs when SetEndGame's collapse finishes. It hides the banner, sets bEndGame, and leaves 0.5
    /// s on the shared countdown for the EndGame phase.
    /// </summary>
    public void OnLastSaveEnd()
    {
        bEndGame = true;
        fWaitElaspeTime = 0.5f;
        InGameLastSprite.enabled = false;
    }

    /// <summary>
    /// Shows or hides the boss clock and ship health bar. When enabled, it loads the boss time as
    /// both the remaining time and the bar's full value, so the bar starts full.
    /// </summary>
    public void BossTimeGauge(float fBossTime, bool bEnable)
    {
        ShipHealthObject.SetActive(bEnable);
        LeftTimeObject.SetActive( bEnable );
        bBossTime = bEnable;
        if( bEnable == true )
        {
            fMainGameTimer = fBossTime;
            fDeafultGameTime = fMainGameTimer;
        }
    }

    /// <summary>
    /// The value is written straight into the fill, so callers pass a fraction from 0 to 1.
    /// </summary>
    public void BossHP( float value )
    {
        InGameShipHealthSprite.fillAmount = value;
    }

    /// <summary>
    /// Covers the board with the blind sprite for 2 s, growing it from 0.3x to full size over 0.2
    /// s. Alpha is reset to 1 because SetBlindDisable fades it out.
    /// </summary>
    public void SetBlind()
    {
        bBlind = true;
        fBlindShowSec = 2.0f;
        InGameBlindSprite.enabled = true;
        InGameBlindSprite.alpha = 1;
        InGameBlindSprite.transform.localScale = Vector3.one * 0.3f;

        TweenScale ts = TweenScale.Begin( InGameBlindSprite.gameObject, 0.2f, Vector3.one );
        ts.method = UITweener.Method.EaseOut;
    }

    /// <summary>
    /// Clears the timer and fades the blind out over 0.5 s instead of disabling the sprite, so the
    /// next SetBlind only needs to restore alpha.
    /// </summary>
    public void SetBlindDisable()
    {
        bBlind = false;
        fBlindShowSec = 0;
        TweenAlpha.Begin( InGameBlindSprite.gameObject, 0.5f, 0.0f );
    }

    /// <summary>
    /// Prepares a new round. It resets all round state, works out the clock, finds every UI
    /// reference by name, sets up item slots and boosters, lays out the display for the current
    /// scene, starts the Ready banner and sets the game event to StartWait. All of this must be
    /// done before Update can run the round.
    /// </summary>
    public void SetMainGamePage()
    {
        // 메인게임 > 도움말 활성.
        if(GameDataManagerScript.HelpPage == true)
        {
            bInGameHelp = true;
            GameDataManagerScript.HelpPage = false;
            // Turning help off is saved to the game option file, so the help popup appears on only
            // one game.
            MainRootScript.ModifyXml( "/root/GameOption", "HELP", 0 );
        }
        else
        {
            bInGameHelp = false;
        }


        bFirstItem = false;
        bLeadGame = false;

        bFallDownEnd = false;
        bReadyGame = false;

        bLeftGameTimeSound = false;

        bFever = false;
        bWhistle = false;
        bDoubleFever = false;
        bTripleFever = false;

        fFeverTimeSec = 0;
        fFeverDrawSec = 0;
        bFeverDrawType = false;

        fDoubleFeverTimeSec = 0;
        fDoubleFeverDrawSec = 0;
        bDoubleFeverDrawType = false;

        nFeverCount = 0;

        bLink = false;
        bCombo = false;
        bFeverMessage = false;

        bWhaleMoving = false;

        bBossTime = false;

        // Defense mode does not wait for pieces to fall, so a pending help popup opens on the
        // first StartWait frame.
        if( MainRootScript.bDefenseMode == true )
        {
            bFallDownEnd = true;
        }

        fWaitElaspeTime = WaitTime;
        
        // For example, a default of 60 s plus a bonus of 5 plus the TimePlus booster's 5 gives 70
        // s. fDeafultGameTime is captured after all additions, so the bar starts at exactly 1.
        fMainGameTimer = GameDataManagerScript.DefaultGameTime;
        fMainGameTimer += GameDataManagerScript.GetTimeIncrease();
        
        if( UIItemSelectScript.GameBoosterType == UIItemSelect.BoosterType.TimePlus )
        {
            IncreaseGameTime();
        }
        
        fDeafultGameTime = fMainGameTimer;
        
        DrawCurrentTotalScore = 0;
        DrawCurrentEarnGold = 0;
        
        fAddGoldUpdateDeltaTime = 0;
        nWhaleDrawTexture = 0;
        fWhaleDealySec = 0;

        nUrchinDrawTexture = 0;
        // The urchin starts at the slowest band, 0.1 s per frame, until the first SetBoomGage
        // call.
        fUrchinUpdateDealySec = 0.1f;
        fUrchinDealySec = 0;
        fBoomBarValue = 0;

        LeftTimeLabel = GetLabelObjectComponent("LeftTimeLabel");
        CurrentScoreLabel = GetLabelObjectComponent("CurrentScoreLabel");
        InGameComboLabel = GetLabelObjectComponent("InGameComboLabel");
        InGameLinkLabel = GetLabelObjectComponent("InGameLinkLabel");
        InGameEarnGoldLabel = GetLabelObjectComponent("InGameEarnGoldLabel");

        InGameEarnGoldLabel.text = "0";

        InGameGoSprite = GetSpriteObjectComponent("InGameGoSprite");
        InGameReadySprite = GetSpriteObjectComponent("InGameReadySprite");
        InGameTimeOverSprite = GetSpriteObjectComponent("InGameTimeOverSprite");
        InGameLastSprite = GetSpriteObjectComponent("InGameLastSprite");
        LeftTimeBarSprite = GetSpriteObjectComponent("LeftTimeBarSprite");
        InGameComboSprite = GetSpriteObjectComponent("InGameComboSprite");
        InGameLinkSprite = GetSpriteObjectComponent("InGameLinkSprite");
        InGameMissSprite = GetSpriteObjectComponent("InGameMissSprite");
        InGameFeverMultiplySprite = GetSpriteObjectComponent("InGameFeverMultiplySprite");
        InGameFeverMessageSprite = GetSpriteObjectComponent("InGameFeverMessageSprite");
        InGameFeverXSprite = GetSpriteObjectComponent("InGameFeverXSprite");
        InGameBlindSprite = GetSpriteObjectComponent("InGameBlindSprite");
        LastWhaleSprite = GetSpriteObjectComponent("LastWhaleSprite");
        // All pet sprites start hidden, and each launch method shows only its own.
        LastWhaleSprite.enabled = false;
        LastKWhaleSprite = GetSpriteObjectComponent("LastKWhaleSprite");
        LastKWhaleSprite.enabled = false;
        LastSharkSprite = GetSpriteObjectComponent("LastSharkSprite");
        LastSharkSprite.enabled = false;
        LastSharkSprite2 = GetSpriteObjectComponent("LastSharkSprite2");
        LastSharkSprite2.enabled = false;
        LastMantaRaySprite = GetSpriteObjectComponent("LastMantaRaySprite");
        LastMantaRaySprite.enabled = false;
        InGameBoomBackSprite = GetSpriteObjectComponent("InGameBoomBackSprite");
        InGameBoomFrontSprite = GetSpriteObjectComponent("InGameBoomFrontSprite");
        InGameBoomArrowSprite = GetSpriteObjectComponent("InGameBoomArrowSprite");
        InGameBoomSprite = GetSpriteObjectComponent("InGameBoomSprite");
        // The button starts on urchin frame 0 at 0.8x, matching what Update draws later.
        NormalUrchinTextureNameList FrameName = (NormalUrchinTextureNameList)nUrchinDrawTexture;
        InGameBoomSprite.spriteName = FrameName.ToString();
        InGameBoomSprite.MakePixelPerfect();
        Vector3 vecScale = InGameBoomSprite.transform.localScale;
        vecScale.x *= 0.8f;
        vecScale.y *= 0.8f;
        InGameBoomSprite.transform.localScale = vecScale;
        InGameBoomArrowSprite.enabled = false;

        for( int i = 0; i < 3; i++ )
        {
            string GetName = "InGameItemSlotSprite" + i.ToString();
            InGameItemSlotSprite[i] = GetSpriteObjectComponent( GetName );
            InGameItemSlotSprite[i].enabled = false;
        }

        // A slot value of -1 means empty. Any other value is an index into ItemDataList, and its
        // item type picks the slot's icon.
        for( int i = 0; i < 3; i++ )
        {
            if( UIItemSelectScript.GameItemSlot[i] != -1 )
            {
                switch( ItemDataScript.ItemDataList[UIItemSelectScript.GameItemSlot[i]].ItemType )
                {
                    case UIItemSelect.ItemType.item_hint:
                        InGameItemSlotSprite[i].enabled = true;
                        InGameItemSlotSprite[i].spriteName = "item_hint";
                        break;
                    case UIItemSelect.ItemType.item_blue:
                        InGameItemSlotSprite[i].enabled = true;
                        InGameItemSlotSprite[i].spriteName = "item_blue";

                        // Only the first blue or whistle item found arms the boom button.
                        // bFirstItem stops a later slot from replacing it.
                        if( bFirstItem == false )
                        {
                            bFirstItem = true;
                            InGameBoomBackSprite.enabled = false;
                            InGameBoomFrontSprite.enabled = false;
                            
                            InGameBoomArrowSprite.enabled = true;
                                
                                InGameBoomSprite.spriteName = "item_blue";
                                InGameBoomSprite.MakePixelPerfect();
                                
                            TweenScale ts = TweenScale.Begin( InGameBoomSprite.transform.gameObject, 0.5f, new Vector3( 0.95f, 0.95f, 1 ) );
                            ts.method = UITweener.Method.Linear;
                            ts.style = UITweener.Style.PingPong;
                            TweenPosition tp = TweenPosition.Begin( InGameBoomArrowSprite.transform.gameObject, 0.5f, new Vector3( 55.0f, -8.0f, 1 ) );
                            tp.method = UITweener.Method.Linear;
                            tp.style = UITweener.Style.PingPong;
                        }
                        
                        break;
                    case UIItemSelect.ItemType.item_time:
                        InGameItemSlotSprite[i].enabled = true;
                        InGameItemSlotSprite[i].spriteName = "item_time";
                        break;
                    case UIItemSelect.ItemType.item_fever:
                        InGameItemSlotSprite[i].enabled = true;
                        InGameItemSlotSprite[i].spriteName = "item_fever";
                        break;
                    case UIItemSelect.ItemType.item_lineup:
                        InGameItemSlotSprite[i].enabled = true;
                        InGameItemSlotSprite[i].spriteName = "item_lineup";
                        break;
                    case UIItemSelect.ItemType.item_score:
                        InGameItemSlotSprite[i].enabled = true;
                        InGameItemSlotSprite[i].spriteName = "item_score";
                        break;
                    case UIItemSelect.ItemType.item_whistle:
                        InGameItemSlotSprite[i].enabled = true;
                        InGameItemSlotSprite[i].spriteName = "item_whistle";
                        if( bFirstItem == false )
                        {
                            bFirstItem = true;
                            InGameBoomBackSprite.enabled = false;
                            InGameBoomFrontSprite.enabled = false;
                            
                            InGameBoomArrowSprite.enabled = true;
                                
                                InGameBoomSprite.spriteName = "item_whistle";
                                InGameBoomSprite.MakePixelPerfect();
                                
                            TweenScale ts = TweenScale.Begin( InGameBoomSprite.transform.gameObject, 0.5f, new Vector3( 0.95f, 0.95f, 1 ) );
                            ts.method = UITweener.Method.Linear;
                            ts.style = UITweener.Style.PingPong;
                            TweenPosition tp = TweenPosition.Begin( InGameBoomArrowSprite.transform.gameObject, 0.5f, new Vector3( 55.0f, -8.0f, 1 ) );
                            tp.method = UITweener.Method.Linear;
                            tp.style = UITweener.Style.PingPong;
                        }                        
                        break;
                }
            }
        }

        // Only the Bomb and Whistle boosters change this display, and they arm the button after
        // the slots, so their icon wins over an armed slot item.
        switch( UIItemSelectScript.GameBoosterType )
        {
            case UIItemSelect.BoosterType.LinkPlus:
                break;
            case UIItemSelect.BoosterType.FeverStart:
                break;
            case UIItemSelect.BoosterType.LineupStart:
                break;
            case UIItemSelect.BoosterType.HintStart:
                break;
            case UIItemSelect.BoosterType.DoubleScoreStart:
                break;
            case UIItemSelect.BoosterType.Bomb:
            {
                InGameBoomBackSprite.enabled = false;
                InGameBoomFrontSprite.enabled = false;
                
                InGameBoomArrowSprite.enabled = true;
                    
                    InGameBoomSprite.spriteName = "item_blue";
                    InGameBoomSprite.MakePixelPerfect();
                    
                TweenScale ts = TweenScale.Begin( InGameBoomSprite.transform.gameObject, 0.5f, new Vector3( 0.95f, 0.95f, 1 ) );
                ts.method = UITweener.Method.Linear;
                ts.style = UITweener.Style.PingPong;
                TweenPosition tp = TweenPosition.Begin( InGameBoomArrowSprite.transform.gameObject, 0.5f, new Vector3( 55.0f, -8.0f, 1 ) );
                tp.method = UITweener.Method.Linear;
                tp.style = UITweener.Style.PingPong;
                break;
            }
            case UIItemSelect.BoosterType.Whistle:
            {
                InGameBoomBackSprite.enabled = false;
                InGameBoomFrontSprite.enabled = false;
                
                InGameBoomArrowSprite.enabled = true;
                    
                    InGameBoomSprite.spriteName = "item_whistle";
                    InGameBoomSprite.MakePixelPerfect();
                    
                TweenScale ts = TweenScale.Begin( InGameBoomSprite.transform.gameObject, 0.5f, new Vector3( 0.95f, 0.95f, 1 ) );
                ts.method = UITweener.Method.Linear;
                ts.style = UITweener.Style.PingPong;
                TweenPosition tp = TweenPosition.Begin( InGameBoomArrowSprite.transform.gameObject, 0.5f, new Vector3( 55.0f, -8.0f, 1 ) );
                tp.method = UITweener.Method.Linear;
                tp.style = UITweener.Style.PingPong;
                break;
            }

        }

        // The gauge bar is found here and emptied, and SetBoomGage updates it later.
        InGameBomeBarSprite = GameObject.Find("InGameBomeBarSprite").GetComponent<UISprite>();
        InGameBomeBarSprite.fillAmount = 0;

        Vector3 vecTemp = new Vector3(0, 0, 1);

        LastWhaleObject = GameObject.Find("LastWhaleObject");
        LastWhaleObject2 = GameObject.Find( "LastWhaleObject2" );
        InGameGoObject = GameObject.Find("InGameGoObject");
        InGameReadyObject = GameObject.Find("InGameReadyObject");
        InGameTimeOverObject = GameObject.Find("InGameTimeOverObject");

        InGameLastSaveObject = GameObject.Find("InGameLastSaveObject");
        GameBoomObject = GameObject.Find("GameBoomObject");
        GamePauseObject = GameObject.Find("GamePauseObject");
        InGameEventObject = GameObject.Find("InGameEventObject");
        InGameComboObject = GameObject.Find("InGameComboObject");
        InGameLinkObject = GameObject.Find("InGameLinkObject");
        InGameFeverObject = GameObject.Find("InGameFeverObject");

        // These four banners start at zero width and height so their pop-in tweens grow them from
        // nothing.
        InGameGoObject.transform.localScale = vecTemp;
        InGameReadyObject.transform.localScale = vecTemp;
        InGameTimeOverObject.transform.localScale = vecTemp;
        InGameLastSaveObject.transform.localScale = vecTemp;

        InGameGoSprite.enabled = false;
        InGameTimeOverSprite.enabled = false;
        InGameLastSprite.enabled = false;

        // Object names are numbered from 1, so FeverSprite1 goes into index 0. All four layers
        // start hidden until SetFever or SetFeverCount lights them.
        for(int i = 0; i < 13; i++)
        {
            string GetName = "FeverSprite" + (i + 1).ToString();
            FeverSprite[i] = GetSpriteObjectComponent(GetName);
            FeverSprite[i].enabled = false;

            GetName = "InGameFeverSprite" + (i + 1).ToString();
            InGameFeverSprite[i] = GetSpriteObjectComponent(GetName);
            InGameFeverSprite[i].enabled = false;

            GetName = "DoubleFeverSprite" + (i + 1).ToString();
            DoubleFeverSprite[i] = GetSpriteObjectComponent(GetName);
            DoubleFeverSprite[i].enabled = false;

            GetName = "DoubleInGameFeverSprite" + (i + 1).ToString();
            DoubleInGameFeverSprite[i] = GetSpriteObjectComponent(GetName);
            DoubleInGameFeverSprite[i].enabled = false;
        }

        FeverBlackSprite = GetSpriteObjectComponent( "FeverBlackSprite" );
        FeverBlackSprite.enabled = false;

        InGameWaveSprite = GetSpriteObjectComponent( "InGameWaveSprite" );

        // The wave sprite appears only in defense mode, matching Update, which animates it only in
        // the defense scene.
        if( MainRootScript.bDefenseMode == true )
        {
            InGameWaveSprite.enabled = true;
        }
        else
        {
            InGameWaveSprite.enabled = false;
        }

        // The Ready banner grows to 1.2x over 0.3 s and then bounces back through OnReadyStart
        // while the StartWait countdown runs.
        InGameReadySprite.enabled = true;
        TweenScale ts2 = InGameReadyObject.GetComponent<TweenScale>();
        ts2.method = UITweener.Method.EaseOut;

        ts2 = TweenScale.Begin( InGameReadyObject, 0.3f, new Vector3( 1.2f, 1.2f, 1 ) );
        ts2.eventReceiver = gameObject;
        ts2.callWhenFinished = "OnReadyStart";


        GUIVoiceSoundScript.InGameReadySound();

        // Shows 0 at once, because Update rewrites the label only when the score differs from
        // DrawCurrentTotalScore.
        CurrentScoreLabel.text = DrawCurrentTotalScore.ToString();

        LeftTimeObject = GameObject.Find( "LeftTimeObject" );
        InGameBoomObject = GameObject.Find( "InGameBoomObject" );


        ShipHealthObject = GameObject.Find( "ShipHealthObject" );
        InGameShipHealthSprite = GetSpriteObjectComponent( "InGameShipHealthSprite" );

        InGameWhaleEffectSprite = GetSpriteObjectComponent( "InGameWhaleEffectSprite" );
        InGameWhaleEffectSprite.enabled = false;
        InGamePowerSprite = GetSpriteObjectComponent( "InGamePowerSprite" );
        InGamePowerSprite.enabled = false;

        AnchorInGameBoom = GameObject.Find( "AnchorInGameBoom" ).GetComponent<UIAnchor>();
        // The puzzle scene anchors the boom button to the top with the clock visible. The defense
        // scene anchors it to the bottom and hides the clock until BossTimeGauge enables it.
        if( MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.MainGameScene )
        {
            AnchorInGameBoom.side = UIAnchor.Side.Top;
            InGameBoomObject.transform.localPosition = new Vector3( 0, -100, 0 );
            LeftTimeObject.transform.localPosition = new Vector3( 0, 34, 0 );
            LeftTimeObject.SetActive( true );

            FeverBlackSprite.transform.localPosition = new Vector3( 0, -1763, 0 );

            // The clock label starts at whole seconds; with 70.0 s it reads 70.
            GameTimer = (int)fMainGameTimer;
            LeftTimeLabel.text = GameTimer.ToString();

            ShipHealthObject.SetActive( false );
        }
        else if( MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.DefenseGameScene )
        {
            AnchorInGameBoom.side = UIAnchor.Side.Bottom;
            InGameBoomObject.transform.localPosition = new Vector3( 0, 50, 0 );
            LeftTimeObject.transform.localPosition = new Vector3( 0, 110, 0 );
            LeftTimeObject.SetActive( false );

            // In defense mode the darkening overlay moves to y 56, away from the puzzle scene's
            // position at y -1763.
            FeverBlackSprite.transform.localPosition = new Vector3( 0, 56, 0 );

            ShipHealthObject.SetActive( false );
        }

        // The event changes last, so Update starts the StartWait countdown only after every
        // reference above is set.
        MainRootScript.OnActiveMainGameEventChanged(MainRoot.MainGameEventChangeReason.StartWait);
    }

}
