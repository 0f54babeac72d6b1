/*
 * Serializable records of puzzle, level-experience, combo, link and upgrade tuning values. Each
 * upgrade name carries an array of per-level cost and value entries, and RealUpgradeData keeps its
 * two numbers XORed with the referenced MainRoot's KeyCode.
 */
using UnityEngine;
using System;

[Serializable]
public class GenericPuzzleData 
{
	public string PuzzleName;
	public int    PuzzleScore;
	public float  PuzzleDamage;
}

[Serializable]
public class LevelExpData 
{
	public int  LevelExp;
	public float PercentBonus;
}

[Serializable]
public class ComboScoreData 
{
	public int  AddScore;
	public float MultiplyScore;
	public float ComboDealy;
}

[Serializable]
public class LinkScoreData 
{
	public int  AddScore;
	public int  BoomScore;
	public float MultiplyScore;
}

[Serializable]
public class UpgradeData
{
	public int 	NeedGold;
	public int  UpgradeValue;
}

[Serializable]
public class UpgradeLevelData 
{
	public string strUpgradeName;
	public UpgradeData[] DataList;
}

[Serializable]
public class RealUpgradeData
{
	/// <summary>
	/// Set stores value ^ KeyCode and get applies the same XOR again, so with KeyCode 5 a NeedGold
	/// of 100 is held as 97 and read back as 100. MainRootScript must be assigned before either
	/// accessor runs, and KeyCode must not change between set and get or the value read back
	/// differs.
	/// </summary>
	private	int 	nNeedGold;
	public int NeedGold {
		get {
			int realValue = nNeedGold ^ MainRootScript.KeyCode;
			return realValue;
		}
		
		set {
			nNeedGold = value ^ MainRootScript.KeyCode;
		}
	}
	
	private int  nUpgradeValue;
	public int UpgradeValue {
		get {
			int realValue = nUpgradeValue ^ MainRootScript.KeyCode;
			return realValue;
		}
		
		set {
			nUpgradeValue = value ^ MainRootScript.KeyCode;
		}
	}
	
	public MainRoot MainRootScript;
}

[Serializable]
public class RealUpgradeLevelData 
{
	public string strUpgradeName;
	public RealUpgradeData[] DataList;
}
