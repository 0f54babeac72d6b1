using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The puzzle round. Builds the board when a game scene starts and clears it on the lobby, takes
/// the pointer and builds a chain of same-kind neighbours, scores and pops the chain, refills the
/// holes with falling tiles, and runs the items, fever, pets, the last save and the defense hooks.
/// Tile ids are numbered column by column: id = column * PuzzleHeight + row, row 0 at the top.
/// </summary>
public class PuzzleManager : MonoBehaviour
{
	public enum PuzzleDirection
	{
		TopLeft, Left, BottomLeft, Bottom, BottomRight, Right, TopRight, Top, Center
	}

	MainRoot MainRootScript;
	GameDataManager GameDataManagerScript;
	UIMainGame UIMainGameScript;
	UIItemSelect UIItemSelectScript;
	GameItemDataSettings ItemDataScript;
	ShipDataScript ShipScript;
	GUISound GUISoundScript;
	GUIExtraSound GUIExtraSoundScript;
	GUIVoiceSound GUIVoiceSoundScript;
	DrawPuzzleLine DrawPuzzleLineScript;
	GameObject ParentPuzzle;

	public int PuzzleWidth = 6;
	public int PuzzleHeight = 7;

	/// <summary>
	/// Prefabs: the tile (GamePuzzleScript), the flying gold/time/star/damage effect
	/// (PuzzleItemEffectScript) and the fever jellyfish.
	/// </summary>
	public GameObject PuzzlePrefab;
	public GameObject PuzzleItemEffectPrefab;
	public GameObject JellyfishPrefab;

	/// <summary>
	/// Board layout in ParentPuzzle's local space, which is the NGUI screen space: 720 x 1280 with
	/// 1 unit per pixel and the origin at the screen centre (the HUD's fixed positions, such as the
	/// fever stars at y 374 / -340 and the pets' rows, are in the same space). PuzzleStartPosition
	/// is the centre of cell (0,0), the top-left one; columns go right and rows go down by
	/// PuzzleSize.
	/// </summary>
	public Vector3 PuzzleStartPosition = new Vector3(-240.0f, 288.0f, 0.0f);
	public float PuzzleSize = 96.0f;
	/// <summary>
	/// A cell takes the pointer only within this distance of its centre, so a diagonal drag does
	/// not catch the side neighbours on the way.
	/// </summary>
	public float PuzzleTouchRadius = 44.0f;

	/// <summary>
	/// Number of basic kinds: PuzzleEnum members 0 to 5 are spawned at random.
	/// </summary>
	public int BasicPuzzleCount = 6;
	public int LinkMinCount = 3;
	public int FeverStartCount = 5;
	public float PuzzleDestroyDealy = 0.05f;
	public float PuzzleRefillDealy = 0.1f;
	public float HintDealySec = 5.0f;
	public float PuzzleFreezeTime = 5.0f;
	public float PuzzleShakeTime = 3.0f;
	public float LastSaveEndDealy = 1.0f;
	public int GoldItemChance = 3;
	public int GoldItemValue = 10;
	public int TimeItemChance = 5;
	public int DoubleScoreChance = 5;
	public int UrchinGoldValue = 50;
	public Vector3 TimeItemPosition = new Vector3(0.0f, 560.0f, -2.0f);

	[HideInInspector] public Vector3[,] vecPuzzleLinePosition = new Vector3[6, 7];
	[HideInInspector] public Dictionary<int, GameObject> dicPuzzleObject = new Dictionary<int, GameObject>();

	[HideInInspector] public bool bSortEnd, bBoomItem, bBoomNext, bWhistleItem, bWhistleNext, bWhistleSound;
	[HideInInspector] public bool bFever, bFeverItem, bFeverWhale, bCreateJellyfish, bDestroyRelease;
	[HideInInspector] public bool bSharkReturn, bLastShark, bWarningShip;
	[HideInInspector] public int nFeverType, nGameVictory;
	[HideInInspector] public float fJellyfishCreateSec, fSkillDelaySec;

	// Current chain: position ids in drawing order, and the kind it matches (-1 while it holds
	// only double-score jokers).
	List<int> lstSelectedPosition = new List<int>();
	int nSelectedPuzzleID = -1;
	bool bSelectPuzzle = false;

	int nComboCount = 0;
	float fComboDealySec = 0;
	bool bComboStart = false;
	int nBoomScore = 0;
	bool bCreateUrchin = false;

	float fDestroyReleaseSec = 0;
	float fFallDownSec = 0;
	bool bFallDownCheck = false;

	// Frame each tile was made on. A tile runs Start on the next frame, and until then its
	// sprites are not found, so it is left alone (IsCreatePuzzle).
	Dictionary<GameObject, int> dicCreateFrame = new Dictionary<GameObject, int>();
	List<GameObject> lstPetSelectPuzzle = new List<GameObject>();
	List<GameObject> lstHintPuzzle = new List<GameObject>();
	List<GameObject> lstJellyfish = new List<GameObject>();

	bool bHintItem, bTimeItem, bDoubleScoreItem, bLineupItem, bLinkPlus;
	float fHintSec = 0;
	int nShellCreateChance = 0;
	int nManyLinkChance = 0;

	bool bLastSave = false;
	bool bLastBoom = false;
	bool bLastSaveEnd = false;
	float fLastSaveEndSec = 0;

	bool bWhistleSoundPlay = false;

	bool bPetSkill = false;
	int nPetSkillType = 0;
	float fPetSkillSec = 0;

	void Awake()
	{
		// Subscribed in Awake, like ShipDataScript, so no scene event is missed before Start.
		MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();
		MainRootScript.ActiveSceneEventChanged += Instance_ActiveSceneEventChanged;
		MainRootScript.ActiveMainGameEventChanged += Instance_ActiveMainGameEventChanged;
	}

	void Start()
	{
		GameDataManagerScript = GameObject.Find("GameDataManager").GetComponent<GameDataManager>();
		UIMainGameScript = GameObject.Find("MainGameGUI").GetComponent<UIMainGame>();
		UIItemSelectScript = GameObject.Find("ItemSelectGUI").GetComponent<UIItemSelect>();
		ItemDataScript = GameObject.Find("ItemDataSettings").GetComponent<GameItemDataSettings>();
		ShipScript = GameObject.Find("ShipDataSettings").GetComponent<ShipDataScript>();
		GUISoundScript = GameObject.Find("GUISound").GetComponent<GUISound>();
		GUIExtraSoundScript = GameObject.Find("GUIExtraSound").GetComponent<GUIExtraSound>();
		GUIVoiceSoundScript = GameObject.Find("GUIVoiceSound").GetComponent<GUIVoiceSound>();
		ParentPuzzle = GameObject.Find("ParentPuzzle");
		DrawPuzzleLineScript = GameObject.Find("PuzzleLine").GetComponent<DrawPuzzleLine>();
	}

	void Instance_ActiveSceneEventChanged(object sender, MainRoot.SceneEventChangeReason reason)
	{
		switch (reason)
		{
		case MainRoot.SceneEventChangeReason.MainGameScene:
			SetPuzzleBoard();
			break;
		case MainRoot.SceneEventChangeReason.DefenseGameScene:
			SetPuzzleBoard();
			// A defense round runs until the boss clock, a ship or a bomb sets this back to 0.
			nGameVictory = 1;
			break;
		case MainRoot.SceneEventChangeReason.StartMenuScene:
			DestroyPuzzleBoard();
			// The ships left from a defense round go, and the next one starts at the first stage.
			ShipScript.Release();
			break;
		}
	}

