/*
 * Drives one animated tile on the board: it plays frame-by-frame sprite loops picked by PuzzleID,
 * swaps bubble art for the selected, frozen, hint, bomb and item states, and moves the tile each
 * frame along fall, sort or rise paths. Start caches scene objects and child sprites by name, then
 * applies any state flags that callers set before it ran. External callers change state through
 * the public methods, and Update reads the flags and timers each frame. Tween finish callbacks end
 * a move by clearing bMoving and PuzzleManager.bSortEnd, and they replay a shake that was deferred
 * during the move. The tile destroys itself after a delay, or at once when the scene switches to
 * the start menu.
 */
using UnityEngine;

public class GamePuzzleScript : MonoBehaviour
{
    // Reference
    private MainRoot MainRootScript;
    private UserScoreTableScript ScoreTableScript;
    private PuzzleManager PuzzleManagerScript;
    private CaviarDataScript CaviarScript;
    private UIInven UIInvenScript;

    /// <summary>
    /// Background bubble. Its sprite is swapped between the plain, per-creature selected,
    /// double-score and ice variants.
    /// </summary>
    private UISprite UIPuzzleBubble;  
    private UISprite PuzzleSprite;
    private UISprite UIPuzzleBoomSprite;
    private UISprite UIPuzzleHintBubble;
    private UISprite UIPuzzleItemSprite;
    private UISprite UIPuzzleSelectedSprite;

    /// <summary>
    /// Frame index shared by the idle loop and the selected loop. Each loop wraps it against its
    /// own TotalCount, so a large idle index left over when a frozen tile enters the two-frame
    /// select loop simply wraps to 0.
    /// </summary>
    private int nDrawTexture = 0;
    private bool bSelectedPuzzle = false;
    /// <summary>
    /// Enum member names double as atlas sprite names through ToString, so renaming a member
    /// changes which sprite is drawn.
    /// </summary>
    private enum PuzzleBubbleTextureList
    {    
        main_bubble = 0,

        bubble_color_blowfish,
        bubble_color_cmo,
        bubble_color_octo,
        bubble_color_seahorse,
        bubble_color_starfish,
        bubble_color_turtle,

        TotalCount,
    }

    /// <summary>
    /// The shown code assigns these two names as string literals rather than through this enum.
    /// </summary>
    private enum ScoreBubbleTextureList
    {
        double_score_bubble01 = 0,
        double_score_bubble02,

        TotalCount,
    }

    /// <summary>
    /// Hint loop frames. Update advances one frame every 0.06 s and wraps after TotalCount (11), so
    /// a full cycle takes about 0.66 s.
    /// </summary>
    private enum PuzzleHintTextureNameList
    {
        hint000000 = 0,
        hint000001,
        hint000002,
        hint000003,
        hint000004,
        hint000005,
        hint000006,
        hint000007,
        hint000008,
        hint000009,
        hint000010,

        TotalCount,
    }

    /// <summary>
    /// Idle frames for one creature. UpdateIdle uses TotalCount as the wrap limit, so a new frame
    /// must be added before TotalCount and must match a sprite of the same name.
    /// </summary>
    private enum PuzzleSeahorseTextureNameList
    {
        seahorse0000 = 0,
        seahorse0001,
        seahorse0002,
        seahorse0003,
        seahorse0004,
        seahorse0005,
        seahorse0006,
        seahorse0007,
        seahorse0008,
        seahorse0009,
        seahorse0010,
        seahorse0011,
        seahorse0012,
        seahorse0013,
        seahorse0014,
        seahorse0015,
        seahorse0016,
        seahorse0017,
        seahorse0018,
        seahorse0019,
        seahorse0020,
        seahorse0021,
        seahorse0022,
        seahorse0023,
        seahorse0024,
        seahorse0025,
        seahorse0026,
        seahorse0027,
        seahorse0028,
        seahorse0029,
        seahorse0030,
        seahorse0031,
        seahorse0032,
        seahorse0033,
        seahorse0034,
        seahorse0035,
        seahorse0036,
        seahorse0037,
        seahorse0038,
        seahorse0039,
        seahorse0040,
        seahorse0041,
        seahorse0042,
        seahorse0043,
        seahorse0044,

        TotalCount,
    }

    /// <summary>
    /// Two-frame loop that UpdateSelected plays every 0.2 s while the tile is selected or frozen.
    /// </summary>
    private enum PuzzleSeahorseSelectTextureNameList
    {
        seahorse_surp01 = 0,
        seahorse_surp02,

        TotalCount,
    }

    private enum PuzzleOctoTextureNameList
    {
        octo0000 = 0,
        octo0001,
        octo0002,
        octo0003,
        octo0004,
        octo0005,
        octo0006,
        octo0007,
        octo0008,
        octo0009,
        octo0010,
        octo0011,
        octo0012,
        octo0013,
        octo0014,
        octo0015,
        octo0016,
        octo0017,
        octo0018,
        octo0019,
        octo0020,
        octo0021,
        octo0022,
        octo0023,
        octo0024,
        octo0025,
        octo0026,
        octo0027,
        octo0028,
        octo0029,
        octo0030,
        octo0031,
        octo0032,
        octo0033,
        octo0034,
        octo0035,
        octo0036,
        octo0037,
        octo0038,
        octo0039,
        octo0040,

        TotalCount,
    }

    private enum PuzzleOctoSelectTextureNameList
    {
        octo_surp01 = 0,
        octo_surp02,

        TotalCount,
    }

    private enum PuzzleTurtleTextureNameList
    {
        turtle0000 = 0,
        turtle0001,
        turtle0002,
        turtle0003,
        turtle0004,
        turtle0005,
        turtle0006,
        turtle0007,
        turtle0008,
        turtle0009,
        turtle0010,
        turtle0011,
        turtle0012,
        turtle0013,
        turtle0014,
        turtle0015,
        turtle0016,
        turtle0017,
        turtle0018,
        turtle0019,
        turtle0020,
        turtle0021,
        turtle0022,
        turtle0023,
        turtle0024,
        turtle0025,
        turtle0026,
        turtle0027,
        turtle0028,
        turtle0029,
        turtle0030,
        turtle0031,
        turtle0032,

        TotalCount,
    }

    private enum PuzzleTurtleSelectTextureNameList
    {
        turtle_surp01 = 0,
        turtle_surp02,

        TotalCount,
    }

