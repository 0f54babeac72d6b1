/*
 * Holds per-session game numbers and turns table data into in-game results. Start looks up
 * MainRoot, the score tables, the ship, caviar and item-select components, and most later methods
 * read through those references, so they must not run before Start. GetEarnScore and the score,
 * exp and gold getters combine UserScoreTableScript rows with caviar abilities and the booster
 * chosen in UIItemSelect. The upgrade and whale getters index table rows by the levels held in
 * CurrentUpgradeLevel and CurrentWhaleLevel. Update counts down the daily and weekly freepass
 * timers that InitLeftFreepassTime rebuilds from stored start times, and gift cash and attendance
 * are kept XOR-ed with MainRootScript.KeyCode.
 */
using UnityEngine;

/// <summary>
/// Game Data Property , GUI Global Value settings
/// </summary>

public class GameDataManager : MonoBehaviour
{
	// Index into CurrentUpgradeLevel, in the order UIConnect.UpgradeCharacQuery saves the upgrade columns.
	public enum UpgradeKeyIndex
	{
		UPGRADE_HINTTHROW = 0,
		UPGRADE_CREATESHELL,
		UPGRADE_MANYLINKCREATE,
		UPGRADE_FEVERTIME,
		UPGRADE_COMBODEALY,
		UPGRADE_GOLDINCREASE,
		UPGRADE_LASTPANGSCORE,
	}
    /// <summary>
    /// Sizes CurrentWhaleLevel; the switch in SetChangeWhaleBuyType has one case for each of these
    /// slots, 0 to 4.
    /// </summary>
    public const int MaxWhaleCount = 5;

	/// <summary>
	/// Assigned in Start and also supplies KeyCode to every XOR-ed property, so those properties
	/// throw a NullReferenceException if used before Start.
	/// </summary>
	private MainRoot				MainRootScript;

    private UserScoreTableScript    ScoreTableScript;
    private ShipDataScript			ShipScript;
	private CaviarDataScript		CaviarScript;
	private UIItemSelect			UIItemSelectScript;

	public bool 					FreeItemEnd;

#region Option Setting Value settings

    public bool BGM_Play = true;
    public bool FX_Play = true;
    public bool HelpPage = true;
    public bool ConditionPage = true;
	public int 	NoticeDay = -1;		// Every days show notice page
	public int	ImageNoticeDay = -1;		// Every days show image notice page

#endregion

    public float DefaultGameTime;

	
	// Normal puzzle count for start boom time
	public int BoomStartScore;
	// Puzzle count for combo failure
	public int ComboFailure;


#region UG values
    /// <summary>
    /// Each holds the amount XOR MainRootScript.KeyCode; read and write them only through the
    /// GiftCash properties, which apply the XOR.
    /// </summary>
    private int nGiftCash1;
    private int nGiftCash2;
    private int nGiftCash3;
    private int nGiftCash4;
    private int nGiftCash5;
    private int nGiftCash6;

	/// <summary>
	/// Same XOR scheme as the gift cash fields; use AttendanceCount.
	/// </summary>
	private int nAttendanceCount;

#endregion

    /// <summary>
    /// Level per upgrade slot, indexed as in UpgradeKeyIndex; each upgrade getter uses its entry as
    /// a row index into ScoreTableScript.UgradeList, so a level must stay inside that row's
    /// DataList.
    /// </summary>
    public int[] CurrentUpgradeLevel = new int[ 7 ];
	/// <summary>
	/// Level per whale slot, used as the row index into WhaleList[slot].DataList.
	/// </summary>
	public int[] CurrentWhaleLevel = new int[ MaxWhaleCount ];
    public int[] CurrentFreeItemCount = new int[ 7 ];
    /// <summary>
    /// GetEarnScore applies these for fever types 1, 2 and 3 respectively and truncates the product
    /// to int.
    /// </summary>
    public float SingleFeverMultiply = 2.0f;
    public float DoubleFeverMultiply = 3.0f;
    public float TripleFeverMultiply = 5.0f;

	/// <summary>
	/// While a flag is true, Update subtracts frame time from its TotalSeconds;
	/// InitLeftFreepassTime sets both flag and seconds from the stored start time.
	/// </summary>
	public bool          LeftTodayFreepass = false;
	public double        TodayFreepassTotalSeconds = 0;
	public bool          LeftWeekFreepass = false;
	public double        WeekFreepassTotalSeconds = 0;
	
