/*
 * Holds serializable ship and stage pattern data, plus a component that spawns enemy ships stage
 * by stage. During the defense scene, a timer runs while the game is started, and each pattern
 * entry of the current stage spawns once its delay has passed; CurrentCreateShip records which
 * entries have spawned. When every entry has spawned and no tracked ship remains, the stage
 * advances. Ships are keyed by creation order in dicShipObject, and hit, slow and stop commands
 * target the key equal to DestroyShipCount, which is the oldest remaining ship when ships are
 * removed in creation order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

#region Ship data
/// <summary>
/// Per-type ship stats, looked up by ship ID in CreateShip; only Boss is read in this file.
/// </summary>
[System.Serializable]
public class GenericShipData
{
	public string	ShipName;
	public string		ShipSpriteName;
	public float		ShipHealth;
	public float		ShipSpeed;
	public int		ClearScore;
	public bool		Event;
	public bool		Boss;
}

/// <summary>
/// One stage, selected by CurrentShipStage as the index into ShipPatternDesign.
/// </summary>
[System.Serializable]
public class PatternData
{
	public string StageName;
	public int StageNumber;
	public PatternType[] PatternShip;
}

/// <summary>
/// One spawn: CreateDelay is compared with fCreateDeltaTime in seconds since the stage began, and
/// ShipValue is handed to the ship as fAddValue.
/// </summary>
[System.Serializable]
public class PatternType
{
	public int PatternShipID;
	public float ShipValue;
	public float CreateDelay;
}

[System.Serializable]
public class PatternDesignData
{
	public int PatternShip;
}

#endregion

public class ShipDataScript : MonoBehaviour {
	private		MainRoot		MainRootScript;
	private		PuzzleManager		PuzzleManagerScript;
	private		UIResult		UIResultScript;

	/// <summary>
	/// Raised through OnActiveDamageEventChanged with the damage amount.
	/// </summary>
	public delegate void DamageEventHandler(object sender, float damageValue);
	public event DamageEventHandler ActiveDamageEventChanged;

	public 		GameObject		ShipPrefab;
	public 		GameObject		BossPrefab;
	public 		GameObject		BossPrefab2;
	public 		PatternData[]	ShipPatternDesign;

	public		GenericShipData[]	ShipDataList;

	/// <summary>
	/// Key is the value of CreateShipCount when the ship was made; RemoveShip and Release take
	/// entries out.
	/// </summary>
	public Dictionary<int, GameObject> dicShipObject = new Dictionary<int, GameObject>();

	/// <summary>
	/// One flag per pattern entry of the current stage, set true once that entry has spawned.
	/// </summary>
	public 		bool[]		CurrentCreateShip;

	/// <summary>
	/// Seconds since the current stage began; it grows only while the game event is StartGame and
	/// is reset by SetNextStage.
	/// </summary>
	public		float			fCreateDeltaTime;

	public		int			DestroyShipCount;
	public		int			CreateShipCount;
	public		int			CurrentPatternType;
	public		int			CurrentPatternCount;
	public		int			CurrentShipStage;

	public		float		TakeDamage;

	public		bool		bShipHit;
	public		bool		bShipSlow;

	public		int			nTargetLink;

	public		List<int>	EarnTreasureList = new List<int>();
	public		int			nGameVictory = -1;

	public		bool		Stun;

	void Start()
	{
		PuzzleManagerScript = GameObject.Find("PuzzleManager").GetComponent<PuzzleManager>();

		UIResultScript = GameObject.Find("ResultGUI").GetComponent<UIResult>();
	}

	void Awake()
	{
		// Subscribing in Awake means the game event is heard even if it fires before Start runs.
		MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();
		MainRootScript.ActiveMainGameEventChanged += new MainRoot.MainGameEventHandler(Instance_ActiveMainGameEventChanged);
	}

	void Update () 
	{
		if(MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.DefenseGameScene)
		{
			// 적함선 생성 
			if(MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame)
				fCreateDeltaTime += Time.smoothDeltaTime;

			// Example: with delays 0, 2 and 5, at a timer of 2.1 the first two entries spawn, each
			// exactly once because of its flag.
			for(int i = 0; i < CurrentCreateShip.Length; i++)
			{
				float lDelay = ShipPatternDesign[CurrentShipStage].PatternShip[i].CreateDelay;
				if(fCreateDeltaTime >= lDelay && !CurrentCreateShip[i])
				{
					CreateShip(ShipPatternDesign[CurrentShipStage].PatternShip[i].PatternShipID,
								ShipPatternDesign[CurrentShipStage].PatternShip[i].ShipValue);
					CurrentCreateShip[i] = true;
				}
			}

			// The stage counts as finished only when no tracked ship remains and every entry has
			// spawned.
			bool lCreateCheck = true;

			if(dicShipObject.Count > 0 )
				lCreateCheck = false;

			for(int i = 0; i < CurrentCreateShip.Length; i++)
			{
				if(!CurrentCreateShip[i])
				{
					lCreateCheck = false;
					break;
				}
			}
			
			if(lCreateCheck)
			{
				SetNextStage();

				// Reaching stage 2 reports achievement 1; reaching stage 1 reports none.
				if(1 < CurrentShipStage)
				{
					GooglePlus.mThis.Achievement(CurrentShipStage-1);
				}
			}
		}
	}

	/// <summary>
	/// StartGame clears the treasure list; EndGame copies the reached stage and the destroyed count
	/// to the result screen.
	/// </summary>
	private void Instance_ActiveMainGameEventChanged(object sender, MainRoot.MainGameEventChangeReason reason)
	{
		switch(reason)
		{		
		case MainRoot.MainGameEventChangeReason.StartGame:		
			EarnTreasureList.Clear();
			
			break;
		case MainRoot.MainGameEventChangeReason.EndGame:
			UIResultScript.ResultShipLevel		= CurrentShipStage;
			UIResultScript.DestroyShipCount		= DestroyShipCount;
			break;
		default:
			break;
		}
	}

	public void Release()
	{
		CurrentShipStage = 0;
		CreateShipCount = 0;
		DestroyShipCount = 0;
		nGameVictory = -1;

		GameObject ParentPuzzle = GameObject.Find("ParentPuzzle");
		if(ParentPuzzle != null)
		{
			InGameEffect ParentInGameEffect = ParentPuzzle.GetComponentInChildren<InGameEffect>();
			if(ParentInGameEffect != null)
			{
				ParentInGameEffect.Release();
			}
		}

		// One flag per pattern entry of the first stage, where the next round starts.
		CurrentCreateShip = new bool[ShipPatternDesign[CurrentShipStage].PatternShip.Length];
		for (int i = 0; i < CurrentCreateShip.Length; i++)
		{
			CurrentCreateShip[i] = false;
		}

		// Destroys leftover ships before the dictionary is emptied, so none stay in the scene
		// untracked.
		foreach (KeyValuePair<int, GameObject> entry in dicShipObject)
		{
			if(entry.Value != null)
			{
				Destroy(entry.Value);
			}
		}
		dicShipObject.Clear();
	}

	public void CreateShip(int ShipID, float fValue)
	{
		GameObject ShipParentObject = GameObject.Find("ShipPrefabObject");
		if(ShipDataList[ShipID].Boss)
		{
			GameObject ShipObject = null;

			// ID 19 uses BossPrefab2; every other boss ID uses BossPrefab.
			if(ShipID == 9)
				ShipObject = (GameObject)Instantiate(BossPrefab);
			else if(ShipID == 19)
				ShipObject = (GameObject)Instantiate(BossPrefab2);
			else
				ShipObject = (GameObject)Instantiate(BossPrefab);

			ShipObject.transform.parent = ShipParentObject.transform;
			ShipObject.transform.localPosition = Vector3.zero;
			Vector3 tempScale = ShipObject.transform.localScale;
			// Boss width and height are tripled, depth is forced to 1, and the boss is turned 180
			// degrees about the Y axis.
			tempScale.x *= 3.0f;
			tempScale.y *= 3.0f;
			tempScale.z = 1.0f;
			ShipObject.transform.localScale = tempScale;
			ShipObject.transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));

			GameShipScript CurrentGameShipScript = ShipObject.GetComponent<GameShipScript>();
			CurrentGameShipScript.nShipLevel = CreateShipCount;
			CurrentGameShipScript.nShipType = ShipID;
			CurrentGameShipScript.fAddValue = fValue;
			
			// If the key is already taken, the object still exists but is not stored and the
			// counter does not advance.
			if(!dicShipObject.ContainsKey(CreateShipCount))
			{
				dicShipObject.Add(CreateShipCount, ShipObject);
				CreateShipCount ++;
			}
		}
		else
		{
			GameObject ShipObject = (GameObject)Instantiate(ShipPrefab);
			ShipObject.transform.parent = ShipParentObject.transform;
			ShipObject.transform.localScale = Vector3.one;
			ShipObject.transform.localPosition = Vector3.zero;

			GameShipScript CurrentGameShipScript = ShipObject.GetComponent<GameShipScript>();
			CurrentGameShipScript.nShipLevel = CreateShipCount;
			CurrentGameShipScript.nShipType = ShipID;
			CurrentGameShipScript.fAddValue = fValue;

			if(!dicShipObject.ContainsKey(CreateShipCount))
			{
				dicShipObject.Add(CreateShipCount, ShipObject);
				CreateShipCount ++;
			}
		}
	}

	public void SetNextStage()
	{
		// The timer restarts at zero so the next stage's delays are measured from now.
		fCreateDeltaTime = 0.0f;
		CurrentShipStage ++;
		CurrentPatternCount = ShipPatternDesign[CurrentShipStage].PatternShip.Length;
		CurrentCreateShip = new bool[CurrentPatternCount];
		for(int i = 0; i <CurrentCreateShip.Length; i++)
		{
			CurrentCreateShip[i] = false;
		}
	}

	public void RemoveShip(int nCurrentLevel)
	{
		if(dicShipObject.ContainsKey(nCurrentLevel))	
		{
			// 정보가 남아 있으면 
			GameShipScript CurrentShipScript = dicShipObject[nCurrentLevel].GetComponent<GameShipScript>();

			// DestroyShipCount advances with every removal, which moves the key that the stop,
			// slow, hit and position methods target.
			Destroy(dicShipObject[nCurrentLevel]);
			dicShipObject[nCurrentLevel] = null;
			dicShipObject.Remove(nCurrentLevel);
			DestroyShipCount++;				
		}
	}

	public void BackwardShip()
	{

	}

	public void StopShip()
	{
		if(dicShipObject.Count > 0)
		{
			GameShipScript CurrentShipScript = dicShipObject[DestroyShipCount].GetComponent<GameShipScript>();
			// Stun is one shared toggle, so each call flips it and passes the new state to the
			// target ship.
			Stun = !Stun;
			CurrentShipScript.SetStun(0, Stun);
			// Bosses are halted through SetStop; other ships have their movement flag flipped.
			if(CurrentShipScript.bBoss)
			{
				CurrentShipScript.SetStop();
			}
			else
			{
				CurrentShipScript.bMove = !CurrentShipScript.bMove;
			}
		}
	}

	public void SlowShip(float fSlow, bool bItem)
	{
		if (dicShipObject.Count > 0)
		{
			// 적함선 정보를 가지고 옴 
			GameShipScript CurrentShipScript = dicShipObject[DestroyShipCount].GetComponent<GameShipScript>();
			CurrentShipScript.SetSlow(fSlow, bItem);
		}
	}

	public void ShipHit(float fDamage)
	{
		if (dicShipObject.Count > 0)
		{
			// 적함선 정보를 가지고 옴 
			GameShipScript CurrentShipScript = dicShipObject[DestroyShipCount].GetComponent<GameShipScript>();
			CurrentShipScript.HitShip(fDamage);
		}
	}

	public Vector3 GetShipPosition()
	{
		GameShipScript CurrentShipScript = dicShipObject[DestroyShipCount].GetComponent<GameShipScript>();
		// Gives the local position of the target ship's MainShipObject.
		return CurrentShipScript.MainShipObject.transform.localPosition;
	}

	public void OnHitDamage(float fDamage)
	{
		OnActiveDamageEventChanged(fDamage);
	}

	public void OnActiveDamageEventChanged(float fDamage)
	{
		// The null check skips raising the event when nothing has subscribed.
		if (ActiveDamageEventChanged != null)
			ActiveDamageEventChanged(this, fDamage);
	}
}