    private enum PuzzleBokTextureNameList
    {
        blowfish0000 = 0,
        blowfish0001,
        blowfish0002,
        blowfish0003,
        blowfish0004,
        blowfish0005,
        blowfish0006,
        blowfish0007,
        blowfish0008,
        blowfish0009,
        blowfish0010,
        blowfish0011,
        blowfish0012,
        blowfish0013,
        blowfish0014,
        blowfish0015,
        blowfish0016,
        blowfish0017,
        blowfish0018,
        blowfish0019,
        blowfish0020,
        blowfish0021,
        blowfish0022,
        blowfish0023,
        blowfish0024,
        blowfish0025,
        blowfish0026,
        blowfish0027,
        blowfish0028,
        blowfish0029,
        blowfish0030,
        blowfish0031,
        blowfish0032,

        TotalCount,
    }

    private enum PuzzleBokSelectTextureNameList
    {
        blow_surp01 = 0,
        blow_surp02,

        TotalCount,
    }

    private enum PuzzleNimoTextureNameList
    {
        cmo0000 = 0,
        cmo0001,
        cmo0002,
        cmo0003,
        cmo0004,
        cmo0005,
        cmo0006,
        cmo0007,
        cmo0008,
        cmo0009,
        cmo0010,
        cmo0011,
        cmo0012,
        cmo0013,
        cmo0014,
        cmo0015,
        cmo0016,
        cmo0017,
        cmo0018,
        cmo0019,
        cmo0020,
        cmo0021,
        cmo0022,
        cmo0023,
        cmo0024,
        cmo0025,
        cmo0026,
        cmo0027,
        cmo0028,
        cmo0029,
        cmo0030,
        cmo0031,
        cmo0032,

        TotalCount,
    }

    private enum PuzzleNimoSelectTextureNameList
    {
        cmo_surp01 = 0,
        cmo_surp02,

        TotalCount,
    }

    private enum PuzzleStarfishTextureNameList
    {
        starfish0000 = 0,
        starfish0001,
        starfish0002,
        starfish0003,
        starfish0004,
        starfish0005,
        starfish0006,
        starfish0007,
        starfish0008,
        starfish0009,
        starfish0010,
        starfish0011,
        starfish0012,
        starfish0013,
        starfish0014,
        starfish0015,
        starfish0016,
        starfish0017,
        starfish0018,
        starfish0019,
        starfish0020,
        starfish0021,
        starfish0022,
        starfish0023,
        starfish0024,
        starfish0025,
        starfish0026,
        starfish0027,
        starfish0028,

        TotalCount,
    }

    private enum PuzzleStarfishSelectTextureNameList
    {
        starfish_surp01 = 0,
        starfish_surp02,

        TotalCount,
    }

    private enum PuzzleShellTextureNameList
    {
        shell_new0000 = 0,
        shell_new0001,
        shell_new0002,
        shell_new0003,
        shell_new0004,
        shell_new0005,
        shell_new0006,
        shell_new0007,
        shell_new0008,
        shell_new0009,
        shell_new0010,
        shell_new0011,
        shell_new0012,
        shell_new0013,
        shell_new0014,
        shell_new0015,
        shell_new0016,
        shell_new0017,
        shell_new0018,
        shell_new0019,
        shell_new0020,
        shell_new0021,
        shell_new0022,
        shell_new0023,
        shell_new0024,

        TotalCount,
    }

    /// <summary>
    /// Used for both Puzzle_Urchin and Puzzle_UrchinGold. Neither has a select loop or a coloured
    /// bubble branch.
    /// </summary>
    private enum PuzzleUrchinTextureNameList
    {
        urchin_black0000 = 0,
        urchin_black0001,
        urchin_black0002,
        urchin_black0003,
        urchin_black0004,
        urchin_black0005,
        urchin_black0006,
        urchin_black0007,
        urchin_black0008,
        urchin_black0009,
        urchin_black0010,
        urchin_black0011,
        urchin_black0012,

        TotalCount,
    }

    /// <summary>
    /// Selects the art branch everywhere and indexes ScoreTableScript.GenericDataList in Start, so
    /// it must be set before Start runs and must be a valid index.
    /// </summary>
    public int PuzzleID = 0;
    public int PrevPositionID = 0;
    /// <summary>
    /// Board cell index. PositionID / PuzzleManager.PuzzleHeight gives the row that decides shake
    /// direction, and SetFreezeDisable reports it to the manager.
    /// </summary>
    public int PositionID = 0;
    /// <summary>
    /// Resting local position. A fall ends by snapping here, a shake oscillates around it, and
    /// OnSortingPos replaces it with vcSortPosition.
    /// </summary>
    public Vector3 vcLastPositon; 
    public Vector3 vcSortPosition;

    /// <summary>
    /// Points from the target toward the current position, which is why Update subtracts it to
    /// move. FallLength and SortLength hold the distance still to cover.
    /// </summary>
    Vector3 vcFalldir;
    Vector3 vcSortdir;
    float FallLength = 0.0f;
    float SortLength = 0.0f;
    /// <summary>
    /// Units per second, used for both the fall path and the first stage of a sort.
    /// </summary>
    public float FallDownSpeed = 1000.0f;
    bool bUpPuzzle = false;

    int PuzzleAniType = 0;

    /// <summary>
    /// AniDealyTime is randomized per tile in Start, which staggers idle frames between
    /// neighbouring tiles. fDealySec is the accumulator shared by the idle and selected loops.
    /// </summary>
    float AniDealyTime = 0.0f;
    float fDealySec = 0.0f;

    /// <summary>
    /// While set, the idle loop uses FeverDealyTime (0.01 s) instead of AniDealyTime.
    /// </summary>
    public bool FeverTime = false;
    float FeverDealyTime = 0.0f;

    bool bFalldown = false;
   
    /// <summary>
    /// Public and readable before Start, which enables the boom sprite when this is false.
    /// PuzzleBoomEnable sets it at runtime.
    /// </summary>
    public bool PuzzleBoomDisable = true;
    /// <summary>
    /// Remembers a PuzzleBubbleDisable call made before the bubble sprite was cached, so Start can
    /// hide the bubble afterwards.
    /// </summary>
    bool bPuzzleBubbleDisable = false;

    /// <summary>
    /// Once set, freeze, shake, hint and frame animation stop updating. The destroy delay only
    /// counts down while the tile is not falling.
    /// </summary>
    bool bDestroy = false;
    float fDestroyDealySec = 0;

    bool bHintBubble = false;
    int nHintBubbleTexture = 0;
    float fHintBubbleSec = 0;