	/// <summary>
	/// Decimal text of a value read back with DateTime.FromBinary as the pass start, or "0" once
	/// Update sees the pass expire.
	/// </summary>
	public string LeftTodayFreepassTime = string.Empty;
	public string LeftWeekFreepassTime = string.Empty;

    public int CurrentWhaleState = 0;
    public int GameBoosterType = 0;

    void Start()
    {
		MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();
		
        ScoreTableScript = GameObject.Find( "GameDataManager" ).GetComponent<UserScoreTableScript>();

        ShipScript = GameObject.Find("ShipDataSettings").GetComponent<ShipDataScript>();

        CaviarScript = GameObject.Find("CaviarDataSettings").GetComponent<CaviarDataScript>();
        
        UIItemSelectScript = GameObject.Find( "ItemSelectGUI" ).GetComponent<UIItemSelect>();

		// These setters XOR with MainRootScript.KeyCode, so they depend on the assignment at the
		// top of Start; the getters return the same numbers only while KeyCode keeps its value.
		GiftCash1 = 11;
		GiftCash2 = 55;
		GiftCash3 = 500;
		GiftCash4 = 1000;
		GiftCash5 = 450;
		GiftCash6 = 850;
    }


    // all release..
    public void Release()
    {
        // Clears both timers and their start strings, so a later InitLeftFreepassTime finds
        // nothing to restore; upgrade levels, whale levels and gift cash are left unchanged.
        LeftTodayFreepassTime = string.Empty;
        TodayFreepassTotalSeconds = 0;
        LeftWeekFreepassTime = string.Empty;
        WeekFreepassTotalSeconds = 0;

        LeftTodayFreepass = false;
        LeftWeekFreepass = false;

        // Goes through the setter, so the field ends up holding 0 XOR KeyCode and the getter reads
        // 0.
        AttendanceCount = 0;
    }
	

    // time run and check
    void Update()
    {
        // Counts only frames this component sees; time between sessions is accounted for by
        // InitLeftFreepassTime comparing against MainRootScript.CurrentDateTime.
        if( LeftTodayFreepass )
        {
            TodayFreepassTotalSeconds -= Time.smoothDeltaTime;

            if( TodayFreepassTotalSeconds <= 0 )
            {
                TodayFreepassTotalSeconds = 0;
                LeftTodayFreepass = false;
                // "0" has length 1, so InitLeftFreepassTime's length test skips an expired pass
                // instead of parsing it.
                LeftTodayFreepassTime = "0";
            }
        }

        if( LeftWeekFreepass )
        {
            WeekFreepassTotalSeconds -= Time.smoothDeltaTime;

            if( WeekFreepassTotalSeconds <= 0 )
            {
                WeekFreepassTotalSeconds = 0;
                LeftWeekFreepass = false;
                LeftWeekFreepassTime = "0";
            }
        }
    }

    public void SetTodayMissionTime()
    {
    }

    /// <summary>
    /// Needs MainRootScript from Start and the time strings already loaded; Convert.ToInt64 throws
    /// a FormatException if a string longer than two characters is not an integer.
    /// </summary>
    public void InitLeftFreepassTime()
    {
        // Skips empty strings and the "0" written on expiry.
        if( LeftTodayFreepassTime.Length > 2 )
        {
            long binaryTime = System.Convert.ToInt64( LeftTodayFreepassTime );
            System.DateTime pastTime = System.DateTime.FromBinary( binaryTime );

            System.DateTime CurTime = MainRootScript.CurrentDateTime;

            System.TimeSpan span = CurTime.Subtract( pastTime );

            double TotalSeconds = span.TotalSeconds;

            // Elapsed time is compared with one day (86400 s): a pass started 6 hours ago gives
            // 21600 s, a ratio of 0.25, so it stays active with 64800 s left.
            double tempSec = TotalSeconds / ( 24 * 3600 );

            if( tempSec >= 1 )
            {
                // timeout.. false
                LeftTodayFreepass = false;
            }
            else
            {
                LeftTodayFreepass = true;
                TodayFreepassTotalSeconds = ( 24 * 3600 ) - TotalSeconds;
            }
        }

        if( LeftWeekFreepassTime.Length > 2 )
        {
            long binaryTime = System.Convert.ToInt64( LeftWeekFreepassTime );
            System.DateTime pastTime = System.DateTime.FromBinary( binaryTime );

            System.DateTime CurTime = MainRootScript.CurrentDateTime;

            System.TimeSpan span = CurTime.Subtract( pastTime );

            double TotalSeconds = span.TotalSeconds;

            // Same as the daily pass with a week of 604800 s: 2 days elapsed (172800 s) leaves
            // 432000 s.
            double tempSec = TotalSeconds / ( 24 * 3600 * 7 );

            if( tempSec >= 1 )
            {
                // timeout.. false
                LeftWeekFreepass = false;
            }
            else
            {
                LeftWeekFreepass = true;
                WeekFreepassTotalSeconds = ( 24 * 3600 * 7 ) - TotalSeconds;
            }
        }
    }

