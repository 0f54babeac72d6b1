/// <summary>
/// Tile kinds. A tile's PuzzleID is one of these, and indexes UserScoreTableScript.GenericDataList in
/// this order.
/// </summary>
public enum PuzzleEnum
{
	Puzzle_BlowFish = 0,
	Puzzle_Cmo,
	Puzzle_Octo,
	Puzzle_Seahorse,
	Puzzle_Starfish,
	Puzzle_Turtle,
	Puzzle_Urchin,
	Puzzle_UrchinGold,
	Puzzle_DoubleScore,
}
