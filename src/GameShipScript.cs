/*
 * Drives one enemy ship in the defense scene. Start looks up the shared managers and the ship's
 * child sprites, then SetShip reads the ship's data row and fixes its health, speed and boss or
 * normal behaviour. Each Update frame, but only while the game is started in the defense scene,
 * either runs the boss script, which fires puzzle skills at health thresholds through its
 * Animator, or moves a normal ship leftward, animates its status effects and reports warning and
 * loss positions to PuzzleManager. Damage arrives through ShipDataScript's event into HitShip.
 * Once health reaches zero the ship plays its death effect, adds its clear score, may drop a
 * treasure and is removed through ShipDataScript.RemoveShip.
 */
using UnityEngine; 

public class GameShipScript : MonoBehaviour
{ 
	/// <summary>
	/// Laser frames in play order; each name is used as a sprite name, and TotalCount is the frame
	/// count used to wrap the index back to zero.
	/// </summary>
	enum EffectLaserTextureNameList
	{
	Ef_lazer_01,
	Ef_lazer_02,
    TotalCount,
	};

    /// <summary>
    /// Explosion frames, shown one every 0.1 seconds; after the last one, TotalCount ends the
    /// explosion instead of looping it.
    /// </summary>
    enum EffectBoomTextureNameList 
    {
	boom_effect01,	
    boom_effect02,
    boom_effect03,
    boom_effect04,
    boom_effect05,
    boom_effect06,
    TotalCount,
	};

	/// <summary>
	/// Fear icon frames, cycled every 0.15 seconds while bFear is set and wrapped at TotalCount.
	/// </summary>
	enum EffectFearTextureNameList 
	{
	skull01,	
    skull02,
    skull03,
    skull04,
    skull05,
    skull06,
    skull07,
    TotalCount,
	};

    private MainRoot MainRootScript;
    private PuzzleManager PuzzleManagerScript;
    private ShipDataScript ShipScript;
    private CaviarDataScript CaviarScript;
    private GameItemDataSettings ItemDataScript;
    
    public GameObject MainShipObject;
    public GameObject InGameEffectPrefab;
    private UISprite ShipSprite;
    private UISprite ShipHelpSprite;
    private UISprite EffectTextSprite;
    private UISprite EffectBoomSprite;
    private UISprite EffectStunSprite;
    private UISprite EffectSlowSprite;
    private UISprite ShipHealthSprite;
    private UISprite LaserEffectSprite;

    /// <summary>
    /// Fetched only in SetShip for bosses; normal ships leave it null, so only the boss branch of
    /// Update may use it.
    /// </summary>
    private Animator BossAnimator;
    /// <summary>
    /// Hashes of the Boss.Blind and Boss.Attack animator states, compared against the current state
    /// of layer 0 to tell when a skill animation is playing.
    /// </summary>
    int nBlindStateHash;
    int nAttackStateHash;

    /// <summary>
    /// Chooses the outcome of the next boss Attack animation: true freezes the puzzle at a random
    /// index below PuzzleWidth, false shakes the puzzle.
    /// </summary>
    private bool bFreeze=false;
    private int FreezeCount = 0;

    /// <summary>
    /// Ship id passed to RemoveShip and matched against TreasureID when rolling for treasure.
    /// </summary>
    public int nShipLevel;
    /// <summary>
    /// Row index into ShipDataScript.ShipDataList; it must be set before Start, which passes it to
    /// SetShip.
    /// </summary>
    public int nShipType;
    public bool bEvent;
    public bool bBoss;
    public float ShipHealth;
    public float ShipSpeed;
    public float MaxShipHealth;
    public float MaxShipSpeed;
    /// <summary>
    /// Set once health reaches zero; death handling runs on a later Update, and bDie keeps that
    /// handling from repeating.
    /// </summary>
    public bool bDestroy;
    
    public bool bDie;

    /// <summary>
    /// Set by HitShip and cleared by Update one second later, when the hit tint tween is stopped
    /// and the colour is reset to white.
    /// </summary>
    public bool bHitEffect;
    private float fHitDelaySecond;

    /// <summary>
    /// Seconds since the help bubble last appeared (it reappears every 5 seconds); fHelpTweenSecond
    /// is how long it stays up after its pop-in ends, and it is reset to 2 when the bubble hides.
    /// </summary>
    private float fHelpDelaySecond;
    private float fHelpTweenSecond = 2.0f;

    private float fBoomDelaySecond;
    /// <summary>
    /// Current explosion frame, an index into EffectBoomTextureNameList.
    /// </summary>
    private int nBoomDrawTexture;
    private bool bHelpScaleEnd;