	void Instance_ActiveMainGameEventChanged(object sender, MainRoot.MainGameEventChangeReason reason)
	{
		if (reason == MainRoot.MainGameEventChangeReason.StartGame)
		{
			// The line-up item sorts the board once when play starts.
			if (bLineupItem == true)
			{
				bLineupItem = false;
				CreateItemWhistle();
			}
		}
		else
		{
			// Input is taken only while the game runs; a chain being drawn is dropped.
			CancelSelectPuzzle();
		}
	}

	//---------------------------------------------------------------------
	// Board
	//---------------------------------------------------------------------

	/// <summary>
	/// Resets the round state, reads the selected items and boosters and drops a full board in
	/// from above (in defense the tiles are put straight on their cells).
	/// </summary>
	void SetPuzzleBoard()
	{
		DestroyPuzzleBoard();

		bSortEnd = false;
		bBoomItem = false;
		bBoomNext = false;
		bWhistleItem = false;
		bWhistleNext = false;
		bWhistleSound = false;
		bFever = false;
		bFeverItem = false;
		bFeverWhale = false;
		bCreateJellyfish = false;
		bDestroyRelease = false;
		bSharkReturn = false;
		bLastShark = false;
		bWarningShip = false;
		nFeverType = 0;
		nGameVictory = 0;
		fJellyfishCreateSec = 0;
		fSkillDelaySec = 0;

		nComboCount = 0;
		fComboDealySec = 0;
		bComboStart = false;
		nBoomScore = 0;
		bCreateUrchin = false;
		fHintSec = 0;
		bLastSave = false;
		bLastBoom = false;
		bLastSaveEnd = false;
		bPetSkill = false;

		SetItemSelect();

		vecPuzzleLinePosition = new Vector3[PuzzleWidth, PuzzleHeight];
		for (int i = 0; i < PuzzleWidth; i++)
		{
			for (int j = 0; j < PuzzleHeight; j++)
			{
				vecPuzzleLinePosition[i, j] = GetLinePosition(i * PuzzleHeight + j);
			}
		}

		// Each column is filled from the bottom up, so the many-link chance can copy the tile below.
		Vector3 vecFallHeight = new Vector3(0.0f, PuzzleSize * PuzzleHeight, 0.0f);
		for (int n = 0; n < PuzzleWidth * PuzzleHeight; n++)
		{
			int i = (n / PuzzleHeight) * PuzzleHeight + PuzzleHeight - 1 - n % PuzzleHeight;
			if (MainRootScript.bDefenseMode == true)
			{
				CreatePuzzle(i, GetRandomPuzzleID(i), GetPuzzlePosition(i));
			}
			else
			{
				GameObject PuzzleObject = CreatePuzzle(i, GetRandomPuzzleID(i), GetPuzzlePosition(i) + vecFallHeight);
				PuzzleObject.GetComponent<GamePuzzleScript>().UpdateFallDown(i, GetPuzzlePosition(i));
			}
		}

		// UIMainGame waits for the board to land before it shows the help page.
		bFallDownCheck = true;
		fFallDownSec = vecFallHeight.y / PuzzlePrefab.GetComponent<GamePuzzleScript>().FallDownSpeed + 0.4f;
	}

	void DestroyPuzzleBoard()
	{
		CancelSelectPuzzle();

		// Tiles remove themselves on the lobby event; this also covers tiles that have not
		// started yet. Destroy is safe twice.
		foreach (KeyValuePair<int, GameObject> entry in dicPuzzleObject)
		{
			if (entry.Value != null)
			{
				Destroy(entry.Value);
			}
		}
		dicPuzzleObject.Clear();
		dicCreateFrame.Clear();
		lstPetSelectPuzzle.Clear();
		lstHintPuzzle.Clear();
		DestroyJellyfish();

		bDestroyRelease = false;
		bFallDownCheck = false;
	}

	/// <summary>
	/// Cell centre in ParentPuzzle's (and the line's) local space.
	/// </summary>
	Vector3 GetPuzzlePosition(int nPositionID)
	{
		int nColumn = nPositionID / PuzzleHeight;
		int nRow = nPositionID % PuzzleHeight;
		return new Vector3(PuzzleStartPosition.x + nColumn * PuzzleSize, PuzzleStartPosition.y - nRow * PuzzleSize, 0.0f);
	}

