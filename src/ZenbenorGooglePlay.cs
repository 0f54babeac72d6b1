/*
 * Connects the game to Google Play Games: after a delay it activates the platform and signs the
 * player in. It then unlocks score-tier achievements, opens the achievements screen and loads
 * saved state into a listener, and mThis exposes the running component to other scripts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GooglePlus : MonoBehaviour
{
    private static GooglePlus sInstance = new GooglePlus();
    private const float FontSizeMult = 0.05f;
    public static GooglePlus mThis;

    bool mWaitingForAuth;

    /// <summary>
    /// Maps an achievement id to a step count; Authenticate flushes it and then empties it.
    /// </summary>
    Dictionary<string, int> mPendingIncrements = new Dictionary<string, int>();

    string mStatusText = "Ready.";


    private UserListener mUserListener = new UserListener();

    /// <summary>
    /// Achievement ids in tier order; Achievement(n) unlocks the first n.
    /// </summary>
    private string[] AdvancedNameList = new string[] 
    {
	   "ACHIEVEMENT_ID_01",
	   "ACHIEVEMENT_ID_02",
	   "ACHIEVEMENT_ID_03",
       "ACHIEVEMENT_ID_04",
       "ACHIEVEMENT_ID_05",
       "ACHIEVEMENT_ID_06",
       "ACHIEVEMENT_ID_07",
       "ACHIEVEMENT_ID_08",
       "ACHIEVEMENT_ID_09",
       "ACHIEVEMENT_ID_10",
       "ACHIEVEMENT_ID_11",
       "ACHIEVEMENT_ID_12",
       "ACHIEVEMENT_ID_13",
       "ACHIEVEMENT_ID_14",
       "ACHIEVEMENT_ID_15",
       "ACHIEVEMENT_ID_16",
       "ACHIEVEMENT_ID_17",
       "ACHIEVEMENT_ID_18",
       "ACHIEVEMENT_ID_19",
       "ACHIEVEMENT_ID_20"
    };
    /// <summary>
    /// Waits 3 seconds before activating the Play Games platform and authenticating; the result is
    /// only logged.
    /// </summary>
    IEnumerator Start()
    {
        mThis = this;
        yield return new WaitForSeconds(3);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("구글 게임 서비스 로그인 성공");
            }
            else
            {
                Debug.Log("구글 게임 서비스 로그인 실패");
            }
        });
    }

    void OnShowLeaderboardUI()
    {
    
    }

    public void ShowAchievementboardUI() 
    {
        ((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
    }

    /// <summary>
    /// Picks the highest tier the score exceeds: 35000 gives 3, and 10000 or less unlocks nothing.
    /// </summary>
    public void SaveHighScore(int Score) 
    {
        if (Score > 50000)
		{
			Achievement(5);
		}
        else if (Score > 40000)
        {
            Achievement(4);
        }
        else if (Score > 30000)
        {
            Achievement(3);
        }
        else if (Score > 20000)
        {
            Achievement(2);
        }
        else if (Score > 10000)
        {
            Achievement(1);
        }
    }

   
    /// <summary>
    /// Loads cloud save slot 1, with results delivered to UserListener.
    /// </summary>
    public void LoadScore() 
    {
        ((PlayGamesPlatform)Social.Active).LoadState(1, mUserListener);
    }
    /// <summary>
    /// Reports 100 percent progress for the ids at positions 0 to num minus 1, so num must not
    /// exceed the 20 ids listed.
    /// </summary>
    public void Achievement(int num)
    {
        for (int count = 0; count < num; count++)
        {
            ((PlayGamesPlatform)Social.Active).ReportProgress(AdvancedNameList[count], 100, (bool success) =>
            {
                if (success)
                {

                }
            });

            GooglePlayGames.BasicApi.Multiplayer.IRealTimeMultiplayerClient Rt = ((PlayGamesPlatform)Social.Active).RealTime;
        }
    }
    void Authenticate()
    {
        foreach (string ach in mPendingIncrements.Keys)
        {
            PlayGamesPlatform pp = (PlayGamesPlatform)Social.Active;
            pp.IncrementAchievement(ach, mPendingIncrements[ach], (bool success) =>
            {
                // handle success or failure
            });
        }
        // Clear runs after the loop because removing keys while enumerating them would throw.
        mPendingIncrements.Clear();
    }
}

/// <summary>
/// Receives saved-state callbacks; on a conflict the local data is kept over the server copy.
/// </summary>
class UserListener : OnStateLoadedListener
{
    public UserListener()
    {
        
    }

    public void OnStateLoaded(bool success, int slot, byte[] data)
    {
        if (success)
        {

        }
    }

    public byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData)
    {
        return localData;
    }

    public void OnStateSaved(bool success, int slot)
    {
        if (success)
        {

        }
    }
}