    /// <summary>
    /// Can be set before Start. Start then calls SetTimeItem or SetGoldItem to show the item icon.
    /// </summary>
    public bool TimeItem = false;
    public bool GoldItem = false;

    bool bSorting = false;
    /// <summary>
    /// Base damage from the score table for this PuzzleID, raised by a caviar ability factor in
    /// Start.
    /// </summary>
    public float PuzzleDamage = 0.0f;
    public bool bShake = false;
    float fShakeDelayTime = 0.0f;

    public bool bFreeze = false;
    float fFreezeDelayTime = 0.0f;

    /// <summary>
    /// True from the start of a fall or sort until OnFalldownScale or OnSortingPos runs. SetShake
    /// defers while it is set.
    /// </summary>
    bool bMoving = false;

    /// <summary>
    /// Holds the PositionID that a sort moved away from.
    /// </summary>
    int prev = -1;

    /// <summary>
    /// Set when SetShake arrives during a move. The stored fShakeDelayTime is replayed when the
    /// move ends.
    /// </summary>
    bool bShakePending = false;
     
    // Use this for initialization
    void Start()
    {
        // GameObject.Find returns null for a missing name, and calling GetComponent on that null
        // throws. Each of these named objects must therefore exist when the tile starts.
        MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();
        ScoreTableScript = GameObject.Find("GameDataManager").GetComponent<UserScoreTableScript>();
        PuzzleManagerScript = GameObject.Find("PuzzleManager").GetComponent<PuzzleManager>();
        CaviarScript = GameObject.Find("CaviarDataSettings").GetComponent<CaviarDataScript>();
        UIInvenScript = GameObject.Find("InvenGUI").GetComponent<UIInven>();

        // Children are matched by exact GameObject name. A name the prefab lacks leaves its field
        // null, and later unguarded accesses then throw.
        UISprite[] childSprite = GetComponentsInChildren<UISprite>();
        for (int i = 0; i < childSprite.Length; ++i)
        {
            if (childSprite[i].name == "UIPuzzleSprite")
            {
                PuzzleSprite = childSprite[i];
                // Every pixel-perfect reset in this class is followed by a 0.8333 scale-down, so a
                // 96-pixel sprite displays at about 80 units.
                PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
            }
            else if (childSprite[i].name == "UIPuzzleBubble")
            {
                UIPuzzleBubble = childSprite[i];
                // Runs before UIPuzzleSelectedSprite may have been found in this loop, which is
                // why SelectedReleasePuzzleBubble null-checks that field.
                SelectedReleasePuzzleBubble();
            }
            else if (childSprite[i].name == "UIPuzzleBoomSprite")
            {
                UIPuzzleBoomSprite = childSprite[i];
                UIPuzzleBoomSprite.enabled = false;
            }
            else if (childSprite[i].name == "UIPuzzleHintBubble")
            {
                UIPuzzleHintBubble = childSprite[i];
                UIPuzzleHintBubble.enabled = false;
            }
            else if (childSprite[i].name == "UIPuzzleItemSprite")
            {
                UIPuzzleItemSprite = childSprite[i];
                UIPuzzleItemSprite.enabled = false;
            }
            else if (childSprite[i].name == "UIPuzzleSelectedSprite")
            {
                UIPuzzleSelectedSprite = childSprite[i];
                UIPuzzleSelectedSprite.enabled = false;
            }
        }

        // Flags set by callers before Start could not touch the sprites yet, so they are applied
        // here once the sprites are cached.
        if (PuzzleBoomDisable == false)
        {
            UIPuzzleBoomSprite.enabled = true;
        }

        if (bPuzzleBubbleDisable == true)
        {
            UIPuzzleBubble.enabled = false;
        }

        if (TimeItem == true)
        {
            SetTimeItem();
        }

        if (GoldItem == true)
        {
            SetGoldItem();
        }

        PuzzleDamage = ScoreTableScript.GenericDataList[PuzzleID].PuzzleDamage;
        // Adds PuzzleDamage times the returned factor. For example, a factor of 0.2 turns a base
        // of 10 into 12.
        PuzzleDamage += PuzzleDamage * CaviarScript.GetCaviarAbility(CaviarAbility.Damage, 0.01f);

        PuzzleAniType = 1;

        // Must follow the child loop because it writes to PuzzleSprite.
        CreatePuzzleTexture();

        FeverDealyTime = 0.01f;
        // A random interval between 0.03 and 0.06 s per idle frame. At 60 fps this means a frame
        // change every two to four rendered frames.
        AniDealyTime = Random.Range(0.03f, 0.06f);

        fDealySec = 0.0f;

        // Unsubscribed in the handler below and again before the delayed Destroy in Update.
        MainRootScript.ActiveSceneEventChanged += Instance_ActiveSceneEventChanged;
    }

    /// <summary>
    /// On a switch to the start menu, unsubscribes and destroys the tile at once, skipping any
    /// pending destroy delay. bDestroy also stops the per-frame logic if Update runs before the
    /// object is removed at the end of the frame.
    /// </summary>
    void Instance_ActiveSceneEventChanged(object sender, MainRoot.SceneEventChangeReason reason)
    {
        if (reason == MainRoot.SceneEventChangeReason.StartMenuScene)
        {
            MainRootScript.ActiveSceneEventChanged -= Instance_ActiveSceneEventChanged;
            if (this.transform.gameObject != null)
            {
                Destroy(this.transform.gameObject);

                bDestroy = true;
            }
        }
    }

    /// <summary>
    /// Starts a delayed destroy. The collider goes off at once so the tile takes no further input,
    /// the bubble and selection marker hide, and Update counts fDealy down.
    /// </summary>
    public void PuzzleDestroy(float fDealy)
    {
        collider.enabled = false;
        bDestroy = true;
        fDestroyDealySec = fDealy;

        UIPuzzleBubble.enabled = false;
        UIPuzzleSelectedSprite.enabled = false;
    }

    /// <summary>
    /// Destroys after a move: the tile first travels to vecLastPosition at FallDownSpeed. Update
    /// holds the destroy countdown until bFalldown clears on landing, so fDealy starts counting
    /// only after arrival.
    /// </summary>
    public void PuzzleDestroyMoving(Vector3 vecLastPosition, float fDealy)
    {
        collider.enabled = false;
        fDestroyDealySec = fDealy;
        bFalldown = true;
        bDestroy = true;
        vcLastPositon = vecLastPosition;
        // Example: current (0,100) and target (0,0) give direction (0,1) and FallLength 100, and
        // Update subtracts the direction to move downward.
        vcFalldir = transform.localPosition - vcLastPositon;
        vcFalldir.Normalize();
        FallLength = (vcLastPositon - transform.localPosition).magnitude;
    }