	/// <summary>
	/// Cell centre in the line's local space. DrawPuzzleLine takes the pointer in screen pixels
	/// through its InverseTransformPoint, so the cell's screen point goes the same way.
	/// </summary>
	Vector3 GetLinePosition(int nPositionID)
	{
		Vector3 vecScreen = GetPuzzlePosition(nPositionID) + new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f);
		return DrawPuzzleLineScript.transform.InverseTransformPoint(vecScreen);
	}

	/// <summary>
	/// Screen to cell. Input.mousePosition is in screen pixels (720 x 1280, origin bottom-left);
	/// taking half the screen size off gives the board space above. The nearest cell centre is
	/// taken, and only within PuzzleTouchRadius of it. Returns -1 off the board. With the default
	/// layout the centre of cell (column c, row r) is at screen pixel (120 + 96c, 928 - 96r).
	/// </summary>
	int GetScreenPosition2PuzzleID(Vector3 vecScreen)
	{
		Vector3 vecLocal = vecScreen - new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f);
		int nColumn = Mathf.FloorToInt((vecLocal.x - PuzzleStartPosition.x) / PuzzleSize + 0.5f);
		int nRow = Mathf.FloorToInt((PuzzleStartPosition.y - vecLocal.y) / PuzzleSize + 0.5f);

		if (nColumn < 0 || nColumn >= PuzzleWidth || nRow < 0 || nRow >= PuzzleHeight)
		{
			return -1;
		}

		int nPositionID = nColumn * PuzzleHeight + nRow;
		Vector3 vecCenter = GetPuzzlePosition(nPositionID);
		vecLocal.z = 0.0f;
		if (Vector3.Distance(vecLocal, vecCenter) > PuzzleTouchRadius)
		{
			return -1;
		}
		return nPositionID;
	}

	GameObject CreatePuzzle(int nPositionID, int nPuzzleID, Vector3 vecStartPosition)
	{
		GameObject PuzzleObject = (GameObject)Instantiate(PuzzlePrefab);
		PuzzleObject.transform.parent = ParentPuzzle.transform;
		PuzzleObject.transform.localPosition = vecStartPosition;
		PuzzleObject.transform.localScale = Vector3.one;

		// These fields are read by the tile's Start, which runs on the next frame.
		GamePuzzleScript PuzzleScript = PuzzleObject.GetComponent<GamePuzzleScript>();
		PuzzleScript.PuzzleID = nPuzzleID;
		PuzzleScript.PositionID = nPositionID;
		PuzzleScript.PrevPositionID = nPositionID;
		PuzzleScript.vcLastPositon = GetPuzzlePosition(nPositionID);
		PuzzleScript.FeverTime = bFever;

		if (nPuzzleID < BasicPuzzleCount)
		{
			int nTimeChance = nShellCreateChance;
			if (bTimeItem == true)
			{
				nTimeChance += TimeItemChance;
			}

			if (Random.Range(0, 100) < nTimeChance)
			{
				PuzzleScript.TimeItem = true;
			}
			else if (Random.Range(0, 100) < GoldItemChance)
			{
				PuzzleScript.GoldItem = true;
			}
		}

		dicPuzzleObject[nPositionID] = PuzzleObject;
		dicCreateFrame[PuzzleObject] = Time.frameCount;
		return PuzzleObject;
	}

	bool IsCreatePuzzle(GameObject PuzzleObject)
	{
		int nFrame;
		return dicCreateFrame.TryGetValue(PuzzleObject, out nFrame) && nFrame >= Time.frameCount;
	}

	/// <summary>
	/// A basic kind at random. With the double-score item some tiles are jokers; with the many-link
	/// upgrade a new tile may copy the kind of the tile below it, which makes longer links.
	/// </summary>
	int GetRandomPuzzleID(int nPositionID)
	{
		if (bDoubleScoreItem == true && Random.Range(0, 100) < DoubleScoreChance)
		{
			return (int)PuzzleEnum.Puzzle_DoubleScore;
		}

		if (Random.Range(0, 100) < nManyLinkChance)
		{
			int nBelow = nPositionID + 1;
			if (nBelow % PuzzleHeight != 0 && dicPuzzleObject.ContainsKey(nBelow))
			{
				int nBelowID = dicPuzzleObject[nBelow].GetComponent<GamePuzzleScript>().PuzzleID;
				if (nBelowID < BasicPuzzleCount)
				{
					return nBelowID;
				}
			}
		}

		return Random.Range(0, BasicPuzzleCount);
	}

	/// <summary>
	/// Tiles of each column drop to the lowest free rows, then new tiles fall in from above the
	/// board into the rows left at the top.
	/// </summary>
	void RefillPuzzle()
	{
		DisableHintPuzzle();

		int nNewCount = 0;
		for (int i = 0; i < PuzzleWidth; i++)
		{
			int nTargetRow = PuzzleHeight - 1;
			for (int j = PuzzleHeight - 1; j >= 0; j--)
			{
				int nPositionID = i * PuzzleHeight + j;
				if (dicPuzzleObject.ContainsKey(nPositionID) == false)
				{
					continue;
				}

				if (nTargetRow != j)
				{
					int nNewPositionID = i * PuzzleHeight + nTargetRow;
					GameObject PuzzleObject = dicPuzzleObject[nPositionID];
					dicPuzzleObject.Remove(nPositionID);
					dicPuzzleObject[nNewPositionID] = PuzzleObject;
					PuzzleObject.GetComponent<GamePuzzleScript>().UpdateFallDown(nNewPositionID, GetPuzzlePosition(nNewPositionID));
				}
				nTargetRow--;
			}

			// Rows 0..nTargetRow are empty. The new tiles start stacked above the board in the
			// same order, so they land together.
			Vector3 vecFallHeight = new Vector3(0.0f, PuzzleSize * (nTargetRow + 1), 0.0f);
			for (int j = nTargetRow; j >= 0; j--)
			{
				int nPositionID = i * PuzzleHeight + j;
				GameObject PuzzleObject = CreatePuzzle(nPositionID, GetRandomPuzzleID(nPositionID), GetPuzzlePosition(nPositionID) + vecFallHeight);
				PuzzleObject.GetComponent<GamePuzzleScript>().UpdateFallDown(nPositionID, GetPuzzlePosition(nPositionID));
				nNewCount++;
			}
		}

		if (nNewCount > 0)
		{
			GUISoundScript.InGameBubbleDownSound(nNewCount >= 6);
		}
	}

	/// <summary>
	/// Kind at a cell, or -1 if the cell is empty or off the board.
	/// </summary>
	public int GetPuzzleID2Position(int nPosition)
	{
		if (dicPuzzleObject.ContainsKey(nPosition) == false)
		{
			return -1;
		}
		return dicPuzzleObject[nPosition].GetComponent<GamePuzzleScript>().PuzzleID;
	}

	/// <summary>
	/// True if the cell is already in the chain, taken by a pet or empty (being destroyed).
	/// </summary>
	public bool GetSelectedDestroyPosition(int nPosition)
	{
		if (lstSelectedPosition.Contains(nPosition) == true)
		{
			return true;
		}
		if (dicPuzzleObject.ContainsKey(nPosition) == false)
		{
			return true;
		}
		return lstPetSelectPuzzle.Contains(dicPuzzleObject[nPosition]);
	}

	/// <summary>
	/// A tile can be picked when it is on the board, has started, is not taken by a pet, and its
	/// collider is on (the tile turns it off while being destroyed or sorted; freezing turns it
	/// off here).
	/// </summary>
	bool IsSelectablePuzzle(int nPosition)
	{
		if (nPosition == -1 || GetSelectedDestroyPosition(nPosition) == true)
		{
			return false;
		}
		GameObject PuzzleObject = dicPuzzleObject[nPosition];
		if (IsCreatePuzzle(PuzzleObject) == true)
		{
			return false;
		}
		return PuzzleObject.GetComponent<GamePuzzleScript>().collider.enabled;
	}

	bool IsNeighbourPosition(int nPosition1, int nPosition2)
	{
		int nColumn = Mathf.Abs(nPosition1 / PuzzleHeight - nPosition2 / PuzzleHeight);
		int nRow = Mathf.Abs(nPosition1 % PuzzleHeight - nPosition2 % PuzzleHeight);
		return nColumn <= 1 && nRow <= 1;
	}

	bool IsUrchin(int nPuzzleID)
	{
		return nPuzzleID == (int)PuzzleEnum.Puzzle_Urchin || nPuzzleID == (int)PuzzleEnum.Puzzle_UrchinGold;
	}

	/// <summary>
	/// Whether a tile of this kind may join the current chain. Urchins only chain with their own
	/// kind; the double-score tile joins any basic chain.
	/// </summary>
	bool IsLinkPuzzle(int nPuzzleID)
	{
		if (IsUrchin(nSelectedPuzzleID) == true)
		{
			return nPuzzleID == nSelectedPuzzleID;
		}
		if (nPuzzleID == (int)PuzzleEnum.Puzzle_DoubleScore)
		{
			return true;
		}
		if (IsUrchin(nPuzzleID) == true)
		{
			return false;
		}
		return nSelectedPuzzleID == -1 || nSelectedPuzzleID == nPuzzleID;
	}

	//---------------------------------------------------------------------
	// Frame
	//---------------------------------------------------------------------

	void Update()
	{
		if (MainRootScript.MainSceneEventReason != MainRoot.SceneEventChangeReason.MainGameScene &&
			MainRootScript.MainSceneEventReason != MainRoot.SceneEventChangeReason.DefenseGameScene)
		{
			return;
		}

		// Tiles made before this frame have run their Start by now.
		List<GameObject> lstStarted = new List<GameObject>();
		foreach (KeyValuePair<GameObject, int> entry in dicCreateFrame)
		{
			if (entry.Value < Time.frameCount)
			{
				lstStarted.Add(entry.Key);
			}
		}
		foreach (GameObject PuzzleObject in lstStarted)
		{
			dicCreateFrame.Remove(PuzzleObject);
		}

		if (MainRootScript.MainGameEventReason == MainRoot.MainGameEventChangeReason.StartGame)
		{
			UpdateSelectPuzzle();
			UpdateHintPuzzle();
		}

		fComboDealySec += Time.smoothDeltaTime;

		if (bFallDownCheck == true)
		{
			fFallDownSec -= Time.smoothDeltaTime;
			if (fFallDownSec <= 0)
			{
				bFallDownCheck = false;
				UIMainGameScript.bFallDownEnd = true;
			}
		}

		// The holes are refilled once the popped tiles are gone and no chain is being drawn.
		if (bDestroyRelease == true)
		{
			fDestroyReleaseSec -= Time.smoothDeltaTime;
			if (fDestroyReleaseSec <= 0 && bSelectPuzzle == false)
			{
				bDestroyRelease = false;
				RefillPuzzle();
			}
		}
		else if (bCreateUrchin == true && bSelectPuzzle == false)
		{
			bCreateUrchin = false;
			CreateUrchin((int)PuzzleEnum.Puzzle_Urchin, false);
		}

		if (bWhistleSound == true)
		{
			bWhistleSound = false;
			if (bWhistleSoundPlay == false)
			{
				bWhistleSoundPlay = true;
				GUISoundScript.WhistleAlignSound();
			}
		}

		UpdateJellyfish();

		if (bLastBoom == true)
		{
			bLastBoom = LastBoomPuzzle();
		}

		if (bLastSaveEnd == true)
		{
			fLastSaveEndSec -= Time.smoothDeltaTime;
			if (fLastSaveEndSec <= 0)
			{
				bLastSaveEnd = false;
				bLastSave = false;
				UIMainGameScript.SetEndGame();
			}
		}

		if (bPetSkill == true && nPetSkillType == (int)MainRoot.WhaleStateType.Shark)
		{
			fPetSkillSec -= Time.smoothDeltaTime;
			if (fPetSkillSec <= 0)
			{
				PetSkillEnd();
			}
		}
	}

	//---------------------------------------------------------------------
	// Pointer and chain
	//---------------------------------------------------------------------

	void UpdateSelectPuzzle()
	{
		if (Input.GetMouseButtonDown(0) == true)
		{
			// A new chain may start while the last one's holes wait to be refilled; the refill
			// then waits for its release.
			if (bSelectPuzzle == false)
			{
				SelectPuzzleStart(GetScreenPosition2PuzzleID(Input.mousePosition));
			}
		}

		if (Input.GetMouseButton(0) == true && bSelectPuzzle == true)
		{
			SelectPuzzleMove(GetScreenPosition2PuzzleID(Input.mousePosition));
		}

		if (Input.GetMouseButtonUp(0) == true && bSelectPuzzle == true)
		{
			SelectPuzzleRelease();
		}
	}

	void SelectPuzzleStart(int nPosition)
	{
		DisableHintPuzzle();
		fHintSec = 0;

		if (IsSelectablePuzzle(nPosition) == false)
		{
			return;
		}

		GamePuzzleScript PuzzleScript = dicPuzzleObject[nPosition].GetComponent<GamePuzzleScript>();
		bSelectPuzzle = true;
		lstSelectedPosition.Add(nPosition);
		nSelectedPuzzleID = -1;
		if (PuzzleScript.PuzzleID != (int)PuzzleEnum.Puzzle_DoubleScore)
		{
			nSelectedPuzzleID = PuzzleScript.PuzzleID;
		}

		PuzzleScript.SelectedPuzzle();
		DrawPuzzleLineScript.SetSelectedPuzzleID(PuzzleScript.PuzzleID);
		DrawPuzzleLineScript.ShowDrawLine(GetLinePosition(nPosition), nPosition);
		GUISoundScript.PuzzleSelectedSound(lstSelectedPosition.Count);
	}

	/// <summary>
	/// One step per frame: back onto the previous tile undoes the last one, onto a matching free
	/// neighbour of the last tile adds it.
	/// </summary>
	void SelectPuzzleMove(int nPosition)
	{
		int nCount = lstSelectedPosition.Count;
		if (nPosition == -1 || nPosition == lstSelectedPosition[nCount - 1])
		{
			return;
		}

		if (nCount >= 2 && nPosition == lstSelectedPosition[nCount - 2])
		{
			int nLast = lstSelectedPosition[nCount - 1];
			lstSelectedPosition.RemoveAt(nCount - 1);
			if (dicPuzzleObject.ContainsKey(nLast) == true)
			{
				dicPuzzleObject[nLast].GetComponent<GamePuzzleScript>().SelectedReleasePuzzleBubble();
			}

			// The chain kind comes from its first non-joker tile, which may just have gone.
			nSelectedPuzzleID = -1;
			foreach (int nSelected in lstSelectedPosition)
			{
				int nPuzzleID = GetPuzzleID2Position(nSelected);
				if (nPuzzleID != (int)PuzzleEnum.Puzzle_DoubleScore)
				{
					nSelectedPuzzleID = nPuzzleID;
					break;
				}
			}

			DrawPuzzleLineScript.RedoDrawLine(GetLinePosition(nPosition), nPosition);
			return;
		}

		if (IsNeighbourPosition(lstSelectedPosition[nCount - 1], nPosition) == false ||
			IsSelectablePuzzle(nPosition) == false)
		{
			return;
		}

		GamePuzzleScript PuzzleScript = dicPuzzleObject[nPosition].GetComponent<GamePuzzleScript>();
		if (IsLinkPuzzle(PuzzleScript.PuzzleID) == false)
		{
			return;
		}

		lstSelectedPosition.Add(nPosition);
		if (nSelectedPuzzleID == -1 && PuzzleScript.PuzzleID != (int)PuzzleEnum.Puzzle_DoubleScore)
		{
			nSelectedPuzzleID = PuzzleScript.PuzzleID;
			DrawPuzzleLineScript.SetSelectedPuzzleID(nSelectedPuzzleID);
		}

		PuzzleScript.SelectedPuzzle();
		DrawPuzzleLineScript.ShowDrawLine(GetLinePosition(nPosition), nPosition);
		GUISoundScript.PuzzleSelectedSound(lstSelectedPosition.Count);
	}

	/// <summary>
	/// Pointer up: urchins explode, a chain of LinkMinCount or more pops, a shorter one is a miss.
	/// </summary>
	void SelectPuzzleRelease()
	{
		bSelectPuzzle = false;
		DrawPuzzleLineScript.ReleaseDrawLine();

		List<int> lstPosition = new List<int>(lstSelectedPosition);
		lstSelectedPosition.Clear();
		Vector3 vecLastPosition = GetPuzzlePosition(lstPosition[lstPosition.Count - 1]);

		if (IsUrchin(nSelectedPuzzleID) == true)
		{
			BoomPuzzle(lstPosition);
		}
		else if (lstPosition.Count >= LinkMinCount)
		{
			PangPuzzle(lstPosition);
		}
		else
		{
			foreach (int nPosition in lstPosition)
			{
				if (dicPuzzleObject.ContainsKey(nPosition) == true)
				{
					dicPuzzleObject[nPosition].GetComponent<GamePuzzleScript>().SelectedReleasePuzzleBubble();
				}
			}

			nComboCount = 0;
			bComboStart = false;
			UIMainGameScript.SetEventMiss(vecLastPosition);
			GUIVoiceSoundScript.InGameCancelSound();
		}

		nSelectedPuzzleID = -1;
	}

	void CancelSelectPuzzle()
	{
		if (bSelectPuzzle == false)
		{
			return;
		}

		bSelectPuzzle = false;
		DrawPuzzleLineScript.ReleaseDrawLine();
		foreach (int nPosition in lstSelectedPosition)
		{
			if (dicPuzzleObject.ContainsKey(nPosition) == true)
			{
				dicPuzzleObject[nPosition].GetComponent<GamePuzzleScript>().SelectedReleasePuzzleBubble();
			}
		}
		lstSelectedPosition.Clear();
		nSelectedPuzzleID = -1;
	}

	//---------------------------------------------------------------------
	// Pang and score
	//---------------------------------------------------------------------

	/// <summary>
	/// Scores and pops a chain. A chain within GetComboDealy (+ the combo upgrade) of the last one
	/// continues the combo. The chain also fills the bomb gauge and the fever gauge.
	/// </summary>
	void PangPuzzle(List<int> lstPosition)
	{
		int nCount = lstPosition.Count;
		int nPuzzleID = nSelectedPuzzleID;
		if (nPuzzleID == -1)
		{
			nPuzzleID = (int)PuzzleEnum.Puzzle_DoubleScore;
		}

		bool bDoubleScore = false;
		foreach (int nPosition in lstPosition)
		{
			if (GetPuzzleID2Position(nPosition) == (int)PuzzleEnum.Puzzle_DoubleScore)
			{
				bDoubleScore = true;
			}
		}

		if (bComboStart == true &&
			fComboDealySec <= GameDataManagerScript.GetComboDealy(nComboCount) + GameDataManagerScript.GetAddComboTimeSec())
		{
			nComboCount++;
		}
		else
		{
			nComboCount = 0;
		}
		bComboStart = true;
		fComboDealySec = 0;

		int nLinkCount = nCount;
		if (bLinkPlus == true)
		{
			nLinkCount += 1;
		}

		int nScore = GameDataManagerScript.GetEarnScore(nPuzzleID, nComboCount, nCount, nLinkCount, bFever, nFeverType);
		if (bDoubleScore == true)
		{
			nScore *= 2;
		}
		MainRootScript.CurrentScore += nScore;

		Vector3 vecLastPosition = GetPuzzlePosition(lstPosition[nCount - 1]);
		DestroyPuzzleList(lstPosition, nLinkCount);

		UIMainGameScript.SetEventObject(nLinkCount, nComboCount, vecLastPosition);
		GUIExtraSoundScript.InGamePuzzlePangSound(nCount >= 6);

		// Bomb gauge: a full gauge puts an urchin on the board once the holes are refilled.
		nBoomScore += GameDataManagerScript.GetEarnBoomScore(nCount);
		if (GameDataManagerScript.BoomStartScore > 0 && nBoomScore >= GameDataManagerScript.BoomStartScore)
		{
			nBoomScore = 0;
			bCreateUrchin = true;
		}
		UIMainGameScript.SetBoomGage(nBoomScore);

		// Fever gauge: five chains start a fever (x2); five more during it make it double (x3).
		int nFeverCount = UIMainGameScript.SetFeverCount();
		if (nFeverCount <= FeverStartCount)
		{
			PuzzleItemEffectScript EffectScript = CreateItemEffect(vecLastPosition);
			EffectScript.SetFeverStar(nFeverType, nFeverCount, MainRootScript.bDefenseMode);
			GUISoundScript.FeverStarSound(nFeverType, nFeverCount);
		}

		if (nFeverCount >= FeverStartCount)
		{
			if (bFever == false)
			{
				bFever = UIMainGameScript.SetFever(0);
				if (bFever == true)
				{
					SetFeverPuzzle(1);
				}
			}
			else if (nFeverType == 1)
			{
				if (UIMainGameScript.SetFever(1) == true)
				{
					SetFeverPuzzle(2);
				}
			}
		}
	}

	void SetFeverPuzzle(int nType)
	{
		nFeverType = nType;
		bCreateJellyfish = true;
		fJellyfishCreateSec = Random.Range(0.2f, 1.0f);
		foreach (KeyValuePair<int, GameObject> entry in dicPuzzleObject)
		{
			entry.Value.GetComponent<GamePuzzleScript>().FeverTime = true;
		}
	}

	/// <summary>
	/// Scores popped tiles kind by kind (bombs and pets pop mixed kinds) and adds the score.
	/// </summary>
	int ScorePuzzleList(List<int> lstPosition, float fRate)
	{
		Dictionary<int, int> dicCount = new Dictionary<int, int>();
		foreach (int nPosition in lstPosition)
		{
			int nPuzzleID = GetPuzzleID2Position(nPosition);
			if (dicCount.ContainsKey(nPuzzleID) == true)
			{
				dicCount[nPuzzleID] += 1;
			}
			else
			{
				dicCount[nPuzzleID] = 1;
			}
		}

		int nTotalScore = 0;
		foreach (KeyValuePair<int, int> entry in dicCount)
		{
			nTotalScore += GameDataManagerScript.GetEarnScore(entry.Key, nComboCount, entry.Value, entry.Value, bFever, nFeverType);
		}
		nTotalScore = (int)(nTotalScore * fRate);
		MainRootScript.CurrentScore += nTotalScore;
		return nTotalScore;
	}

	/// <summary>
	/// Takes the tiles off the board and pops them one after another. Gold and time tiles pay out,
	/// and in defense every tile sends a damage star to the leading ship. The holes are refilled
	/// when the last one is gone.
	/// </summary>
	void DestroyPuzzleList(List<int> lstPosition, int nLinkCount)
	{
		for (int i = 0; i < lstPosition.Count; i++)
		{
			int nPosition = lstPosition[i];
			if (dicPuzzleObject.ContainsKey(nPosition) == false)
			{
				continue;
			}

			GameObject PuzzleObject = dicPuzzleObject[nPosition];
			GamePuzzleScript PuzzleScript = PuzzleObject.GetComponent<GamePuzzleScript>();
			Vector3 vecPosition = PuzzleObject.transform.localPosition;

			if (PuzzleScript.GoldItem == true)
			{
				MainRootScript.EarnGold += GoldItemValue * (100 + GameDataManagerScript.GetGoldIncreaseRate()) / 100;
				PuzzleItemEffectScript EffectScript = CreateItemEffect(vecPosition);
				EffectScript.SetGold = true;
			}

			if (PuzzleScript.TimeItem == true)
			{
				UIMainGameScript.IncreaseGameTime();
				PuzzleItemEffectScript EffectScript = CreateItemEffect(vecPosition);
				EffectScript.SetTimePos(TimeItemPosition);
			}

			if (MainRootScript.bDefenseMode == true && ShipScript.dicShipObject.Count > 0)
			{
				float fDamage = PuzzleScript.PuzzleDamage;
				if (bFever == true)
				{
					fDamage *= 2.0f;
				}
				PuzzleItemEffectScript EffectScript = CreateItemEffect(vecPosition);
				EffectScript.BubbleColor = PuzzleScript.PuzzleID;
				EffectScript.SetDamageStar(ShipScript.GetShipPosition(), nLinkCount, i * PuzzleDestroyDealy, fDamage);
			}

			PuzzleScript.PuzzleDestroy(i * PuzzleDestroyDealy);
			dicPuzzleObject.Remove(nPosition);
			lstPetSelectPuzzle.Remove(PuzzleObject);
			lstHintPuzzle.Remove(PuzzleObject);
		}

		bDestroyRelease = true;
		fDestroyReleaseSec = Mathf.Max(fDestroyReleaseSec, lstPosition.Count * PuzzleDestroyDealy + PuzzleRefillDealy);
	}

	PuzzleItemEffectScript CreateItemEffect(Vector3 vecPosition)
	{
		GameObject EffectObject = (GameObject)Instantiate(PuzzleItemEffectPrefab);
		EffectObject.transform.parent = ParentPuzzle.transform;
		EffectObject.transform.localPosition = vecPosition;
		EffectObject.transform.localScale = Vector3.one;
		return EffectObject.GetComponent<PuzzleItemEffectScript>();
	}

	//---------------------------------------------------------------------
	// Bomb (urchin) and whistle
	//---------------------------------------------------------------------

	/// <summary>
	/// Each urchin in the list explodes with its eight neighbours; the neighbours are pulled into
	/// it. A gold urchin also pays gold.
	/// </summary>
	void BoomPuzzle(List<int> lstUrchin)
	{
		List<int> lstPosition = new List<int>();
		foreach (int nUrchin in lstUrchin)
		{
			if (dicPuzzleObject.ContainsKey(nUrchin) == false)
			{
				continue;
			}

			if (GetPuzzleID2Position(nUrchin) == (int)PuzzleEnum.Puzzle_UrchinGold)
			{
				MainRootScript.EarnGold += UrchinGoldValue;
			}

			if (lstPosition.Contains(nUrchin) == false)
			{
				lstPosition.Add(nUrchin);
			}

			Vector3 vecUrchin = GetPuzzlePosition(nUrchin);
			for (int i = -1; i <= 1; i++)
			{
				for (int j = -1; j <= 1; j++)
				{
					int nColumn = nUrchin / PuzzleHeight + i;
					int nRow = nUrchin % PuzzleHeight + j;
					if (nColumn < 0 || nColumn >= PuzzleWidth || nRow < 0 || nRow >= PuzzleHeight)
					{
						continue;
					}

					int nPosition = nColumn * PuzzleHeight + nRow;
					if (lstPosition.Contains(nPosition) == true || dicPuzzleObject.ContainsKey(nPosition) == false)
					{
						continue;
					}

					GameObject PuzzleObject = dicPuzzleObject[nPosition];
					if (IsCreatePuzzle(PuzzleObject) == true)
					{
						continue;
					}
					lstPosition.Add(nPosition);
					PuzzleObject.GetComponent<GamePuzzleScript>().PuzzleDestroyMoving(vecUrchin, PuzzleDestroyDealy);
				}
			}
		}

		if (lstPosition.Count == 0)
		{
			return;
		}

		ScorePuzzleList(lstPosition, 1.0f);
		Vector3 vecLastPosition = GetPuzzlePosition(lstUrchin[lstUrchin.Count - 1]);
		DestroyPuzzleList(lstPosition, lstPosition.Count);

		UIMainGameScript.SetEventObject(lstPosition.Count, nComboCount, vecLastPosition);
		GUISoundScript.UrchinBoomSound();
	}

	/// <summary>
	/// Puts an urchin in place of a random free basic tile. It drops in from one cell above, so its
	/// landing clears bSortEnd (the item button sets it when a bomb is used).
	/// </summary>
	void CreateUrchin(int nPuzzleID, bool bBoomSprite)
	{
		List<int> lstPosition = new List<int>();
		foreach (KeyValuePair<int, GameObject> entry in dicPuzzleObject)
		{
			if (GetPuzzleID2Position(entry.Key) < BasicPuzzleCount &&
				IsSelectablePuzzle(entry.Key) == true)
			{
				lstPosition.Add(entry.Key);
			}
		}

		if (lstPosition.Count == 0)
		{
			bSortEnd = false;
			return;
		}

		int nPosition = lstPosition[Random.Range(0, lstPosition.Count)];
		GameObject OldObject = dicPuzzleObject[nPosition];
		OldObject.GetComponent<GamePuzzleScript>().PuzzleDestroy(0.0f);
		dicPuzzleObject.Remove(nPosition);
		lstPetSelectPuzzle.Remove(OldObject);
		lstHintPuzzle.Remove(OldObject);

		GameObject PuzzleObject = CreatePuzzle(nPosition, nPuzzleID, GetPuzzlePosition(nPosition) + new Vector3(0.0f, PuzzleSize, 0.0f));
		GamePuzzleScript PuzzleScript = PuzzleObject.GetComponent<GamePuzzleScript>();
		PuzzleScript.TimeItem = false;
		PuzzleScript.GoldItem = false;
		// Read by the tile's Start: shows the bomb mark.
		PuzzleScript.PuzzleBoomDisable = !bBoomSprite;
		PuzzleScript.UpdateFallDown(nPosition, GetPuzzlePosition(nPosition));

		GUISoundScript.UrchinStartSound();
	}

	/// <summary>
	/// The bomb item: a gold urchin with the bomb mark appears on the board.
	/// </summary>
	public void CreateItemBoom()
	{
		CreateUrchin((int)PuzzleEnum.Puzzle_UrchinGold, true);
	}

	/// <summary>
	/// The whistle: every tile is sorted by kind, column by column, so each kind lines up. Tiles
	/// first gather at the board centre, then spread to their new cells.
	/// </summary>
	public void CreateItemWhistle()
	{
		CancelSelectPuzzle();
		if (bDestroyRelease == true)
		{
			bDestroyRelease = false;
			RefillPuzzle();
		}
		DisableHintPuzzle();

		List<GameObject> lstPuzzle = new List<GameObject>();
		for (int i = 0; i < PuzzleWidth * PuzzleHeight; i++)
		{
			if (dicPuzzleObject.ContainsKey(i) == true)
			{
				lstPuzzle.Add(dicPuzzleObject[i]);
			}
		}

		// Stable sort by kind (List.Sort is not stable, so the old id breaks ties).
		Dictionary<GameObject, int> dicOrder = new Dictionary<GameObject, int>();
		for (int i = 0; i < lstPuzzle.Count; i++)
		{
			dicOrder[lstPuzzle[i]] = i;
		}
		lstPuzzle.Sort(delegate(GameObject a, GameObject b)
		{
			int nCompare = a.GetComponent<GamePuzzleScript>().PuzzleID.CompareTo(b.GetComponent<GamePuzzleScript>().PuzzleID);
			if (nCompare == 0)
			{
				nCompare = dicOrder[a].CompareTo(dicOrder[b]);
			}
			return nCompare;
		});

		Vector3 vecCenter = GetPuzzlePosition(0) + GetPuzzlePosition(PuzzleWidth * PuzzleHeight - 1);
		vecCenter *= 0.5f;

		dicPuzzleObject.Clear();
		for (int i = 0; i < lstPuzzle.Count; i++)
		{
			dicPuzzleObject[i] = lstPuzzle[i];
			GamePuzzleScript PuzzleScript = lstPuzzle[i].GetComponent<GamePuzzleScript>();
			PuzzleScript.PuzzleSortMoving(PuzzleScript.PuzzleID, i, vecCenter, GetPuzzlePosition(i));
		}

		bWhistleSoundPlay = false;
		if (lstPuzzle.Count == 0)
		{
			bSortEnd = false;
		}
	}

	//---------------------------------------------------------------------
	// Hint
	//---------------------------------------------------------------------

	/// <summary>
	/// With the hint item, a playable chain of three is marked after HintDealySec without a touch.
	/// </summary>
	void UpdateHintPuzzle()
	{
		if (bHintItem == false || bSelectPuzzle == true || bDestroyRelease == true || lstHintPuzzle.Count > 0)
		{
			return;
		}

		fHintSec += Time.smoothDeltaTime;
		if (fHintSec < HintDealySec)
		{
			return;
		}
		fHintSec = 0;

		List<int> lstPosition = FindLinkPuzzle();
		foreach (int nPosition in lstPosition)
		{
			GameObject PuzzleObject = dicPuzzleObject[nPosition];
			PuzzleObject.GetComponent<GamePuzzleScript>().SetHintPuzzle();
			lstHintPuzzle.Add(PuzzleObject);
		}
	}

	List<int> FindLinkPuzzle()
	{
		List<int> lstPosition = new List<int>();
		foreach (KeyValuePair<int, GameObject> first in dicPuzzleObject)
		{
			int nPuzzleID = GetPuzzleID2Position(first.Key);
			if (nPuzzleID >= BasicPuzzleCount || IsSelectablePuzzle(first.Key) == false)
			{
				continue;
			}

			foreach (KeyValuePair<int, GameObject> second in dicPuzzleObject)
			{
				if (second.Key == first.Key || GetPuzzleID2Position(second.Key) != nPuzzleID ||
					IsNeighbourPosition(first.Key, second.Key) == false || IsSelectablePuzzle(second.Key) == false)
				{
					continue;
				}

				foreach (KeyValuePair<int, GameObject> third in dicPuzzleObject)
				{
					if (third.Key == first.Key || third.Key == second.Key || GetPuzzleID2Position(third.Key) != nPuzzleID ||
						IsNeighbourPosition(second.Key, third.Key) == false || IsSelectablePuzzle(third.Key) == false)
					{
						continue;
					}

					lstPosition.Add(first.Key);
					lstPosition.Add(second.Key);
					lstPosition.Add(third.Key);
					return lstPosition;
				}
			}
		}
		return lstPosition;
	}

	void DisableHintPuzzle()
	{
		foreach (GameObject PuzzleObject in lstHintPuzzle)
		{
			if (PuzzleObject != null)
			{
				PuzzleObject.GetComponent<GamePuzzleScript>().DisableHintPuzzle();
			}
		}
		lstHintPuzzle.Clear();
	}

	//---------------------------------------------------------------------
	// Items, fever and jellyfish
	//---------------------------------------------------------------------

	/// <summary>
	/// Reads the item slots and the booster. The first bomb or whistle goes on the item button and
	/// the other one waits behind it (bBoomNext/bWhistleNext); a bomb or whistle booster takes the
	/// button over, as UIMainGame.SetMainGamePage shows it.
	/// </summary>
	void SetItemSelect()
	{
		bHintItem = false;
		bTimeItem = false;
		bDoubleScoreItem = false;
		bLineupItem = false;
		bLinkPlus = false;

		for (int i = 0; i < 3; i++)
		{
			int nSlot = UIItemSelectScript.GameItemSlot[i];
			if (nSlot == -1)
			{
				continue;
			}

			switch (ItemDataScript.ItemDataList[nSlot].ItemType)
			{
			case UIItemSelect.ItemType.item_hint:
				bHintItem = true;
				break;
			case UIItemSelect.ItemType.item_time:
				bTimeItem = true;
				break;
			case UIItemSelect.ItemType.item_blue:
				if (bBoomItem == false && bWhistleItem == false)
				{
					bBoomItem = true;
				}
				else
				{
					bBoomNext = true;
				}
				break;
			case UIItemSelect.ItemType.item_fever:
				bFeverItem = true;
				break;
			case UIItemSelect.ItemType.item_lineup:
				bLineupItem = true;
				break;
			case UIItemSelect.ItemType.item_score:
				bDoubleScoreItem = true;
				break;
			case UIItemSelect.ItemType.item_whistle:
				if (bBoomItem == false && bWhistleItem == false)
				{
					bWhistleItem = true;
				}
				else
				{
					bWhistleNext = true;
				}
				break;
			}
		}

		switch (UIItemSelectScript.GameBoosterType)
		{
		case UIItemSelect.BoosterType.LinkPlus:
			bLinkPlus = true;
			break;
		case UIItemSelect.BoosterType.FeverStart:
			bFeverItem = true;
			break;
		case UIItemSelect.BoosterType.LineupStart:
			bLineupItem = true;
			break;
		case UIItemSelect.BoosterType.HintStart:
			bHintItem = true;
			break;
		case UIItemSelect.BoosterType.DoubleScoreStart:
			bDoubleScoreItem = true;
			break;
		case UIItemSelect.BoosterType.Bomb:
			if (bWhistleItem == true)
			{
				bWhistleItem = false;
				bWhistleNext = true;
			}
			bBoomItem = true;
			break;
		case UIItemSelect.BoosterType.Whistle:
			if (bBoomItem == true)
			{
				bBoomItem = false;
				bBoomNext = true;
			}
			bWhistleItem = true;
			break;
		}
	}

	/// <summary>
	/// Called from UIMainGame.DisableFever, so both sides leave the fever together.
	/// </summary>
	public void DisableFever()
	{
		bFever = false;
		nFeverType = 0;
		bCreateJellyfish = false;
		fJellyfishCreateSec = 0;

		foreach (KeyValuePair<int, GameObject> entry in dicPuzzleObject)
		{
			entry.Value.GetComponent<GamePuzzleScript>().FeverTime = false;
		}

		DestroyJellyfish();
	}

	void UpdateJellyfish()
	{
		if (bCreateJellyfish == true && bFever == true)
		{
			fJellyfishCreateSec -= Time.smoothDeltaTime;
			if (fJellyfishCreateSec <= 0)
			{
				fJellyfishCreateSec = Random.Range(0.2f, 1.0f);

				GameObject JellyfishObject = (GameObject)Instantiate(JellyfishPrefab);
				JellyfishObject.transform.parent = ParentPuzzle.transform;
				JellyfishObject.transform.localScale = Vector3.one;
				lstJellyfish.Add(JellyfishObject);
			}
		}

		// A jellyfish swims up to y 420 (JellyfishAnimation) and is removed there.
		for (int i = lstJellyfish.Count - 1; i >= 0; i--)
		{
			if (lstJellyfish[i] == null || lstJellyfish[i].transform.localPosition.y >= 420.0f)
			{
				if (lstJellyfish[i] != null)
				{
					Destroy(lstJellyfish[i]);
				}
				lstJellyfish.RemoveAt(i);
			}
		}
	}

	void DestroyJellyfish()
	{
		foreach (GameObject JellyfishObject in lstJellyfish)
		{
			if (JellyfishObject != null)
			{
				JellyfishObject.GetComponent<JellyfishAnimation>().bDestroy = true;
				Destroy(JellyfishObject);
			}
		}
		lstJellyfish.Clear();
	}

	/// <summary>
	/// Shell (create) upgrade: the percent of new tiles that carry the time item (sand clock).
	/// </summary>
	public void SetShellCreateChance()
	{
		nShellCreateChance = (int)GameDataManagerScript.GetTimeIncrease();
	}

	/// <summary>
	/// Many-link upgrade: the percent of new tiles that copy the kind below them.
	/// </summary>
	public void SetManyLinkChance()
	{
		nManyLinkChance = GameDataManagerScript.GetManyRinkRate();
	}

	//---------------------------------------------------------------------
	// Pets and the last save
	//---------------------------------------------------------------------

	void PetSelectPuzzle(int nPosition)
	{
		if (dicPuzzleObject.ContainsKey(nPosition) == false || lstSelectedPosition.Contains(nPosition) == true)
		{
			return;
		}

		GameObject PuzzleObject = dicPuzzleObject[nPosition];
		if (lstPetSelectPuzzle.Contains(PuzzleObject) == true || IsCreatePuzzle(PuzzleObject) == true)
		{
			return;
		}

		lstPetSelectPuzzle.Add(PuzzleObject);
		PuzzleObject.GetComponent<GamePuzzleScript>().SelectedPuzzle();
	}

	/// <summary>
	/// Takes the tiles from nPosition down to the bottom of its column.
	/// </summary>
	void PetSelectColumn(int nPosition)
	{
		int nBottom = (nPosition / PuzzleHeight) * PuzzleHeight + PuzzleHeight - 1;
		for (int i = nPosition; i <= nBottom; i++)
		{
			PetSelectPuzzle(i);
		}
	}

	/// <summary>
	/// Last-save whale: the two bottom tiles of the column it passes.
	/// </summary>
	public void LastWhaleSelect(int nIndex)
	{
		PetSelectColumn(nIndex);
	}

	/// <summary>
	/// Any pet in fever: the tile it passes and the one below it.
	/// </summary>
	public void LastWhaleSelect2(int nIndex)
	{
		PetSelectPuzzle(nIndex);
		if ((nIndex + 1) % PuzzleHeight != 0)
		{
			PetSelectPuzzle(nIndex + 1);
		}
	}

	/// <summary>
	/// Last-save killer whale: three bottom tiles (it starts one row higher).
	/// </summary>
	public void LastKillerWhaleSelect(int nIndex)
	{
		PetSelectColumn(nIndex);
	}

	/// <summary>
	/// Last-save shark: the two bottom tiles on the way out, the two top tiles on the way back.
	/// </summary>
	public void LastSharkSelect(int nIndex)
	{
		if (nIndex % PuzzleHeight >= PuzzleHeight / 2)
		{
			PetSelectColumn(nIndex);
		}
		else
		{
			int nTop = (nIndex / PuzzleHeight) * PuzzleHeight;
			for (int i = nIndex; i >= nTop; i--)
			{
				PetSelectPuzzle(i);
			}
		}
	}

	/// <summary>
	/// Last-save manta ray: it swims up the middle of the board, taking the two middle tiles of
	/// each row (the given one and the one in the next column).
	/// </summary>
	public void LastMantaRaySelect(int nIndex)
	{
		PetSelectPuzzle(nIndex);
		PetSelectPuzzle(nIndex + PuzzleHeight);
	}

	/// <summary>
	/// Pops the tiles the pet took. The last save adds the last-pang upgrade percent.
	/// </summary>
	void PetPangPuzzle(float fRate)
	{
		List<int> lstPosition = new List<int>();
		foreach (KeyValuePair<int, GameObject> entry in dicPuzzleObject)
		{
			if (lstPetSelectPuzzle.Contains(entry.Value) == true)
			{
				lstPosition.Add(entry.Key);
			}
		}
		lstPetSelectPuzzle.Clear();

		if (lstPosition.Count == 0)
		{
			return;
		}

		ScorePuzzleList(lstPosition, fRate);
		DestroyPuzzleList(lstPosition, lstPosition.Count);
		GUIExtraSoundScript.InGamePuzzlePangSound(lstPosition.Count >= 6);
	}

	/// <summary>
	/// A fever pet has reached the end of its run.
	/// </summary>
	public void SelectedWhalePuzzleRelease()
	{
		PetPangPuzzle(1.0f);
	}

	/// <summary>
	/// The last-save pet has reached the end of its run. The shark turns back once for a second
	/// pass; after the last pass the round ends once the pops are over.
	/// </summary>
	public void SetLastPang()
	{
		float fRate = 1.0f;
		if (bLastSave == true)
		{
			fRate += GameDataManagerScript.GetLastPangIncreaseRate() * 0.01f;
		}
		PetPangPuzzle(fRate);

		if (bLastSave == false)
		{
			return;
		}

		if (GameDataManagerScript.CurrentWhaleState == (int)MainRoot.WhaleStateType.Shark && bSharkReturn == false)
		{
			bSharkReturn = true;
			UIMainGameScript.SetShark();
			return;
		}

		bLastSaveEnd = true;
		fLastSaveEndSec = LastSaveEndDealy;
	}

	/// <summary>
	/// Time is up (UIMainGame, LastPangGame): a waiting bomb is placed, every urchin goes off, and
	/// the pet makes its last-save run; SetLastPang ends it.
	/// </summary>
	public void SetLastSave()
	{
		CancelSelectPuzzle();
		DisableHintPuzzle();

		bLastSave = true;
		bLastSaveEnd = false;
		bFeverWhale = false;
		bSharkReturn = false;
		// Only the fever run sends the second shark.
		bLastShark = true;

		UIMainGameScript.LastBoom();
		bLastBoom = true;

		int nWhaleState = GameDataManagerScript.CurrentWhaleState;
		if (nWhaleState < (int)MainRoot.WhaleStateType.Whale || nWhaleState > (int)MainRoot.WhaleStateType.MantaRay)
		{
			// No pet runs for this state, so nothing would call SetLastPang.
			bLastSaveEnd = true;
			fLastSaveEndSec = LastSaveEndDealy;
			return;
		}
		UIMainGameScript.SetWhaleState(nWhaleState);
	}

	/// <summary>
	/// Sets off every urchin on the board. Returns true (try again next frame) while the bomb that
	/// LastBoom has just made has not started yet.
	/// </summary>
	bool LastBoomPuzzle()
	{
		List<int> lstUrchin = new List<int>();
		foreach (KeyValuePair<int, GameObject> entry in dicPuzzleObject)
		{
			if (IsUrchin(GetPuzzleID2Position(entry.Key)) == true)
			{
				if (IsCreatePuzzle(entry.Value) == true)
				{
					return true;
				}
				lstUrchin.Add(entry.Key);
			}
		}

		if (lstUrchin.Count > 0)
		{
			BoomPuzzle(lstUrchin);
		}
		return false;
	}

	//---------------------------------------------------------------------
	// Defense
	//---------------------------------------------------------------------

	/// <summary>
	/// A pet reached the leading ship: whale and killer whale hit it, the shark stops it for
	/// GetShark seconds, the manta ray slows it by GetMantaRay percent until PetSkillEnd.
	/// </summary>
	public void ActivePetSkill()
	{
		nPetSkillType = GameDataManagerScript.CurrentWhaleState;
		switch (nPetSkillType)
		{
		case (int)MainRoot.WhaleStateType.Whale:
			ShipScript.ShipHit(GameDataManagerScript.GetWhale());
			break;
		case (int)MainRoot.WhaleStateType.KillerWhale:
			ShipScript.ShipHit(GameDataManagerScript.GetKillerWhale());
			break;
		case (int)MainRoot.WhaleStateType.Shark:
			if (ShipScript.Stun == false)
			{
				ShipScript.StopShip();
			}
			bPetSkill = true;
			fPetSkillSec = GameDataManagerScript.GetShark();
			break;
		case (int)MainRoot.WhaleStateType.MantaRay:
			ShipScript.SlowShip(GameDataManagerScript.GetMantaRay() * 0.01f, false);
			bPetSkill = true;
			break;
		}
	}

	/// <summary>
	/// Ends a running shark or manta-ray skill. GameShipScript calls it every frame while a ship is
	/// at the far right, so it does nothing when no skill runs.
	/// </summary>
	public void PetSkillEnd()
	{
		if (bPetSkill == false)
		{
			return;
		}
		bPetSkill = false;

		if (nPetSkillType == (int)MainRoot.WhaleStateType.Shark)
		{
			// The stun flag is cleared when a ship dies, so a new leading ship is not toggled.
			if (ShipScript.Stun == true)
			{
				ShipScript.StopShip();
			}
		}
		else if (nPetSkillType == (int)MainRoot.WhaleStateType.MantaRay)
		{
			if (ShipScript.dicShipObject.ContainsKey(ShipScript.DestroyShipCount) == true)
			{
				ShipScript.dicShipObject[ShipScript.DestroyShipCount].GetComponent<GameShipScript>().ReturnBaseSpeed();
			}
		}
	}

	public void BossTimer(float fTime, bool bEnable)
	{
		UIMainGameScript.BossTimeGauge(fTime, bEnable);
	}

	public void BossSpeed(float fSpeed)
	{
		UIMainGameScript.fBossSpeed = fSpeed;
	}

	public void BossHP(float fRatio)
	{
		UIMainGameScript.BossHP(fRatio);
	}

	public void BlindPuzzle()
	{
		UIMainGameScript.SetBlind();
	}

	public void ShakePuzzle()
	{
		foreach (KeyValuePair<int, GameObject> entry in dicPuzzleObject)
		{
			if (IsCreatePuzzle(entry.Value) == false)
			{
				entry.Value.GetComponent<GamePuzzleScript>().SetShake(PuzzleShakeTime);
			}
		}
	}

	/// <summary>
	/// Freezes one column: the tiles show ice and cannot be picked until each tile's freeze runs
	/// out and it calls FreezeRelease. A tile made this frame has not found its sprites yet (its
	/// Start would undo the ice), so it is left as it is.
	/// </summary>
	public void FreezePuzzle(int nColumn)
	{
		for (int i = 0; i < PuzzleHeight; i++)
		{
			int nPosition = nColumn * PuzzleHeight + i;
			if (dicPuzzleObject.ContainsKey(nPosition) == false || lstSelectedPosition.Contains(nPosition) == true ||
				IsCreatePuzzle(dicPuzzleObject[nPosition]) == true)
			{
				continue;
			}

			GamePuzzleScript PuzzleScript = dicPuzzleObject[nPosition].GetComponent<GamePuzzleScript>();
			PuzzleScript.SetFreeze(PuzzleFreezeTime);
			PuzzleScript.collider.enabled = false;
		}
	}

	public void FreezeRelease(int nPosition)
	{
		if (dicPuzzleObject.ContainsKey(nPosition) == true)
		{
			dicPuzzleObject[nPosition].GetComponent<GamePuzzleScript>().collider.enabled = true;
		}
	}
}