    /// <summary>
    /// Score for one clear: PuzzleScore times nCount, then the link row and the combo row each add
    /// AddScore and multiply by MultiplyScore, then the fever factor. For example PuzzleScore 10
    /// and nCount 3 give 30; link AddScore 5 and MultiplyScore 1.5 give 35, then 52 after
    /// truncation; a combo MultiplyScore of 0.5 is ignored; fever type 2 at 3.0 gives 156.
    /// </summary>
    public int GetEarnScore( int nPuzzleID, int nCombo, int nCount, int nLinkCount, bool bFever, int nFeverType )
    {
        // An unknown puzzle ID scores 0 and returns before the ship fields below are set.
        if( nPuzzleID >= ScoreTableScript.GenericDataList.Length )
        {
            return 0;
        }



        // puzzleScore * count
        int nTempScore = ScoreTableScript.GenericDataList[ nPuzzleID ].PuzzleScore;
        nTempScore *= nCount;


        // Link Add-Multiply
        int addValue = 0;
        float addPercent = 0.0f;

        // nLinkCount must be non-negative; counts past the end of the table reuse its last row.
        if( nLinkCount >= ScoreTableScript.LinkScoreList.Length )
        {
            addValue = ScoreTableScript.LinkScoreList[ ScoreTableScript.LinkScoreList.Length-1 ].AddScore;
            addPercent = ScoreTableScript.LinkScoreList[ ScoreTableScript.LinkScoreList.Length-1 ].MultiplyScore;
        }
        else
        {
            addValue = ScoreTableScript.LinkScoreList[ nLinkCount ].AddScore;
            addPercent = ScoreTableScript.LinkScoreList[ nLinkCount ].MultiplyScore;
        }

        if (addValue > 0)
        {
            nTempScore += addValue;
        }

        // A multiplier of 0.99 or less, including 0, leaves the score unchanged; a larger one
        // truncates the product to int.
        if (addPercent > 0.99f)
        {
            float fTempScore = nTempScore;
            fTempScore *= addPercent;

            nTempScore = (int)fTempScore;
        }



        // Combo Add-Multiply
        if( nCombo >= ScoreTableScript.ComboScoreList.Length )
        {
            // The combo row is chosen the same way, clamped to the last row, and is applied after
            // the link bonus.
            addValue = ScoreTableScript.ComboScoreList[ ScoreTableScript.ComboScoreList.Length-1 ].AddScore;
            addPercent = ScoreTableScript.ComboScoreList[ ScoreTableScript.ComboScoreList.Length-1 ].MultiplyScore;
        }
        else
        {
            addValue = ScoreTableScript.ComboScoreList[ nCombo ].AddScore;
            addPercent = ScoreTableScript.ComboScoreList[ nCombo ].MultiplyScore;
        }

        if (addValue > 0)
        {
            nTempScore += addValue;
        }

        if (addPercent > 0.99f)
        {
            float fTempScore = nTempScore;
            fTempScore *= addPercent;

            nTempScore = (int)fTempScore;
        }



        // Fever pang double & triple
        if( bFever )
        {
            // Fever types other than 1, 2 and 3 leave the score unmultiplied.
            switch( nFeverType )
            {
            case 1:
                {
                    float value = nTempScore;
                    value *= SingleFeverMultiply;

                    nTempScore = (int)value;
                }
                break;
            case 2:
                {
                    float value = nTempScore;
                    value *= DoubleFeverMultiply;

                    nTempScore = (int)value;
                }
                break;
            case 3:
                {
                    float value = nTempScore;
                    value *= TripleFeverMultiply;

                    nTempScore = (int)value;
                }
                break;
            }

            
        }



        // Ship setting
        ShipScript.bShipHit     = true;
        // Every clear with a valid puzzle ID also marks the ship as hit and slowed, with damage
        // equal to the cleared count, doubled in fever whatever the fever type.
        ShipScript.bShipSlow    = true;
        ShipScript.TakeDamage   = nCount;

        if( bFever )
        {
            ShipScript.TakeDamage *= 2.0f;
        }


        return nTempScore;
    }
    