    private bool bWarning;

    /// <summary>
    /// Set to 1 by SetLaser, so the event ship's timed laser fires only once.
    /// </summary>
    private int nBombCount;
    /// <summary>
    /// Boss skill stage, from 0 to 4; each stage fires at most once and only after the one before
    /// it, so the stages always run in order.
    /// </summary>
    private int nSkillCount;
    /// <summary>
    /// Seconds since the event ship appeared; it drives the bomb warning at 8 seconds and the laser
    /// at 10.
    /// </summary>
    private float fBombDelaySec;
    /// <summary>
    /// Seconds since the boss appeared; the first Blind skill fires at 3.
    /// </summary>
    private float fSkillDelaySec;

    public bool bSlow;
    public bool bStun;
    public bool bFear;
    /// <summary>
    /// Frame timer shared by the stun and fear animations; fear steps it at 0.15 seconds instead of
    /// 0.3.
    /// </summary>
    public float fStunDelaySec;
    /// <summary>
    /// Frame index shared by stun (0 or 1) and fear (0 to 6); SetStun resets it so that a newly set
    /// effect starts at its first frame.
    /// </summary>
    private int nStunDrawTexture;
    
    /// <summary>
    /// Seconds left on an item slow; Update counts it down, and at zero the speed returns to
    /// MaxShipSpeed.
    /// </summary>
    public float fSlowDelaySec;

    public float fCatDelaySec;
    private int nCatDrawTexture;

    private bool bReadyBomb;

    public bool bLaser;
    /// <summary>
    /// Seconds the laser effect remains visible, set to 0.5 by SetLaser.
    /// </summary>
    private float fLaserTime;

    private float fLaserDelayTime;

    float fInkTime;
    float fInkDelayTime;

    /// <summary>
    /// Current laser frame, advanced every 0.05 seconds.
    /// </summary>
    private int nDraw;

    /// <summary>
    /// Whether Update slides the ship left; bosses set it to false because they stay in place.
    /// </summary>
    public bool bMove = true;

    /// <summary>
    /// Extra strength fraction that SetShip applies to both health and speed; 0.5 turns a ship with
    /// 1000 health and speed 30 into 1500 and 45. It must be set before Start to take effect.
    /// </summary>
    public float fAddValue;

    public delegate void DamageEventHandler(object sender, int damageValue);
    public event DamageEventHandler ActiveDamageEventChanged;

    // Use this for initialization
    void Start ()
    {
        // Looks up the scene's shared managers by object name, so objects named MainRoot,
        // PuzzleManager, ShipDataSettings, CaviarDataSettings and ItemDataSettings must exist when
        // the ship starts.
        MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();

        PuzzleManagerScript = GameObject.Find("PuzzleManager").GetComponent<PuzzleManager>();

        ShipScript = GameObject.Find("ShipDataSettings").GetComponent<ShipDataScript>();

        CaviarScript = GameObject.Find("CaviarDataSettings").GetComponent<CaviarDataScript>();

        ItemDataScript = GameObject.Find("ItemDataSettings").GetComponent<GameItemDataSettings>();

        // Child sprites are told apart by object name; the overlay sprites start hidden and are
        // switched on only when their effect begins.
        UISprite[] spriteArray = GetComponentsInChildren<UISprite>();

        for (int nIndex = 0; nIndex < spriteArray.Length; nIndex++)
        {
            if(spriteArray[nIndex].name == "ShipSprite")
            {
                ShipSprite = spriteArray[nIndex];
            }
            else if(spriteArray[nIndex].name == "ShipHelpSprite")
            {
                ShipHelpSprite = spriteArray[nIndex];
                ShipHelpSprite.enabled = false;
            }
            else if(spriteArray[nIndex].name == "EffectTextSprite")
            {
                EffectTextSprite = spriteArray[nIndex];
                EffectTextSprite.enabled = false;
            }
            else if(spriteArray[nIndex].name == "EffectBoomSprite")
            {
                EffectBoomSprite = spriteArray[nIndex];
                EffectBoomSprite.enabled = false;
            }
            else if(spriteArray[nIndex].name == "EffectStunSprite")
            {
                EffectStunSprite = spriteArray[nIndex];
                EffectStunSprite.enabled = false;
            }
            else if(spriteArray[nIndex].name == "EffectSlowSprite")
            {
                EffectSlowSprite = spriteArray[nIndex];
                EffectSlowSprite.enabled = false;
            }
            else if(spriteArray[nIndex].name == "ShipHealthSprite")
            {
                ShipHealthSprite = spriteArray[nIndex];
            }
            else if(spriteArray[nIndex].name == "LaserEffectSprite")
            {
                LaserEffectSprite = spriteArray[nIndex];
            }
        }

        // SetShip needs ShipSprite and the managers found above, so it has to run after this
        // lookup; the damage subscription comes after it, so hits only land once health is set.
        SetShip(nShipType);
        ShipScript.ActiveDamageEventChanged += new ShipDataScript.DamageEventHandler(Instance_ActiveDamageEventChanged);
    }
	