    public void ShowPuzzleSprite()
    {
        PuzzleSprite.enabled = true;
    }

    /// <summary>
    /// Shows frame 0 of the idle loop for this PuzzleID. An ID without a branch keeps whatever
    /// sprite the prefab had.
    /// </summary>
    void CreatePuzzleTexture()
    {
        nDrawTexture = 0;

        if (PuzzleID == (int)PuzzleEnum.Puzzle_BlowFish)
        {
            PuzzleBokTextureNameList blow = (PuzzleBokTextureNameList)nDrawTexture;

            PuzzleSprite.spriteName = blow.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Cmo)
        {
            PuzzleNimoTextureNameList cmo = (PuzzleNimoTextureNameList)nDrawTexture;

            PuzzleSprite.spriteName = cmo.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Octo)
        {
            PuzzleOctoTextureNameList octo = (PuzzleOctoTextureNameList)nDrawTexture;
            PuzzleSprite.spriteName = octo.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Seahorse)
        {
            PuzzleSeahorseTextureNameList seahorse = (PuzzleSeahorseTextureNameList)nDrawTexture;
            PuzzleSprite.spriteName = seahorse.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Starfish)
        {
            PuzzleStarfishTextureNameList starfish = (PuzzleStarfishTextureNameList)nDrawTexture;
            PuzzleSprite.spriteName = starfish.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Turtle)
        {
            PuzzleTurtleTextureNameList turtle = (PuzzleTurtleTextureNameList)nDrawTexture;
            PuzzleSprite.spriteName = turtle.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Urchin || PuzzleID == (int)PuzzleEnum.Puzzle_UrchinGold)
        {
            PuzzleUrchinTextureNameList urchin = (PuzzleUrchinTextureNameList)nDrawTexture;
            PuzzleSprite.spriteName = urchin.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_DoubleScore)
        {
            // Double score uses one static sprite with a bobbing tween instead of a frame loop.
            PuzzleSprite.spriteName = "double_score";
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localPosition = new Vector3(0.5f, 25.0f, 0.0f);

            // Ping-pongs the sprite between y 25 and y 22 every 0.6 s, indefinitely.
            TweenPosition TweenPos = TweenPosition.Begin(PuzzleSprite.gameObject, 0.6f, new Vector3(0.5f, 22.0f));
            TweenPos.method = UITweener.Method.EaseInOut;
            TweenPos.style = UITweener.Style.PingPong;
        }
    }