	/// <summary>
	/// Reads BoomScore from the LinkScoreList row for nCount, clamped to the last row; unlike
	/// GetEarnScore, no combo or fever factor is applied.
	/// </summary>
	public int GetEarnBoomScore( int nCount )
	{
		int nTempScore = 0;
		
		
		if( nCount >= ScoreTableScript.LinkScoreList.Length )
		{
			nTempScore = ScoreTableScript.LinkScoreList[ ScoreTableScript.LinkScoreList.Length-1 ].BoomScore;
		}
		else
		{
			nTempScore = ScoreTableScript.LinkScoreList[ nCount ].BoomScore;
		}

		return nTempScore;
	}

	/// <summary>
	/// ComboDealy from the combo row for nCombo, clamped to the last row; nCombo must be
	/// non-negative.
	/// </summary>
	public float GetComboDealy( int nCombo )
	{
		float ComboDealy = 0;

		if( nCombo >= ScoreTableScript.ComboScoreList.Length )
        {
            ComboDealy = ScoreTableScript.ComboScoreList[ ScoreTableScript.ComboScoreList.Length-1 ].ComboDealy;
        }
        else
        {
            ComboDealy = ScoreTableScript.ComboScoreList[ nCombo ].ComboDealy;
        }
		
		return ComboDealy;
	}
    /////////////////////////////////////////////
    // user level status
    /////////////////////////////////////////////

    public int CurrentLevelExp()
    {
		// The level is used directly as an index, so LevelExpList needs a row for every reachable
		// level.
		int Level = MainRootScript.CurrentLevel;
        int tempExp = ScoreTableScript.LevelExpList[ Level ].LevelExp;

        return tempExp;
    }

    // Level pang Exp bonus per %
    public float CurrentLevelExpBonus()
    {
		int Level = MainRootScript.CurrentLevel;
		float tempBonus = ScoreTableScript.LevelExpList[ Level ].PercentBonus;

        return tempBonus;
    }

	/// <summary>
	/// Looks up the row for whatever level the caller passes, with no bounds check.
	/// </summary>
	public int PrevLevelExp( int nLevel )
    {
		int tempExp = ScoreTableScript.LevelExpList[ nLevel ].LevelExp;
		
		return tempExp;
	}
	
	/// <summary>
	/// Sum of the LevelExp entries for the current and the previous level, so CurrentLevel must be
	/// at least 1.
	/// </summary>
	public int OneLevelAddExp()
	{
		int Level = MainRootScript.CurrentLevel;
		int addExp = ScoreTableScript.LevelExpList[ Level ].LevelExp + ScoreTableScript.LevelExpList[ Level-1 ].LevelExp;
		
		return addExp;
	}

    /// <summary>
    /// Each bonus is taken from the raw score and the bonuses are summed, so they add rather than
    /// compound: score 10000 with PercentBonus 0.05 and the ScorePlus booster gives 10000 + 500 +
    /// 1000 = 11500 plus the caviar share. The booster comes from UIItemSelect, not from this
    /// class's GameBoosterType field.
    /// </summary>
    public int GetCurrentScore()
    {
        float TempScore = MainRootScript.CurrentScore;


        // Score percent bonus
        float rate = CurrentBonusPercent();
        float ScoreBonus = 0.0f;
        
        ScoreBonus += TempScore * rate;

        
        // Item Caviar Bonus
        ScoreBonus += TempScore * CaviarScript.GetCaviarAbility( CaviarAbility.ScoreBonus, 1.0f/100.0f );


        // item ( Score Plus )
        if( UIItemSelectScript.GameBoosterType == UIItemSelect.BoosterType.ScorePlus )
        {
            // A further 10% of the raw score, on top of the level and caviar bonus above.
            ScoreBonus += TempScore * 0.1f;
        }

       
        TempScore += ScoreBonus;

        return (int)TempScore;
    }