    /// <summary>
    /// All timing here is frame based on Time.smoothDeltaTime, and nothing runs outside a started
    /// game in the defense scene, so every timer pauses there too.
    /// </summary>
    void Update() 
    {
        if (MainRootScript.MainGameEventReason != MainRoot.MainGameEventChangeReason.StartGame ||
            MainRootScript.MainSceneEventReason != MainRoot.SceneEventChangeReason.DefenseGameScene)
        {
            return;
        }
        if (bBoss == true)
        {
            // Boss death runs once, guarded by bDie, and only on the frame after health hits zero,
            // because bDestroy is set further down.
            if (bDestroy == true && bDie == false)
            {
                GameObject.Find("GUIExtraSound").GetComponent<GUIExtraSound>().BossDieSound();
                PuzzleManagerScript.BossTimer(0, false);

                // Scales the boss to 1 over one second; the tween's finish callback,
                // OnShipDestroy, then removes the ship.
                TweenScale tweenScale = TweenScale.Begin(MainShipObject,
                    1.0f, new Vector3(1.0f, 1.0f, 1.0f));
                tweenScale.AddOnFinished(OnShipDestroy);
                PuzzleManagerScript.bWarningShip = false;
                PuzzleManagerScript.fSkillDelaySec = 0;

                bDie = true;
                ShipScript.Stun = false;
                // The clear score is added once here, and the damage handler is removed so that
                // later hits cannot lower health any further.
                MainRootScript.CurrentScore += ShipScript.ShipDataList[nShipType].ClearScore;

                ShipScript.ActiveDamageEventChanged -= new ShipDataScript.DamageEventHandler(Instance_ActiveDamageEventChanged);    
            }

            // Boss skills: Blind after 3 seconds, then further skills at 70, 40 and 10 percent
            // health. With MaxShipHealth 1000 they fire under 700, 400 and 100. Each check looks
            // for the stage the check before it sets, so one large hit can advance several stages
            // in the same frame.
            fSkillDelaySec += Time.smoothDeltaTime; 
            if (fSkillDelaySec >= 3.0f && nSkillCount == 0)
            {
                GameObject.Find("GUISubSound").GetComponent<GUISubSound>().BossLaughSound();
                nSkillCount++;
                BossAnimator.SetBool("Blind", true);
            }

            // The 70 percent Attack freezes part of the puzzle and the 40 percent Attack shakes
            // it; bFreeze picks which one happens when the animation lands.
            if (ShipHealth < MaxShipHealth*0.7f && nSkillCount == 1)
            {
                GameObject.Find("GUISubSound").GetComponent<GUISubSound>().BossLaughSound();
                nSkillCount++;
                BossAnimator.SetBool("Attack", true);
                bFreeze = true;
            }

            if (ShipHealth < MaxShipHealth * 0.4f && nSkillCount == 2)
            {
                GameObject.Find("GUISubSound").GetComponent<GUISubSound>().BossLaughSound();
                nSkillCount++;
                BossAnimator.SetBool("Attack", true);
                bFreeze = false;
            }

            if (ShipHealth < MaxShipHealth * 0.1f && nSkillCount == 3)
            {
                GameObject.Find("GUISubSound").GetComponent<GUISubSound>().BossLaughSound();
                nSkillCount++;
                BossAnimator.SetBool("Blind", true);
            }

            // A skill takes effect once its animation is the current layer 0 state and more than
            // 65 percent done; the bool is cleared first so the skill applies only once.
            if (BossAnimator.GetBool("Blind"))
            {
                if (BossAnimator.GetCurrentAnimatorStateInfo(0).nameHash == nBlindStateHash)
                {
                    if (BossAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.65f)
                    {
                        BossAnimator.SetBool("Blind", false);
                        PuzzleManagerScript.BlindPuzzle();
                    }
                }
            }

            if (BossAnimator.GetBool("Attack"))
            {
                if (BossAnimator.GetCurrentAnimatorStateInfo(0).nameHash == nAttackStateHash)
                {
                    if (BossAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.65f)
                    {
                        BossAnimator.SetBool("Attack", false);
                        
                        if (bFreeze)
                        {
                            // Random.Range with int arguments excludes the upper bound, so the
                            // index runs from 0 to PuzzleWidth minus 1.
                            int nRandom = Random.Range(0, PuzzleManagerScript.PuzzleWidth);
                            PuzzleManagerScript.FreezePuzzle(nRandom);
                        }
                        else
                        {
                            PuzzleManagerScript.ShakePuzzle();
                        }
                    }
                }
            }
            

            if (ShipHealth <= 0)
            {
                bDestroy = true;
            }

            // Reports health as a fraction; 350 of 1000 gives 0.35.
            PuzzleManagerScript.BossHP(ShipHealth / MaxShipHealth);
        }
        else
        {
            // Ends the hit tint one second after HitShip starts it; further hits during that
            // second do not extend it.
            if (bHitEffect == true)
            {
                fHitDelaySecond += Time.smoothDeltaTime;
                if (fHitDelaySecond >= 1.0f)
                {
                    fHitDelaySecond = 0;
                    bHitEffect = false;
                    ShipSprite.GetComponent<TweenColor>().enabled = false;
                    ShipSprite.color = Color.white;
                }
            }
            if (bDestroy == true) // 폭파
            {
                if (bBoss == true)
                {
                    PuzzleManagerScript.BossTimer(0, false);
                }
                // Advances the explosion one frame every 0.1 seconds, so the six frames take about
                // 0.6 seconds before ShipDestroy is called.
                fBoomDelaySecond += Time.smoothDeltaTime;

                if(fBoomDelaySecond >= 0.1f)
                {
                    fBoomDelaySecond = 0;

                    EffectBoomTextureNameList namelist = (EffectBoomTextureNameList)nBoomDrawTexture;
                    EffectBoomSprite.spriteName = namelist.ToString();
                    EffectBoomSprite.MakePixelPerfect();

                    ++nBoomDrawTexture;
                    if (nBoomDrawTexture >= (int)EffectBoomTextureNameList.TotalCount)
                    {
                        nBoomDrawTexture = 0;
                        EffectTextSprite.enabled = false;
                        EffectBoomSprite.enabled  = false;
                        ShipDestroy();
                    }
                }
           
                // First destroy frame only: plays one of three death sounds at random
                // (Random.Range(0, 3) yields 0, 1 or 2), swaps the ship sprites for the explosion
                // sprites, adds the clear score and unhooks the damage event.
                if (!bDie)
                {
                    // play sound
                    GameObject.Find("GUISubSound").GetComponent<GUISubSound>().ShipDestroySound();
                    GUIExtraSound GUIExtraSoundScript = GameObject.Find("GUIExtraSound").GetComponent<GUIExtraSound>();
                    int nRandom = Random.Range(0, 3);
                    if (nRandom == 0)
                    {
                        GUIExtraSoundScript.DieSound1();
                    }
                    else if (nRandom == 1)
                    {
                        GUIExtraSoundScript.DieSound2();
                    }
                    else if (nRandom == 2)
                    {
                        GUIExtraSoundScript.DieSound3();
                    }

                    EffectStunSprite.enabled = false;
                    ShipSprite.enabled = false;
                    ShipHelpSprite.enabled = false;
                    EffectTextSprite.enabled = true;
                    EffectBoomSprite.enabled = true;
                 
                   PuzzleManagerScript.bWarningShip = false;
                   PuzzleManagerScript.fSkillDelaySec = 0;
                   bDie = true;
                   ShipScript.Stun = false;
                   MainRootScript.CurrentScore += ShipScript.ShipDataList[nShipType].ClearScore;

                   ShipScript.ActiveDamageEventChanged -= new ShipDataScript.DamageEventHandler(Instance_ActiveDamageEventChanged);
               }
            }
            else
            {
                // The health bar fill is the fraction of health left; 250 of 1000 fills a quarter.
                ShipHealthSprite.fillAmount = ShipHealth / MaxShipHealth;
                if (bMove == true)
                {
                    // Moves left by ShipSpeed units per second; at speed 30, a 0.02 second frame
                    // moves the ship 0.6 units.
                    float moveXPos = ShipSpeed * Time.smoothDeltaTime;
                    Vector3 vMove = MainShipObject.transform.localPosition;
                    vMove.x = MainShipObject.transform.localPosition.x - moveXPos;

                    // The bobbing TweenPosition also writes localPosition, so its x range is
                    // pinned to the new x each frame to keep it from pulling the ship back.
                    TweenPosition Tween = MainShipObject.GetComponent<TweenPosition>();
                    Tween.from.x = vMove.x;
                    Tween.to.x = vMove.x;
 
                    MainShipObject.transform.localPosition = vMove;
                }

                // Item slow only; when it expires, speed returns to MaxShipSpeed, which also drops
                // any other slow applied through SetSlow since.
                if (bSlow == true && fSlowDelaySec > 0)
                {
                    fSlowDelaySec -= Time.smoothDeltaTime;
                    if (fSlowDelaySec <= 0)
                    {

                        bSlow = false;
                        fSlowDelaySec = 0;
                        EffectSlowSprite.enabled = false;
                        EffectSlowSprite.GetComponent<TweenScale>().enabled = false;

                        if (bBoss == true)
                        {
                            ShipSpeed = MaxShipSpeed;
                            PuzzleManagerScript.BossSpeed(ShipSpeed);
                        }
                        else
                        {
                            ShipSpeed = MaxShipSpeed;
                        }
                    }
                }
                // Stun alternates between two sprites every 0.3 seconds.
                if (bStun == true)
                {
                    fStunDelaySec += Time.smoothDeltaTime;
                    if (fStunDelaySec >= 0.3f)
                    {
                        fStunDelaySec = 0;
                        if (nStunDrawTexture == 0)
                        {
                            EffectStunSprite.spriteName = "shark_ef01";
                            EffectStunSprite.MakePixelPerfect();
                            ++nStunDrawTexture;
                        }
                        else
                        {
                            EffectStunSprite.spriteName = "shark_ef02";
                            EffectStunSprite.MakePixelPerfect();
                            nStunDrawTexture = 0;
                        }
                    }
                }
                // Fear steps through the seven skull frames every 0.15 seconds and loops.
                if (bFear == true)
                {
                    fStunDelaySec += Time.smoothDeltaTime;
                    if (fStunDelaySec >= 0.15f)
                    {
                        fStunDelaySec = 0;
                        EffectFearTextureNameList namelist = (EffectFearTextureNameList)nStunDrawTexture;
                        EffectStunSprite.spriteName = namelist.ToString();
                        EffectStunSprite.MakePixelPerfect();

                        ++nStunDrawTexture;
                        if (nStunDrawTexture >= (int)EffectFearTextureNameList.TotalCount)
                        {
                            nStunDrawTexture = 0;
                         
                        }
                      
                    }
                }

                // Normal ships pop up a help bubble every 5 seconds; OnHelpScale starts its pulse
                // and sets bHelpScaleEnd, after which the bubble stays up 2 seconds more.
                if(bEvent == false && bBoss == false)
                {
                    fHelpDelaySecond += Time.smoothDeltaTime;
                    if(fHelpDelaySecond >= 5)
                    {
                        ShipHelpSprite.enabled = true;
                        fHelpDelaySecond = 0;
                        ShipHelpSprite.transform.localScale = Vector3.one;
                      
                        // The finish callback is found by name through eventReceiver, so
                        // OnHelpScale must keep that name and stay public.
                        TweenScale tween = TweenScale.Begin(
                            ShipHelpSprite.gameObject, 0.7f, Vector3.one);
                        tween.method = UITweener.Method.EaseInOut;
                        tween.style = UITweener.Style.Once;
                        tween.eventReceiver = this.transform.gameObject;
                        tween.callWhenFinished = "OnHelpScale";
                    }

                    if(bHelpScaleEnd == true)
                    {
                        fHelpTweenSecond -= Time.smoothDeltaTime;
                        if(fHelpTweenSecond <= 0)
                        {
                            bHelpScaleEnd = false;
                            fHelpTweenSecond = 2.0f;
                            ShipHelpSprite.enabled = false;
                        }
                    }
                }
                else
                {
                    if(bEvent == true)
                    {
                        fBombDelaySec += Time.smoothDeltaTime;
                        // Event ships mark a bomb as ready at 8 seconds and fire one laser at 10;
                        // SetLaser sets nBombCount to 1, so neither step repeats.
                        if(fBombDelaySec >= 8.0f && nBombCount == 0 && bReadyBomb == false)
                        {
                            bReadyBomb = true;
                        }
                        if(fBombDelaySec >= 10.0f && nBombCount == 0)
                        {
                            SetLaser();
                        }

                       
                    }
                    else if(bBoss == true)
                    {
                        fSkillDelaySec += Time.smoothDeltaTime;
                        if (fSkillDelaySec >= 3.0f && nSkillCount == 0)
                        {
                            nSkillCount++;
                            PuzzleManagerScript.BlindPuzzle();
                        }
                      
                        if(ShipHealth < MaxShipHealth*0.7f && nSkillCount == 1 )
                        {
                            nSkillCount++;
                            SetLaser();
                       }

                        if (ShipHealth < MaxShipHealth * 0.4f && nSkillCount == 2)
                        {
                            nSkillCount++;
                            PuzzleManagerScript.ShakePuzzle();
                        }

                        if (ShipHealth < MaxShipHealth * 0.1f && nSkillCount == 3)
                        {
                            nSkillCount++;
                            PuzzleManagerScript.BlindPuzzle();
                        }
                    }
                }
                
                // The laser stays visible for fLaserTime seconds and flips between its two frames
                // every 0.05 seconds.
                if(bLaser == true && fLaserTime > 0)
                {
                    fLaserTime -= Time.smoothDeltaTime;
                    if (fLaserTime < 0)
                    {
                        bLaser = false;
                        LaserEffectSprite.enabled = false;
                    }
                    fLaserDelayTime += Time.smoothDeltaTime;
                    if(fLaserDelayTime >= 0.05f)
                    {
                        fLaserDelayTime = 0;
                        EffectLaserTextureNameList namelist = (EffectLaserTextureNameList)nDraw;
                        LaserEffectSprite.spriteName = namelist.ToString();
                        nDraw++;
                        if (nDraw >= (int)EffectLaserTextureNameList.TotalCount)
                        {
                            nDraw = 0;
                        }
                    }
                }

                

                // Setting bDestroy here starts the explosion on the next frame.
                if (ShipHealth <= 0)
                {
                    bDestroy = true;
                }

                if (bBoss == true)
                {
                    PuzzleManagerScript.BossHP(ShipHealthSprite.fillAmount);
                }

                // Position rules in local x: above 300 ends the pet skill, -150 or less turns on
                // the warning, and -300 or less sets nGameVictory to 0 and clears the warning.
                if (MainShipObject.transform.localPosition.x > 300)
                {
                    PuzzleManagerScript.PetSkillEnd();
                }
                
                if(MainShipObject.transform.localPosition.x <= -150)
                {
                   PuzzleManagerScript.bWarningShip = true;
                }
                else
                {
                    PuzzleManagerScript.bWarningShip = false;
                }
                


                if(MainShipObject.transform.localPosition.x <= -300)
                {
                    PuzzleManagerScript.nGameVictory = 0;
                    PuzzleManagerScript.bWarningShip = false;
                }
            }
        }
    }

