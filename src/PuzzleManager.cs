using UnityEngine;
using System.Collections.Generic;

//---------------------------------------------------------------------
// The puzzle board (skeleton: being written).
//---------------------------------------------------------------------
public class PuzzleManager : MonoBehaviour
{
	public enum PuzzleDirection
	{
		TopLeft, Left, BottomLeft, Bottom, BottomRight, Right, TopRight, Top, Center
	}

	public int PuzzleWidth = 6;
	public int PuzzleHeight = 7;
	[HideInInspector] public Vector3[,] vecPuzzleLinePosition = new Vector3[6, 7];
	[HideInInspector] public Dictionary<int, GameObject> dicPuzzleObject = new Dictionary<int, GameObject>();

	[HideInInspector] public bool bSortEnd, bBoomItem, bBoomNext, bWhistleItem, bWhistleNext, bWhistleSound;
	[HideInInspector] public bool bFever, bFeverItem, bFeverWhale, bCreateJellyfish, bDestroyRelease;
	[HideInInspector] public bool bSharkReturn, bLastShark, bWarningShip;
	[HideInInspector] public int nFeverType, nGameVictory;
	[HideInInspector] public float fJellyfishCreateSec, fSkillDelaySec;

	public int GetPuzzleID2Position(int nPosition) { return -1; }
	public bool GetSelectedDestroyPosition(int nPosition) { return false; }
	public void CreateItemBoom() { }
	public void CreateItemWhistle() { }
	public void DisableFever() { }
	public void SetLastSave() { }
	public void SetLastPang() { }
	public void SelectedWhalePuzzleRelease() { }
	public void LastWhaleSelect(int nIndex) { }
	public void LastWhaleSelect2(int nIndex) { }
	public void LastKillerWhaleSelect(int nIndex) { }
	public void LastSharkSelect(int nIndex) { }
	public void LastMantaRaySelect(int nIndex) { }
	public void ActivePetSkill() { }
	public void PetSkillEnd() { }
	public void SetShellCreateChance() { }
	public void SetManyLinkChance() { }
	public void BossTimer(float fTime, bool bEnable) { }
	public void BossSpeed(float fSpeed) { }
	public void BossHP(float fRatio) { }
	public void FreezePuzzle(int nColumn) { }
	public void FreezeRelease(int nPosition) { }
	public void ShakePuzzle() { }
	public void BlindPuzzle() { }
}