    /// <summary>
    /// The same PercentBonus that CurrentLevelExpBonus returns; GetCurrentScore multiplies the raw
    /// score by it directly.
    /// </summary>
    public float CurrentBonusPercent()
    {
		float tempBonus = ScoreTableScript.LevelExpList[ MainRootScript.CurrentLevel ].PercentBonus;
		
		return tempBonus;
	}

    /// <summary>
    /// Base exp is score times 0.001; any positive amount below 40 is raised to 40 and zero stays
    /// zero. The base is then capped by level band (below 15: 300, below 30: 600, below 40: 1000,
    /// otherwise 2500) before bonuses, so a bonus can push the result past the cap: score 500000 at
    /// level 10 gives 500, capped to 300, and ExpPlus makes 600.
    /// </summary>
    public int GetAddExp()
    {
        int TempScore = MainRootScript.CurrentScore;
        float TempExp = TempScore * 0.001f;

		if( TempExp > 0 && TempExp < 40 )
		{
			TempExp = 40;
		}
		
		if (MainRootScript.CurrentLevel < 15)
        {
            if (TempExp >= 300)
            {
                TempExp = 300;
            }
        }
        else if (MainRootScript.CurrentLevel < 30)
        {
            if (TempExp >= 600)
            {
                TempExp = 600;
            }
        }
        else if (MainRootScript.CurrentLevel < 40)
        {
            if (TempExp >= 1000)
            {
                TempExp = 1000;
            }
        }
        else
        {
            if (TempExp >= 2500)
            {
                TempExp = 2500;
            }
        }


        // Both bonuses are taken from the capped base, not from each other.
        float ExpBonus = 0.0f;

        // Caviar Get Exp ability
        ExpBonus += TempExp * CaviarScript.GetCaviarAbility( CaviarAbility.ExpBonus, 1.0f/100.0f );


        // item ( Exp Plus )
        if( UIItemSelectScript.GameBoosterType == UIItemSelect.BoosterType.ExpPlus )
        {
			// Adds the capped base again, doubling it, with the caviar share on top.
			ExpBonus += TempExp;
        }
        
			
		
		TempExp += ExpBonus;

		return (int)TempExp;
    }




    /// <summary>
    /// Gold earned this run, plus a caviar share of it, plus the same amount again with the
    /// GoldPlus booster; 300 gold with GoldPlus and no caviar gives 600.
    /// </summary>
    public int GetAddGold()
	{
		float TempGold = MainRootScript.EarnGold;

        float GoldBonus = 0.0f;
        
        // Caviar Get Gold ability
        GoldBonus += TempGold * CaviarScript.GetCaviarAbility( CaviarAbility.GoldBonus, 1.0f/100.0f );


        // item ( Gold Plus )
        if( UIItemSelectScript.GameBoosterType == UIItemSelect.BoosterType.GoldPlus )
        {
            GoldBonus += TempGold;
        }

        TempGold += GoldBonus;

        return (int)TempGold;
	}



    /////////////////////////////////////////////
    // upgrade property
    /////////////////////////////////////////////

    #region Property

	public float GetTimeIncrease()
    {
		// Upgrade slot 1 at its current level, scaled by 0.1, so a stored 15 yields 1.5.
		float TempValue = ScoreTableScript.UgradeList[1].DataList[ CurrentUpgradeLevel[1] ].UpgradeValue;
		TempValue *= 0.1f;
			
		return TempValue;
    }
    /// <summary>
    /// Each GetNext upgrade method returns 0 once the slot's level reaches 10 and otherwise reads
    /// the row one level up, so every upgrade row needs eleven entries, for levels 0 to 10.
    /// </summary>
    public float GetNextTimeIncrease()
    {
		if( CurrentUpgradeLevel[1] + 1 > 10 )
		{
			return 0;
		}
		
        float TempValue = ScoreTableScript.UgradeList[1].DataList[ CurrentUpgradeLevel[1]+1 ].UpgradeValue;
		TempValue *= 0.1f;
			
		return TempValue;
    }