    /// <summary>
    /// Fires a laser from one of six points along the top, at x = -200 + 80 × n for n from 0 to 5
    /// (n 0 gives -200, n 5 gives 200, y 110), aimed at a point 80 above the ship. It then freezes
    /// the puzzle with the same n.
    /// </summary>
    public void SetLaser()
    {
        bLaser = true;
        fLaserTime = 0.5f;
        LaserEffectSprite.enabled = true;
        nBombCount = 1;
        int nRandom = Random.Range(0, 6);
        Vector3 vStartPos = new Vector3(-200 + (nRandom * 80), 110.0f, 0);
        Vector3 vEndPos = MainShipObject.transform.localPosition;
        vEndPos.y += 80;
        Quaternion LaserRotation;
     
        // The angle to straight down has no sign, so the side the start point is on decides
        // whether it is subtracted from or added to 180 degrees.
        if(vStartPos.x > vEndPos.x)
        {
            LaserRotation = Quaternion.Euler(0, 0, 180 - Vector3.Angle(Vector3.down, vEndPos - vStartPos));
        }
        else
        {
            LaserRotation = Quaternion.Euler(0, 0, 180 + Vector3.Angle(Vector3.down, vEndPos - vStartPos));
        }
        LaserEffectSprite.transform.localRotation = LaserRotation;
        float fDistance = (vEndPos - vStartPos).magnitude;
        // The sprite is stretched to the start-to-target distance plus 40; a 300 unit gap gives
        // height 340.
        LaserEffectSprite.height = (int)fDistance + 40;
        PuzzleManagerScript.FreezePuzzle(nRandom);
    }