    /// <summary>
    /// Marks the tile as selected. It swaps in the creature's coloured bubble, squashes the tile to
    /// 0.9 scale in 0.15 s, and lets OnPuzzleBounceEnd bounce it back to full size. IDs without a
    /// branch, such as the urchins, keep their bubble but still bounce.
    /// </summary>
    public void SelectedPuzzle()
    {
        if (PuzzleID == (int)PuzzleEnum.Puzzle_BlowFish)
        {
            UIPuzzleBubble.spriteName = PuzzleBubbleTextureList.bubble_color_blowfish.ToString();
            UIPuzzleBubble.MakePixelPerfect();
            UIPuzzleBubble.transform.localScale = new Vector3(UIPuzzleBubble.transform.localScale.x * 0.8333f, UIPuzzleBubble.transform.localScale.y * 0.8333f, UIPuzzleBubble.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Cmo)
        {
            UIPuzzleBubble.spriteName = PuzzleBubbleTextureList.bubble_color_cmo.ToString();
            UIPuzzleBubble.MakePixelPerfect();
            UIPuzzleBubble.transform.localScale = new Vector3(UIPuzzleBubble.transform.localScale.x * 0.8333f, UIPuzzleBubble.transform.localScale.y * 0.8333f, UIPuzzleBubble.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Octo)
        {
            UIPuzzleBubble.spriteName = PuzzleBubbleTextureList.bubble_color_octo.ToString();
            UIPuzzleBubble.MakePixelPerfect();
            UIPuzzleBubble.transform.localScale = new Vector3(UIPuzzleBubble.transform.localScale.x * 0.8333f, UIPuzzleBubble.transform.localScale.y * 0.8333f, UIPuzzleBubble.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Seahorse)
        {
            UIPuzzleBubble.spriteName = PuzzleBubbleTextureList.bubble_color_seahorse.ToString();
            UIPuzzleBubble.MakePixelPerfect();
            UIPuzzleBubble.transform.localScale = new Vector3(UIPuzzleBubble.transform.localScale.x * 0.8333f, UIPuzzleBubble.transform.localScale.y * 0.8333f, UIPuzzleBubble.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Starfish)
        {
            UIPuzzleBubble.spriteName = PuzzleBubbleTextureList.bubble_color_starfish.ToString();
            UIPuzzleBubble.MakePixelPerfect();
            UIPuzzleBubble.transform.localScale = new Vector3(UIPuzzleBubble.transform.localScale.x * 0.8333f, UIPuzzleBubble.transform.localScale.y * 0.8333f, UIPuzzleBubble.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Turtle)
        {
            UIPuzzleBubble.spriteName = PuzzleBubbleTextureList.bubble_color_turtle.ToString();
            UIPuzzleBubble.MakePixelPerfect();
            UIPuzzleBubble.transform.localScale = new Vector3(UIPuzzleBubble.transform.localScale.x * 0.8333f, UIPuzzleBubble.transform.localScale.y * 0.8333f, UIPuzzleBubble.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_DoubleScore)
        {
            // The double-score bubble skips the 0.8333 scale-down that the other bubbles get.
            UIPuzzleBubble.spriteName = "double_score_bubble02";
            UIPuzzleBubble.MakePixelPerfect();
        }

        TweenScale TweenScale = TweenScale.Begin(transform.gameObject, 0.15f, new Vector3(0.9f, 0.9f, 1.0f));
        TweenScale.method = UITweener.Method.EaseOut;
        TweenScale.AddOnFinished(new EventDelegate(OnPuzzleBounceEnd));

        // The selection marker appears only while MainGameEventReason is StartGame. The bubble
        // swap and the bounce happen regardless.
        if (MainRoot.MainGameEventChangeReason.StartGame == MainRootScript.MainGameEventReason)
        {
            UIPuzzleSelectedSprite.enabled = true;
        }
        bSelectedPuzzle = true;
        // Restarts the frame index so the two-frame select loop begins from a known point. The
        // first tick shows index 1, the next wraps to 0.
        nDrawTexture = 0;
    }

    public void OnPuzzleBounceEnd()
    {
        // TweenScale.Begin reuses the tween component already on the object. Without this removal,
        // the finish callback would stay attached and fire again when the bounce below finishes.
        transform.gameObject.GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(OnPuzzleBounceEnd));

        TweenScale TweenScale = TweenScale.Begin(transform.gameObject, 0.3f, Vector3.one);
        TweenScale.method = UITweener.Method.BounceIn;
    }

    /// <summary>
    /// Restores the unselected look and resets the frame index so the idle loop restarts at frame 1
    /// on its next tick.
    /// </summary>
    public void SelectedReleasePuzzleBubble()
    {
        if (PuzzleID == (int)PuzzleEnum.Puzzle_DoubleScore)
        {
            UIPuzzleBubble.spriteName = "double_score_bubble01";
            UIPuzzleBubble.MakePixelPerfect();
        }
        else
        {
            UIPuzzleBubble.spriteName = PuzzleBubbleTextureList.main_bubble.ToString();
            UIPuzzleBubble.MakePixelPerfect();
            UIPuzzleBubble.transform.localScale = new Vector3(UIPuzzleBubble.transform.localScale.x * 0.8333f, UIPuzzleBubble.transform.localScale.y * 0.8333f, UIPuzzleBubble.transform.localScale.z);
        }       

        // Start calls this method from inside its child loop, possibly before this sprite has been
        // cached.
        if (UIPuzzleSelectedSprite != null)
        {
            UIPuzzleSelectedSprite.enabled = false;
        }
        bSelectedPuzzle = false;
        nDrawTexture = 0;
    }

    /// <summary>
    /// Turns the tile into a bomb: it shows the boom sprite, drops selection and hint, and clears
    /// both item flags. UIPuzzleItemSprite is used without a null check, so this must run after
    /// Start.
    /// </summary>
    public void PuzzleBoomEnable()
    {
        PuzzleBoomDisable = false;

        if (UIPuzzleBoomSprite != null)
        {
            UIPuzzleBoomSprite.enabled = true;
        }

        SelectedReleasePuzzleBubble();
        DisableHintPuzzle();

        TimeItem = false;
        GoldItem = false;
        UIPuzzleItemSprite.enabled = false;
    }

    /// <summary>
    /// Can be called before Start: the flag is kept and Start hides the bubble once it has been
    /// found.
    /// </summary>
    public void PuzzleBubbleDisable()
    {
        bPuzzleBubbleDisable = true;

        if (UIPuzzleBubble != null)
        {
            UIPuzzleBubble.enabled = false;
        }
    }

    /// <summary>
    /// Starts the hint loop at frame 0 with a fresh timer, and Update advances it from there.
    /// </summary>
    public void SetHintPuzzle()
    {
        bHintBubble = true;
        UIPuzzleHintBubble.enabled = true;
        UIPuzzleHintBubble.spriteName = PuzzleHintTextureNameList.hint000000.ToString();
        UIPuzzleHintBubble.MakePixelPerfect();       
        fHintBubbleSec = 0;
        nHintBubbleTexture = 0;
    }

    /// <summary>
    /// Clears the hint timer and frame so the next SetHintPuzzle starts cleanly. UIPuzzleHintBubble
    /// must already be cached.
    /// </summary>
    public void DisableHintPuzzle()
    {
        fHintBubbleSec = 0;
        nHintBubbleTexture = 0;
        bHintBubble = false;
        UIPuzzleHintBubble.enabled = false;
    }

    /// <summary>
    /// The null check allows a call before Start. Start calls this again when TimeItem is set, and
    /// that call shows the icon.
    /// </summary>
    public void SetTimeItem()
    {
        TimeItem = true;

        if (UIPuzzleItemSprite != null)
        {
            UIPuzzleItemSprite.enabled = true;
            UIPuzzleItemSprite.spriteName = "sand_clock";
            UIPuzzleItemSprite.MakePixelPerfect();
        }
    }

    public void SetGoldItem()
    {
        GoldItem = true;

        if (UIPuzzleItemSprite != null)
        {
            UIPuzzleItemSprite.enabled = true;
            UIPuzzleItemSprite.spriteName = "main_popup_gold";
            // The gold icon gets a fixed 52x52 size instead of a pixel-perfect reset.
            UIPuzzleItemSprite.width = 52;
            UIPuzzleItemSprite.height = 52;
        }
    }

    /// <summary>
    /// Shakes the tile in place by ping-ponging 3 units vertically around vcLastPositon. During a
    /// fall or sort (bMoving) the shake is only stored and replayed when the move ends.
    /// </summary>
    public void SetShake(float fShakeTime)
    {
        if (bMoving == false)
        {
            // Integer division, so IDs 0 to PuzzleHeight-1 give Row 0. With a PuzzleHeight of 7,
            // PositionID 15 gives Row 2, which is even, so the tile moves up first, while odd rows
            // move down and adjacent rows shake in opposite phase.
            int Row = PositionID / PuzzleManagerScript.PuzzleHeight;

            Vector3 vec = vcLastPositon;

            if (Row % 2 == 0)
            {
                vec.y += 3;
            }
            else
            {
                vec.y -= 3;
            }

            TweenPosition tweenPos = TweenPosition.Begin(transform.gameObject, 0.1f, vec);

            tweenPos.method = UITweener.Method.EaseOut;
            tweenPos.style = UITweener.Style.PingPong;
            bShake = true;
            // Update counts this down and calls SetShakeDisable once it drops below zero.
            fShakeDelayTime = fShakeTime;
        }
        else
        {
            // During a move the shake would fight the position updates, so it is stored for
            // OnFalldownScale or OnSortingPos to replay with the same duration.
            bShakePending = true;
            fShakeDelayTime = fShakeTime;
        }
    }
    /// <summary>
    /// Moves the tile 3 units opposite to its row's shake direction, measured from its current
    /// position, over 0.1 s.
    /// </summary>
    public void OnShakeEnd()
    {
        transform.gameObject.GetComponent<UITweener>().RemoveOnFinished(new EventDelegate(OnShakeEnd));

        int Row = PositionID / PuzzleManagerScript.PuzzleHeight;

        Vector3 vec = transform.localPosition;

        if (Row % 2 == 0)
        {
            vec.y -= 3;
        }
        else
        {
            vec.y += 3;
        }
        TweenPosition tweenPos = TweenPosition.Begin(transform.gameObject, 0.1f, vec);
        tweenPos.method = UITweener.Method.EaseInOut;
    }

    /// <summary>
    /// Does nothing unless a shake is active.
    /// </summary>
    public void SetShakeDisable()
    {
        if (bShake == true)
        {
            bShake = false;
            fShakeDelayTime = 0;

            // When not sorting, the tile is tweened back to rest over 0.1 s.
            if (bSorting == false)
            {
                TweenPosition.Begin(transform.gameObject, 0.1f, vcLastPositon);
            }
            else
            {
                // While sorting, Update moves localPosition directly each frame, so the shake
                // tween is switched off to stop it overwriting those moves.
                if (transform.gameObject.GetComponent<TweenPosition>() != null)
                {
                    transform.gameObject.GetComponent<TweenPosition>().enabled = false;
                }                
            }
        }
    }

    /// <summary>
    /// Shows the ice bubble at a fixed 84x84 size. While frozen, Update plays the select loop and
    /// counts fFreezeTime down before calling SetFreezeDisable.
    /// </summary>
    public void SetFreeze(float fFreezeTime)
    {   
        bFreeze = true;
        fFreezeDelayTime = fFreezeTime;

        if (UIPuzzleBubble != null)
        {
            UIPuzzleBubble.spriteName = "ice";
            UIPuzzleBubble.width = 84;
            UIPuzzleBubble.height = 84;
        }
    }

    /// <summary>
    /// Ends a freeze: it reports PositionID to PuzzleManager and resets the bubble to the plain
    /// main bubble at full alpha with the usual scale-down. Update calls this when the freeze timer
    /// runs out.
    /// </summary>
    public void SetFreezeDisable()
    {
        bFreeze = false;
        PuzzleManagerScript.FreezeRelease(PositionID);

        if (UIPuzzleBubble != null)
        {
            UIPuzzleBubble.spriteName = PuzzleBubbleTextureList.main_bubble.ToString();
            UIPuzzleBubble.MakePixelPerfect();
            UIPuzzleBubble.alpha = 1.0f;
            UIPuzzleBubble.transform.localScale = new Vector3(UIPuzzleBubble.transform.localScale.x * 0.8333f, UIPuzzleBubble.transform.localScale.y * 0.8333f, UIPuzzleBubble.transform.localScale.z);
        }
    }

    /// <summary>
    /// Starts a fall to a new cell. The new PositionID takes effect at once, while the sprite
    /// travels at FallDownSpeed in Update. An active shake is cancelled and later shakes are
    /// deferred until OnFalldownScale.
    /// </summary>
    public void UpdateFallDown(int nNewPositionID, Vector3 vecLastPosition)
    {
        bFalldown = true;
        bUpPuzzle = false;
        PositionID = nNewPositionID;
        vcLastPositon = vecLastPosition;
        vcFalldir = transform.localPosition - vcLastPositon;
        vcFalldir.Normalize();
        FallLength = (vcLastPositon - transform.localPosition).magnitude;

        bMoving = true;
        SetShakeDisable();
    }

    /// <summary>
    /// Starts a two-stage sort: Update moves the tile straight to vecLastPosition at FallDownSpeed,
    /// then a 0.4 s eased tween carries it to vecSortPosition. The collider stays off until
    /// OnSortingScale re-enables it.
    /// </summary>
    public void PuzzleSortMoving(int nPuzzleID, int nNewPositionID, Vector3 vecLastPosition, Vector3 vecSortPosition)
    {
        collider.enabled = false;
        bSorting = true;
        bUpPuzzle = false;
        prev = PositionID;
        PositionID = nNewPositionID;
        vcLastPositon = vecLastPosition;
        vcSortPosition = vecSortPosition;
        vcSortdir = transform.localPosition - vcLastPositon;
        vcSortdir.Normalize();
        SortLength = (vcLastPositon - transform.localPosition).magnitude;
        bMoving = true;
        SetShakeDisable();
    }

    // Update is called once per frame
    void Update()
    {
        // Outside the main and defense game scenes, timers, animation and movement all pause.
        if (MainRootScript.MainSceneEventReason != MainRoot.SceneEventChangeReason.MainGameScene &&
            MainRootScript.MainSceneEventReason != MainRoot.SceneEventChangeReason.DefenseGameScene)
        {
            return;
        }

        // Uses smoothDeltaTime, like every timer in this class. The countdown waits while
        // bFalldown is set so that PuzzleDestroyMoving lands first.
        if (bDestroy == true && bFalldown == false)
        {
            fDestroyDealySec -= Time.smoothDeltaTime;

            if (fDestroyDealySec <= 0.0f)
            {
                fDestroyDealySec = 0.0f;
                bDestroy = true;
                // Unsubscribes before Destroy so MainRoot's event stops referencing this
                // component.
                MainRootScript.ActiveSceneEventChanged -= Instance_ActiveSceneEventChanged;

                Destroy(transform.gameObject);
            }
        }

        if (bDestroy == false)
        {
            if (bFreeze == true)
            {
                fFreezeDelayTime -= Time.smoothDeltaTime;

                // The freeze ends only when the timer goes strictly below zero. A timer that lands
                // exactly on 0 waits one more frame.
                if (fFreezeDelayTime < 0.0f)
                {
                    fFreezeDelayTime = 0.0f;
                    bFreeze = false;
                    SetFreezeDisable();
                }
            }

            if (bShake == true)
            {
                fShakeDelayTime -= Time.smoothDeltaTime;

                if (fShakeDelayTime < 0.0f)
                {
                    SetShakeDisable();
                }
            }

            // Selected and frozen tiles share the 0.2 s two-frame loop. All other tiles run the
            // idle loop at AniDealyTime or fever speed.
            if (bSelectedPuzzle == true || bFreeze == true)
            {
                UpdateSelected();
            }
            else
            {
                UpdateIdle();
            }

            if (bHintBubble == true)
            {
                fHintBubbleSec += Time.smoothDeltaTime;

                // The timer resets to 0 rather than keeping the overshoot, so at 60 fps each hint
                // frame lasts four rendered frames (about 0.067 s).
                if (fHintBubbleSec >= 0.06f)
                {
                    fHintBubbleSec = 0;
                    nHintBubbleTexture++;

                    if ((int)PuzzleHintTextureNameList.TotalCount <= nHintBubbleTexture)
                    {
                        nHintBubbleTexture = 0;
                    }

                    PuzzleHintTextureNameList PuzzleHint = (PuzzleHintTextureNameList)nHintBubbleTexture;
                    UIPuzzleHintBubble.spriteName = PuzzleHint.ToString();
                    UIPuzzleHintBubble.MakePixelPerfect();
                }
            }
        }
        
        // Only one path runs per frame: fall first, then sort, then rise. While moving, bSortEnd
        // is raised every frame, and the landing callbacks lower it.
        if (bFalldown == true)
        {
            PuzzleManagerScript.bSortEnd = true;
            Vector3 vec = transform.localPosition;
            // Example: at 1000 units/s and 0.016 s per frame, a step is 16 units, so a 100-unit
            // fall takes about 7 frames. The last step may overshoot, which the snap below
            // corrects.
            float Speed = FallDownSpeed * Time.smoothDeltaTime;
            vec -= vcFalldir * (Speed);
            FallLength -= (vec - transform.localPosition).magnitude;
            transform.localPosition = vec;

            // Stops within 1 unit of the target, then snaps exactly onto vcLastPositon.
            if (FallLength <= 1.0f)
            {
                transform.localPosition = vcLastPositon;
                bFalldown = false;
                // After the snap, current equals target, so the direction normalizes to zero and
                // the length becomes 0.
                vcFalldir = transform.localPosition - vcLastPositon;
                vcFalldir.Normalize();
                FallLength = (vcLastPositon - transform.localPosition).magnitude;

                // Squashes to 0.8 height in 0.05 s. The finish message calls OnFalldownScale by
                // name on this GameObject, which restores scale and ends the move.
                TweenScale TweenScale = TweenScale.Begin(transform.gameObject, 0.05f, new Vector3(1.0f, 0.8f, 1.0f));
                TweenScale.method = UITweener.Method.EaseOut;
                TweenScale.eventReceiver = transform.gameObject;
                TweenScale.callWhenFinished = "OnFalldownScale";

                if (bDestroy == true)
                {
                    bUpPuzzle = false;
                }
            }
        }
        else if (bSorting == true)
        {
            PuzzleManagerScript.bSortEnd = true;
            Vector3 vec = transform.localPosition;
            float Speed = FallDownSpeed * Time.smoothDeltaTime;
            vec -= vcSortdir * (Speed);
            SortLength -= (vec - transform.localPosition).magnitude;
            transform.localPosition = vec;

            // Unlike a fall, a sort does not snap here. The 0.4 s tween below starts from wherever
            // the last step left the tile and carries it to vcSortPosition.
            if (SortLength <= 1.0f)
            {
                // Raises a shared flag on PuzzleManager each time a sorting tile reaches the end
                // of its straight run.
                PuzzleManagerScript.bWhistleSound = true;
                bSorting = false;
                vcSortdir = transform.localPosition - vcLastPositon;
                vcSortdir.Normalize();
                SortLength = (vcLastPositon - transform.localPosition).magnitude;

                TweenScale TweenScale = TweenScale.Begin(transform.gameObject, 0.05f, new Vector3(1.0f, 0.8f, 1.0f));
                TweenScale.method = UITweener.Method.EaseOut;
                // The squash and the position tween run together. OnSortingScale restores input
                // after the squash, while OnSortingPos ends the move after the 0.4 s slide.
                TweenScale.AddOnFinished(new EventDelegate(OnSortingScale));

                TweenPosition TweenPosition = TweenPosition.Begin(transform.gameObject, 0.4f, vcSortPosition);
                TweenPosition.method = UITweener.Method.EaseIn;
                TweenPosition.AddOnFinished(new EventDelegate(OnSortingPos));

                if (bDestroy == true)
                {
                    bUpPuzzle = false;
                }
            }
        }
        else if (bUpPuzzle == true)
        {
            // The rise path moves at a fixed 250 units/s using vcFalldir and FallLength, and snaps
            // within 1 unit just like the fall.
            Vector3 vec = transform.localPosition;
            float up = 250.0f * Time.smoothDeltaTime;
            vec -= vcFalldir * (up);
            FallLength -= (vec - transform.localPosition).magnitude;
            transform.localPosition = vec;

            if (FallLength <= 1.0f)
            {
                transform.localPosition = vcLastPositon;
                bUpPuzzle = false;
            }
        }
    }

    /// <summary>
    /// Bounces back to full scale, lowers bSortEnd and clears bMoving.
    /// </summary>
    public void OnFalldownScale()
    {
        TweenScale TweenScale = TweenScale.Begin(transform.gameObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
        TweenScale.method = UITweener.Method.BounceIn;
        PuzzleManagerScript.bSortEnd = false;
        bMoving = false;

        // bMoving was cleared above, so SetShake now starts the shake instead of deferring it
        // again.
        if (bShakePending == true)
        {
            SetShake(fShakeDelayTime);
            bShakePending = false;
        }
    }

    /// <summary>
    /// Removes its own callback for the same reuse reason as OnPuzzleBounceEnd. Re-enabling the
    /// collider here makes the tile clickable again while the 0.4 s slide may still be running.
    /// </summary>
    public void OnSortingScale()
    {
        transform.gameObject.GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(OnSortingScale));

        TweenScale TweenScale = TweenScale.Begin(transform.gameObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
        TweenScale.method = UITweener.Method.BounceIn;

        collider.enabled = true;
        PuzzleManagerScript.bSortEnd = false;
    }

    /// <summary>
    /// Adopts the sort target as the new rest position so later shakes and falls measure from it,
    /// then ends the move and replays any deferred shake.
    /// </summary>
    public void OnSortingPos()
    {
        transform.gameObject.GetComponent<TweenPosition>().RemoveOnFinished(new EventDelegate(OnSortingPos));
        vcLastPositon = vcSortPosition;
        bMoving = false;

        if (bShakePending == true)
        {
            SetShake(fShakeDelayTime);
            bShakePending = false;
        }
    }

    void UpdateIdle()
    {
        // The accumulator resets to 0 when it fires, dropping the remainder. With a 0.03 s
        // interval at 60 fps, the frame advances every second rendered frame, and in fever (0.01
        // s) it advances every rendered frame.
        fDealySec += Time.smoothDeltaTime;

        if (FeverTime == true)
        {
            if (fDealySec >= FeverDealyTime)
            {
                fDealySec = 0.0f;
            }
            else
            {
                return;
            }
        }
        else
        {
            if (fDealySec >= AniDealyTime)
            {
                fDealySec = 0.0f;
            }
            else
            {
                return;
            }
        }

        // Each branch advances the index, wraps at its enum's TotalCount, applies the sprite and
        // re-applies the scale-down. For example, blowfish goes 0 through 32, then back to 0.
        if (PuzzleID == (int)PuzzleEnum.Puzzle_BlowFish)
        {
            nDrawTexture++;

            if ((int)PuzzleBokTextureNameList.TotalCount <= nDrawTexture)
            {
                nDrawTexture = 0;
            }

            PuzzleBokTextureNameList blow = (PuzzleBokTextureNameList)nDrawTexture;

            PuzzleSprite.spriteName = blow.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Cmo)
        {
            nDrawTexture++;

            if ((int)PuzzleNimoTextureNameList.TotalCount <= nDrawTexture)
            {
                nDrawTexture = 0;
            }

            PuzzleNimoTextureNameList cmo = (PuzzleNimoTextureNameList)nDrawTexture;

            PuzzleSprite.spriteName = cmo.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Octo)
        {
            nDrawTexture++;

            if ((int)PuzzleOctoTextureNameList.TotalCount <= nDrawTexture)
            {
                nDrawTexture = 0;
            }

            PuzzleOctoTextureNameList octo = (PuzzleOctoTextureNameList)nDrawTexture;
            PuzzleSprite.spriteName = octo.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Seahorse)
        {
            nDrawTexture++;

            if ((int)PuzzleSeahorseTextureNameList.TotalCount <= nDrawTexture)
            {
                nDrawTexture = 0;
            }

            PuzzleSeahorseTextureNameList seahorse = (PuzzleSeahorseTextureNameList)nDrawTexture;
            PuzzleSprite.spriteName = seahorse.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Starfish)
        {
            nDrawTexture++;

            if ((int)PuzzleStarfishTextureNameList.TotalCount <= nDrawTexture)
            {
                nDrawTexture = 0;
            }

            PuzzleStarfishTextureNameList starfish = (PuzzleStarfishTextureNameList)nDrawTexture;
            PuzzleSprite.spriteName = starfish.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Turtle)
        {
            nDrawTexture++;

            if ((int)PuzzleTurtleTextureNameList.TotalCount <= nDrawTexture)
            {
                nDrawTexture = 0;
            }

            PuzzleTurtleTextureNameList turtle = (PuzzleTurtleTextureNameList)nDrawTexture;
            PuzzleSprite.spriteName = turtle.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Urchin || PuzzleID == (int)PuzzleEnum.Puzzle_UrchinGold)
        {
            nDrawTexture++;

            if ((int)PuzzleUrchinTextureNameList.TotalCount <= nDrawTexture)
            {
                nDrawTexture = 0;
            }

            PuzzleUrchinTextureNameList urchin = (PuzzleUrchinTextureNameList)nDrawTexture;
            PuzzleSprite.spriteName = urchin.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_DoubleScore)
        {
            // Double score has no idle frames, so each tick only puts the unselected bubble back.
            UIPuzzleBubble.spriteName = "double_score_bubble01";
            UIPuzzleBubble.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Runs on a fixed 0.2 s tick. With nDrawTexture reset to 0 by SelectedPuzzle, the ticks
    /// alternate index 1, 0, 1, and so on. Urchin and double-score tiles have no branch here, so
    /// their sprite stays still.
    /// </summary>
    void UpdateSelected()
    {
        fDealySec += Time.smoothDeltaTime;

        if (fDealySec >= 0.2f)
        {
            fDealySec = 0.0f;
        }
        else
        {
            return;
        }

        if (PuzzleID == (int)PuzzleEnum.Puzzle_BlowFish)
        {
            nDrawTexture++;

            if ((int)PuzzleBokSelectTextureNameList.TotalCount <= nDrawTexture)
            {
                nDrawTexture = 0;
            }

            PuzzleBokSelectTextureNameList blow = (PuzzleBokSelectTextureNameList)nDrawTexture;

            PuzzleSprite.spriteName = blow.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Cmo)
        {
            nDrawTexture++;

            if ((int)PuzzleNimoSelectTextureNameList.TotalCount <= nDrawTexture)
            {
                nDrawTexture = 0;
            }

            PuzzleNimoSelectTextureNameList cmo = (PuzzleNimoSelectTextureNameList)nDrawTexture;

            PuzzleSprite.spriteName = cmo.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Octo)
        {
            nDrawTexture++;

            if ((int)PuzzleOctoSelectTextureNameList.TotalCount <= nDrawTexture)
            {
                nDrawTexture = 0;
            }

            PuzzleOctoSelectTextureNameList octo = (PuzzleOctoSelectTextureNameList)nDrawTexture;
            PuzzleSprite.spriteName = octo.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Seahorse)
        {
            nDrawTexture++;

            if ((int)PuzzleSeahorseSelectTextureNameList.TotalCount <= nDrawTexture)
            {
                nDrawTexture = 0;
            }

            PuzzleSeahorseSelectTextureNameList seahorse = (PuzzleSeahorseSelectTextureNameList)nDrawTexture;
            PuzzleSprite.spriteName = seahorse.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Starfish)
        {
            nDrawTexture++;

            if ((int)PuzzleStarfishSelectTextureNameList.TotalCount <= nDrawTexture)
            {
                nDrawTexture = 0;
            }

            PuzzleStarfishSelectTextureNameList starfish = (PuzzleStarfishSelectTextureNameList)nDrawTexture;
            PuzzleSprite.spriteName = starfish.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
        else if (PuzzleID == (int)PuzzleEnum.Puzzle_Turtle)
        {
            nDrawTexture++;

            if ((int)PuzzleTurtleSelectTextureNameList.TotalCount <= nDrawTexture)
            {
                nDrawTexture = 0;
            }

            PuzzleTurtleSelectTextureNameList turtle = (PuzzleTurtleSelectTextureNameList)nDrawTexture;
            PuzzleSprite.spriteName = turtle.ToString();
            PuzzleSprite.MakePixelPerfect();
            PuzzleSprite.transform.localScale = new Vector3(PuzzleSprite.transform.localScale.x * 0.8333f, PuzzleSprite.transform.localScale.y * 0.8333f, PuzzleSprite.transform.localScale.z);
        }
    }
}