	// One rink mant and swoosh rate.
    public int GetManyRinkRate()
    {
		// Upgrade slot 2, truncated to int.
		float TempValue = ScoreTableScript.UgradeList[2].DataList[ CurrentUpgradeLevel[2] ].UpgradeValue;

		return (int)TempValue;
    }
    public int GetNextManyRinkRate()
    {
		if( CurrentUpgradeLevel[2] + 1 > 10 )
		{
			return 0;
		}
		
        float TempValue = ScoreTableScript.UgradeList[2].DataList[ CurrentUpgradeLevel[2]+1 ].UpgradeValue;
        
		return (int)TempValue;
    }

    
    public float GetDecreaseChargeSec()
    {
        // Upgrade slot 0, used unscaled.
        float TempValue = ScoreTableScript.UgradeList[0].DataList[ CurrentUpgradeLevel[0] ].UpgradeValue;
		
		return TempValue;
    }
    public float GetNextDecreaseChargeSec()
    {
		if( CurrentUpgradeLevel[0] + 1 > 10 )
		{
			return 0;
		}
		
        float TempValue = ScoreTableScript.UgradeList[0].DataList[ CurrentUpgradeLevel[0]+1 ].UpgradeValue;
		
		return TempValue;
    }

    public float GetAddFeverTimeSec()
    {
        // Comes from the caviar ability, not from UgradeList; the scale argument here is 1, where
        // the bonus getters pass 1/100.
        return CaviarScript.GetCaviarAbility (CaviarAbility.FeverTime, 1.0f);
    }
    public float GetNextAddFeverTimeSec()
    {
        if (CurrentUpgradeLevel[4] + 1 > 10)
        {
            return 0;
        }

        // Reads upgrade slot 4, scaled by 0.1.
        float TempValue = ScoreTableScript.UgradeList[4].DataList[ CurrentUpgradeLevel[4]+1 ].UpgradeValue;
        TempValue *= 0.1f;

        return TempValue;
    }
    
    public float GetAddComboTimeSec()
    {
        // Upgrade slot 3, scaled by 0.1.
        float TempValue = ScoreTableScript.UgradeList[3].DataList[ CurrentUpgradeLevel[3] ].UpgradeValue;
        TempValue *= 0.1f;

        return TempValue;
    }
    public float GetNextAddComboTimeSec()
    {
        if( CurrentUpgradeLevel[3] + 1 > 10 )
        {
            return 0;
        }

        float TempValue = ScoreTableScript.UgradeList[3].DataList[ CurrentUpgradeLevel[3]+1 ].UpgradeValue;
        TempValue *= 0.1f;

        return TempValue;
    }

    public int GetGoldIncreaseRate()
    {
        // Upgrade slot 5, truncated to int.
        float TempValue = ScoreTableScript.UgradeList[5].DataList[ CurrentUpgradeLevel[5] ].UpgradeValue;

        return (int)TempValue;
    }
    public int GetNextGoldIncreaseRate()
    {
        if( CurrentUpgradeLevel[5] + 1 > 10 )
        {
            return 0;
        }

        float TempValue = ScoreTableScript.UgradeList[5].DataList[ CurrentUpgradeLevel[5]+1 ].UpgradeValue;

        return (int)TempValue;
    }

    public float GetLastPangIncreaseRate()
    {
        // Upgrade slot 6, used unscaled.
        float TempValue = ScoreTableScript.UgradeList[6].DataList[ CurrentUpgradeLevel[6] ].UpgradeValue;
        
        return TempValue;
    }
    public float GetNextLastPangIncreaseRate()
    {
        if( CurrentUpgradeLevel[6] + 1 > 10 )
        {
            return 0;
        }

        float TempValue = ScoreTableScript.UgradeList[6].DataList[CurrentUpgradeLevel[6]+1].UpgradeValue;

        return TempValue;
    }

    /// <summary>
    /// Gold for the next level of upgrade slot nState; returns 0 at the row's last entry, which is
    /// tested against the row length rather than the fixed limit of 10 used above.
    /// </summary>
    public int GetUpgradeStateNeedGold( int nState )
    {
		if( CurrentUpgradeLevel[nState]+1 >= ScoreTableScript.UgradeList[ nState ].DataList.Length )
		{
			return 0;
		}

        int nNeedGold = ScoreTableScript.UgradeList[ nState ].DataList[ CurrentUpgradeLevel[nState]+1 ].NeedGold;

        return nNeedGold;
    }

    #endregion
	
	
	