    /// <summary>
    /// Finish callback of the help bubble's 0.7 second pop-in; it starts a 0.4 second ping-pong
    /// between full and 90 percent scale and starts the 2 second hide countdown in Update.
    /// </summary>
    public void OnHelpScale()
    {
        bHelpScaleEnd = true;

        TweenScale tween = TweenScale.Begin(
            ShipHelpSprite.gameObject, 0.4f, new Vector3(0.9f, 0.9f, 1.0f));
        tween.method = UITweener.Method.Linear;
        tween.style = UITweener.Style.PingPong;
        tween.from = Vector3.one;
    }
    
    /// <summary>
    /// Finish callback of the boss death tween; it removes itself from the tween's finish list
    /// before calling ShipDestroy.
    /// </summary>
    public void OnShipDestroy()
    {
        MainShipObject.GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(OnShipDestroy));
        ShipDestroy();
    }

    /// <summary>
    /// Event and boss ships roll once for each treasure entry whose TreasureID matches nShipLevel.
    /// Random.Range(0, 100) gives 0 to 99, so a TreasureProb of 30 wins on 0 to 29, a 30 percent
    /// chance. Every ship is then removed by its level.
    /// </summary>
    private void ShipDestroy()
    {
        // 보물 가격 붙이기
        if (bEvent == true || bBoss == true)
        {
            for (int nIndex = 0; nIndex < ItemDataScript.TreasureDataList.Length; nIndex++)
            {
                
                if (ItemDataScript.TreasureDataList[nIndex].TreasureID == nShipLevel)
                {
                    int nRate = Random.Range(0, 100);

                    if (nRate < ItemDataScript.TreasureDataList[nIndex].TreasureProb)
                    {
                        ShipScript.EarnTreasureList.Add(nShipLevel);
                        SetTreasure();
                    }
                }
            }
        }
        ShipScript.RemoveShip(nShipLevel);
    }

    /// <summary>
    /// Damage event handler; passes each hit on to HitShip.
    /// </summary>
    private void Instance_ActiveDamageEventChanged(object sender, float hitDamage)
    {
        HitShip(hitDamage);
    }

    /// <summary>
    /// Subtracts the damage with no floor, so health can go negative; Update treats any value at or
    /// below zero as destroyed. The hit tint is started only if it is not already running.
    /// </summary>
    public void HitShip(float hitDamage)
    {
        if(bHitEffect == false)
        {
            bHitEffect = true;
            if(ShipSprite != null)
                ShipSprite.GetComponent<TweenColor>().enabled = true;
        }

        ShipHealth -= hitDamage;
    }

    /// <summary>
    /// Spawns the treasure effect under ParentPuzzle at the ship's local position, with unit scale.
    /// </summary>
    public void SetTreasure()
    {
        GameObject ParentPuzzle = GameObject.Find("ParentPuzzle");
        Vector3 vScale = new Vector3(1.0f, 1.0f, 1.0f);

        GameObject TreasureObject = (GameObject)Instantiate(InGameEffectPrefab);
        TreasureObject.SetActive(true);
        TreasureObject.transform.parent = ParentPuzzle.transform;
        TreasureObject.transform.localScale = vScale;
        TreasureObject.transform.localPosition = MainShipObject.transform.localPosition;

        TreasureObject.GetComponent<InGameEffect>().bTreasure = true;
    }

    /// <summary>
    /// Type 0 is stun and type 1 is fear, and both share one sprite; any other type only toggles
    /// that sprite's visibility. The frame index is reset in every case.
    /// </summary>
    public void SetStun(int nType, bool bEnable)
    {
        EffectStunSprite.enabled = bEnable;

        if(nType == 0) // Stun
        {
            EffectStunSprite.spriteName = "shark_ef01";
            bStun = bEnable;
        }
        else if(nType == 1) // Fear
        {
            EffectStunSprite.spriteName = "skull01";
            bFear = bEnable;
        }
        nStunDrawTexture = 0;
    }

    /// <summary>
    /// Boss only: sets the boss clock back to MaxShipSpeed, or to 0 while stunned, and passes it to
    /// BossSpeed.
    /// </summary>
    public void SetStop()
    {
        if (bBoss == true)
        {
            ShipSpeed = MaxShipSpeed;
            if (bStun == true)
            {
                ShipSpeed = 0;
            }
            PuzzleManagerScript.BossSpeed(ShipSpeed);
        }
    }

    /// <summary>
    /// Cuts the current speed by the fraction fValue, so 30 with 0.2 gives 24; because it
    /// multiplies the current speed, repeated slows compound. With bItem it also shows the slow
    /// effect and starts a 5 second timer, after which Update restores MaxShipSpeed.
    /// </summary>
    public void SetSlow(float fValue, bool bItem)
    {
        if (bItem == true)
        {
            bSlow = true;
            EffectSlowSprite.enabled = true;
            EffectSlowSprite.GetComponent<TweenScale>().enabled = true;
            fSlowDelaySec = 5;
        }
        float fChangeSpeed = 0;
        if (bBoss == true)
        {
            fChangeSpeed = ShipSpeed * (1.0f - fValue);
            ShipSpeed = fChangeSpeed;
            PuzzleManagerScript.BossSpeed(ShipSpeed);
        }
        else
        {
            fChangeSpeed = ShipSpeed * (1.0f - fValue);
            ShipSpeed = fChangeSpeed;
        }
    }

    /// <summary>
    /// Order matters: health and speed come from the data row, then the fAddValue scaling, then the
    /// caviar reductions, and only then are MaxShipHealth and MaxShipSpeed taken, so both maxima
    /// include every modifier.
    /// </summary>
    public void SetShip(int nShipType)
    {
        bBoss = ShipScript.ShipDataList[nShipType].Boss;
        bEvent = ShipScript.ShipDataList[nShipType].Event;
        if (bBoss == true)
        {
            GameObject.Find("GUISubSound").GetComponent<GUISubSound>().BossLaughSound();
            Vector3 vMove = Vector3.zero;
            // Ship type 19 rests at y 280 and other bosses at 240, after a 3 second rise from y
            // -530.
            if (nShipType == 9) // 보스 위치 조정
                vMove = new Vector3(0, 240, 1.0f);
            else if (nShipType == 19)
                vMove = new Vector3(0, 280, 1.0f);
            else
                vMove = new Vector3(0, 240, 1.0f);

            TweenPosition Tween = TweenPosition.Begin(MainShipObject, 3f, vMove);
            Tween.method = UITweener.Method.EaseOut;
            Tween.from = new Vector3(0, -530, 1.0f);
            bMove = false;
            BossAnimator = GetComponent<Animator>();

            // Full-path state names on the Boss layer, matched against the Animator's current
            // state in Update.
            nBlindStateHash = Animator.StringToHash("Boss.Blind");
            nAttackStateHash = Animator.StringToHash("Boss.Attack");
            // 시간
            PuzzleManagerScript.BossTimer(ShipScript.ShipDataList[nShipType].ShipSpeed, true);
        }
        else
        {
            // Normal ships bob between y 230 and 240 in a looping ping-pong; Update keeps the
            // tween's x in step with the moving ship.
            TweenPosition Tween = MainShipObject.GetComponent<TweenPosition>();
            Tween.from.y = 230;
            Tween.to.y = 240;
            Tween.method = UITweener.Method.Linear;
            Tween.style = UITweener.Style.PingPong;
            Tween.enabled = true;
            bMove = true;
            ShipSprite.enabled = true;
            ShipSprite.spriteName = ShipScript.ShipDataList[nShipType].ShipSpriteName;
            ShipSprite.MakePixelPerfect();
        }
        ShipHealth = ShipScript.ShipDataList[nShipType].ShipHealth;
        // Converts the data value into units per second; a value of 20 gives 600 / 20 = 30.
        ShipSpeed = 600.0f / ShipScript.ShipDataList[nShipType].ShipSpeed;
        if (bBoss == true)
        {
            // Bosses do not travel (bMove is false), so this value only feeds SetSlow and
            // BossSpeed: the boss clock's seconds per second.
            ShipSpeed = 1.0f;
        }
        if (fAddValue > 0)
        {
            ShipHealth = ShipHealth * (1.0f + fAddValue);
            ShipSpeed = ShipSpeed * (1.0f + fAddValue);
        }
        // If GetCaviarAbility returns 0.1 for DecreaseHealth, 1000 health becomes 900; the caviar
        // slow is applied before MaxShipSpeed is stored.
        float fHealth = ShipHealth * (1.0f - CaviarScript.GetCaviarAbility(CaviarAbility.DecreaseHealth, 0.01f));
        ShipHealth = fHealth;
        SetSlow(CaviarScript.GetCaviarAbility(CaviarAbility.Slow, 0.01f), false);
        MaxShipHealth = fHealth;
        MaxShipSpeed = ShipSpeed;
    }


    /// <summary>
    /// Restores the speed captured at the end of SetShip, dropping any slow.
    /// </summary>
    public void ReturnBaseSpeed()
    {
        ShipSpeed = MaxShipSpeed;
    }
}