	public float GetWhale()
    {
        // Whale slots 0 to 3 each read WhaleList at the slot's level; their GetNext variants
        // return 0 once the level reaches 6, so those rows need entries for levels 0 to 6.
        float TempValue = ScoreTableScript.WhaleList[0].DataList[ CurrentWhaleLevel[0] ].WhaleValue;

        return TempValue;
    }
    public float GetNextWhale()
    {
        if( CurrentWhaleLevel[0] + 1 > 6 )
        {
            return 0;
        }

        float TempValue = ScoreTableScript.WhaleList[0].DataList[ CurrentWhaleLevel[0]+1 ].WhaleValue;

        return TempValue;
    }
	
	public int GetKillerWhale()
    {
        // WhaleValue is truncated to int for this slot.
        int TempValue = (int)ScoreTableScript.WhaleList[1].DataList[ CurrentWhaleLevel[1] ].WhaleValue;

        return TempValue;
    }
	public int GetNextKillerWhale()
    {
        if( CurrentWhaleLevel[1] + 1 > 6 )
        {
            return 0;
        }

        int TempValue = (int)ScoreTableScript.WhaleList[1].DataList[ CurrentWhaleLevel[1]+1 ].WhaleValue;

        return TempValue;
    }
	
	public float GetShark()
    {
        float TempValue = ScoreTableScript.WhaleList[2].DataList[ CurrentWhaleLevel[2] ].WhaleValue;

        return TempValue;
    }
	public float GetNextShark()
    {
        if( CurrentWhaleLevel[2] + 1 > 6 )
        {
            return 0;
        }

        float TempValue = ScoreTableScript.WhaleList[2].DataList[ CurrentWhaleLevel[2]+1 ].WhaleValue;

        return TempValue;
    }
	
	public float GetMantaRay()
    {
        float TempValue = ScoreTableScript.WhaleList[3].DataList[ CurrentWhaleLevel[3] ].WhaleValue;

        return TempValue;
    }
	public float GetNextMantaRay()
    {
        if( CurrentWhaleLevel[3] + 1 > 6 )
        {
            return 0;
        }

        float TempValue = ScoreTableScript.WhaleList[3].DataList[ CurrentWhaleLevel[3]+1 ].WhaleValue;

        return TempValue;
    }
	
	public string GetWhaleName( int nState )
    {
		// No bounds check on nState.
		string strWhaleName = ScoreTableScript.WhaleList[nState].strWhaleName;
		
		return strWhaleName;
	}
	
	public int GetWhaleStateNeedGold( int nState )
    {
		// A return of 0 covers both a whale already at its last row and a next row whose cost is
		// 0.
		if( CurrentWhaleLevel[nState]+1 >= ScoreTableScript.WhaleList[ nState ].DataList.Length )
		{
			return 0;
		}
		
		int nNeedGold = ScoreTableScript.WhaleList[ nState ].DataList[ CurrentWhaleLevel[nState]+1 ].NeedGold;
		
		return nNeedGold;
	}
	
	public int GetWhaleStateBuyType( int nState )
    {
		// BuyType of the next row, or 0 when the whale is at its last row.
		if( CurrentWhaleLevel[nState]+1 >= ScoreTableScript.WhaleList[ nState ].DataList.Length )
		{
			return 0;
		}
		
		int nBuyType = ScoreTableScript.WhaleList[ nState ].DataList[ CurrentWhaleLevel[nState]+1 ].BuyType;
		
		return nBuyType;
	}
	
	/// <summary>
	/// Acts only while CurrentWhaleLevel[nState] + 1 is below 2. It sets the next row's BuyType to
	/// 0 and overwrites its NeedGold with the per-slot amount, changing the table in place, so
	/// later GetWhaleStateNeedGold and GetWhaleStateBuyType calls return the new values.
	/// </summary>
	public void SetChangeWhaleBuyType( int nState )
    {
		if( CurrentWhaleLevel[nState]+1 >= 2 )
		{
			return;
		}
		
		ScoreTableScript.WhaleList[ nState ].DataList[ CurrentWhaleLevel[nState]+1 ].BuyType = 0;
		// Slots outside 0 to 4 keep the table's NeedGold.
		switch( nState )
		{
		case 0:
			ScoreTableScript.WhaleList[ nState ].DataList[ CurrentWhaleLevel[nState]+1 ].NeedGold = 0;
			break;
		case 1:
			ScoreTableScript.WhaleList[ nState ].DataList[ CurrentWhaleLevel[nState]+1 ].NeedGold = 5400;
			break;
		case 2:
			ScoreTableScript.WhaleList[ nState ].DataList[ CurrentWhaleLevel[nState]+1 ].NeedGold = 6800;
			break;
		case 3:
			ScoreTableScript.WhaleList[ nState ].DataList[ CurrentWhaleLevel[nState]+1 ].NeedGold = 8600;
			break;
		case 4:
			ScoreTableScript.WhaleList[ nState ].DataList[ CurrentWhaleLevel[nState]+1 ].NeedGold = 0;
			break;
		}
	}
	
	/// <summary>
	/// Updates the player's own entry, keyed by MainRootScript.UniqueName, in each table that
	/// contains it: TotalScore in the score and friend tables, HighScore in the honor table; a
	/// table without the key is skipped.
	/// </summary>
	public void SetUserScore( int nScore )
    {
		if( ScoreTableScript.dicScoreTableList.ContainsKey( MainRootScript.UniqueName ) )
		{
			stUserScoreTable Value = ScoreTableScript.dicScoreTableList[ MainRootScript.UniqueName ];
			Value.TotalScore = nScore;
		}
		
		if( ScoreTableScript.dicFriendTableList.ContainsKey( MainRootScript.UniqueName ) )
		{
			stUserScoreTable Value = ScoreTableScript.dicFriendTableList[ MainRootScript.UniqueName ];
			Value.TotalScore = nScore;
		}

		if( ScoreTableScript.dicHonorTableList.ContainsKey( MainRootScript.UniqueName ) )
		{
			stUserScoreTable Value = ScoreTableScript.dicHonorTableList[ MainRootScript.UniqueName ];
			Value.HighScore = nScore;
		}
	}

	/// <summary>
	/// Gold for attendance days 1 to 7; any other count gives 0. The count comes from the argument,
	/// not from AttendanceCount.
	/// </summary>
	public int EarnGoldbyAttendance( int nAttendanceCount )
    {
		int Gold = 0;
		switch(nAttendanceCount)
		{
		case 1:
			Gold = 200;
			break;
		case 2:
			Gold = 250;
			break;
		case 3:
			Gold = 2;
			break;
		case 4:
			Gold = 350;
			break;
		case 5:
			Gold = 400;
			break;
		case 6:
			Gold = 500;
			break;
		case 7:
			Gold = 5;
			break;
		}
			
		return Gold;
	}
	
#region UG property get set

	/// <summary>
	/// Each of these properties stores value XOR MainRootScript.KeyCode and applies the same XOR on
	/// read, which returns the original value while KeyCode is unchanged; if KeyCode changes after
	/// a set, the getter returns a different number.
	/// </summary>
	public int GiftCash1
	{
		get
		{
			int nValue = nGiftCash1 ^ MainRootScript.KeyCode;
			return nValue;
		}

		set
		{
			nGiftCash1 = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int GiftCash2
	{
		get
		{
			int nValue = nGiftCash2 ^ MainRootScript.KeyCode;
			return nValue;
		}

		set
		{
			nGiftCash2 = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int GiftCash3
	{
		get
		{
			int nValue = nGiftCash3 ^ MainRootScript.KeyCode;
			return nValue;
		}

		set
		{
			nGiftCash3 = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int GiftCash4
	{
		get
		{
			int nValue = nGiftCash4 ^ MainRootScript.KeyCode;
			return nValue;
		}

		set
		{
			nGiftCash4 = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int GiftCash5
	{
		get
		{
			int nValue = nGiftCash5 ^ MainRootScript.KeyCode;
			return nValue;
		}

		set
		{
			nGiftCash5 = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int GiftCash6
	{
		get
		{
			int nValue = nGiftCash6 ^ MainRootScript.KeyCode;
			return nValue;
		}

		set
		{
			nGiftCash6 = value ^ MainRootScript.KeyCode;
		}
	}
	
	
	public int AttendanceCount
	{
		get
		{
			int nValue = nAttendanceCount ^ MainRootScript.KeyCode;
			return nValue;
		}

		set
		{
			nAttendanceCount = value ^ MainRootScript.KeyCode;
		}
	}
	

#endregion
}
