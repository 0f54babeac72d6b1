/*
 * Draws a Vectrosity polyline through the puzzle cells the player visits, with a live tail point
 * at its end. Callers drive it through the public methods: SetSelectedPuzzleID names the puzzle
 * whose cells count, ShowDrawLine queues a cell center to be committed on the next Update,
 * RedoDrawLine steps the line back one point, and ReleaseDrawLine clears it. Each Update commits
 * any queued point, then DrawLinePrevPos places the current cell on the grid, turns the mouse
 * offset into a 45-degree sector, checks the neighbour in that sector through PuzzleManager and
 * writes the tail point before the line is redrawn. All of these share linePoints, index and the
 * current cell and selection fields, so index must stay in step with the line's maxDrawIndex.
 */
using UnityEngine;
using Vectrosity;

public class DrawPuzzleLine : MonoBehaviour {

	/// <summary>
	/// Looked up by object name in Start; a missing object or component makes the lookup fail
	/// there.
	/// </summary>
	MainRoot MainRootScript;

	/// <summary>
	/// Source of the grid size, the per-cell puzzle IDs, the destroy flags and the cell line
	/// positions used by DrawLinePrevPos; it must be set by Start before Update runs.
	/// </summary>
	PuzzleManager PuzzleManagerScript;

	/// <summary>
	/// Center of the current cell in this object's local space, as passed to ShowDrawLine or
	/// RedoDrawLine; it is written into linePoints, which drops its z.
	/// </summary>
	Vector3 DrawLineCenterPos = new Vector3 (0, 0, .0f);

	/// <summary>
	/// Rebuilt by SetLine; the other methods assume it is not null.
	/// </summary>
	VectorLine Puzzleline;

	/// <summary>
	/// Count of committed points; linePoints[index] is the live tail slot that DrawLinePrevPos
	/// overwrites each frame. It starts at 0 and, through the clamp in Update, never exceeds the
	/// point array length minus 2.
	/// </summary>
	int index;
	
	/// <summary>
	/// Point buffer handed to the VectorLine in SetLine; the committed points and the tail are
	/// written straight into it.
	/// </summary>
	Vector2[] linePoints;
	/// <summary>
	/// One color per segment of the continuous line, so it holds one entry fewer than linePoints.
	/// </summary>
	Color[] lineColors;

	/// <summary>
	/// Passed to the VectorLine constructor in SetLine, so it has to be assigned before Start runs.
	/// </summary>
	public Material lineMaterial;

	public float LineRotateSpeed = 90f;

	/// <summary>
	/// One-shot request set by ShowDrawLine and consumed by the next Update, so at most one point
	/// is committed per frame however often ShowDrawLine is called in between.
	/// </summary>
	bool bDrawLine;

	/// <summary>
	/// Grid position of the current cell, where position = column * PuzzleHeight + row; -1 means no
	/// active cell, and DrawLinePrevPos then does nothing.
	/// </summary>
	int nCurrentPositionID = -1;

	/// <summary>
	/// Puzzle ID that a neighbouring cell must carry to pass the checks in DrawLinePrevPos. Because
	/// those checks also reject -1, the reset value -1 never matches.
	/// </summary>
	int nSelectedPuzzleID = -1;
	
	/// <summary>
	/// Finds the two managers by object name before building the line, because Update and
	/// DrawLinePrevPos read PuzzleManagerScript from the first frame on.
	/// </summary>
	void Start () {

		MainRootScript = GameObject.Find ("MainRoot").GetComponent<MainRoot> ();

		PuzzleManagerScript = GameObject.Find ("PuzzleManager").GetComponent<PuzzleManager> ();

		SetLine ();
	}

	/// <summary>
	/// Builds a fresh 100-point continuous line with welded joins, 16 units wide, one uniform color
	/// per segment, and resets index to 0.
	/// </summary>
	void SetLine()
	{
		// Removes any line left by an earlier call, so SetLine can be called again without leaving
		// an old line behind.
		VectorLine.Destroy (ref Puzzleline);

		LineType lineType = LineType.Continuous;
		Joins joins = Joins.Weld;
		float lineWidth = 16.0f;

		// The capacity of 100 bounds how many cells one line can pass through, through the clamp
		// in Update.
		linePoints = new Vector2[100];
		// The first point starts at (1, 1) until the first committed cell center overwrites slot
		// 0.
		linePoints [0] = Vector2.one;
		
		if (lineType == LineType.Continuous) {
			// A continuous line has one segment between each pair of neighbouring points, so 100
			// points give 99 colors. The array must be created here because the loop below reads
			// its Length.
			lineColors = new Color[linePoints.Length-1];
		}

		// Every segment gets this same color in the loop below.
		Color color = new Color(255, 255, 255);
		for(int i = 0; i<lineColors.Length; i++)
		{
			lineColors[i] = color;
		}

		// The constructor receives the point and color arrays built above; later writes to
		// linePoints are what the line draws.
		Puzzleline = new VectorLine ("Line", linePoints, lineColors, lineMaterial, lineWidth, lineType, joins);
		// Fresh line, no committed points: Update skips drawing until a ShowDrawLine commit makes
		// index 1.
		index = 0;
	}

	/// <summary>
	/// Sets the puzzle that neighbouring cells are compared against; ReleaseDrawLine clears it back
	/// to -1.
	/// </summary>
	public void SetSelectedPuzzleID(int nPuzzleID)
	{
		nSelectedPuzzleID = nPuzzleID;
	}

	/// <summary>
	/// Does not write a point itself. It stores the cell center and position and raises bDrawLine,
	/// so the next Update appends the point; the current position also selects which grid case
	/// DrawLinePrevPos uses.
	/// </summary>
	public void ShowDrawLine(Vector3 vcPos, int nPositionID)
	{
		bDrawLine = true;
		DrawLineCenterPos = vcPos;
		nCurrentPositionID = nPositionID;

	}

	/// <summary>
	/// Steps the line back one point and puts the given cell center in the freed slot, which
	/// becomes the new tail. It also drops any ShowDrawLine request that is still pending. The
	/// caller must have at least one committed point: with index 0 the decrement gives -1 and the
	/// array write throws.
	/// </summary>
	public void RedoDrawLine(Vector3 vcPos, int nPositionID)
	{
		bDrawLine = false;
		DrawLineCenterPos = vcPos;
		nCurrentPositionID = nPositionID;
		// Example: with index 3, the committed points sit in slots 0-2 and the tail in slot 3.
		// After this call, index is 2, slot 2 holds vcPos and the line is drawn up to slot 2.
		--index;
		linePoints[index] = DrawLineCenterPos;
		// Keeps the drawn range in step with index so the stale slots after it are not rendered.
		Puzzleline.maxDrawIndex = index;

	}

	/// <summary>
	/// Clears the line and all selection state. Setting index and nCurrentPositionID back makes
	/// Update skip both the tail update and drawing until the next ShowDrawLine.
	/// </summary>
	public void ReleaseDrawLine()
	{
		bDrawLine = false;
		nCurrentPositionID = -1;
		nSelectedPuzzleID = -1;

		// The line is redrawn once here with zeroed points and a full draw range, because Update
		// stops calling Draw once index is 0.
		Puzzleline.ZeroPoints ();
		Puzzleline.minDrawIndex = 0;
		Puzzleline.Draw ();
		index = 0;
	}

	/// <summary>
	/// Each frame: commit a queued point, refresh the tail from the mouse, then draw. The commit
	/// has to come first so the tail is written into the slot after the newest point.
	/// </summary>
	void Update () {

		// Input.mousePosition is in screen pixels. Converting it into this transform's local space
		// puts it in the same space as DrawLineCenterPos for the angle tests.
		Vector3 mousePos = transform.InverseTransformPoint (Input.mousePosition);

		
		// Commits the queued cell center into the current slot and advances index. Trace from a
		// cleared line: ShowDrawLine(P) writes P to slot 0 and sets index to 1. A later
		// ShowDrawLine(Q) writes Q to slot 1 and sets index to 2, so the line runs P to Q.
		if(bDrawLine)
		{
			linePoints[index] = DrawLineCenterPos;
			++index;
			// Keeps the tail slot inside the point array. With 100 points, index reaching 99 is
			// pulled back to 98, so further commits keep overwriting slot 98 instead of running
			// past the end.
			if(index == Puzzleline.points2.Length-1)
				--index;
			// Draw range ends at the tail slot, so the committed points plus the tail are
			// rendered.
			Puzzleline.maxDrawIndex = index;
			bDrawLine = false;
		}
		
		// Only refreshes the tail once a committed point exists; with index 0 there is no segment
		// to extend.
		if(index > 0)
		{
			// Draws relative to this transform, matching the local space used for the mouse and
			// cell centers.
			DrawLinePrevPos(mousePos);
		}
		
		
		
		if(index > 0)
			Puzzleline.Draw (transform);
		
		
	}

	/// <summary>
	/// Finds where the current cell lies on the grid, measures the mouse direction from its center,
	/// and for that direction checks the neighbouring cell's puzzle ID and destroy flag, reading
	/// its line position when it qualifies. In every branch the tail slot linePoints[index]
	/// receives DrawLineCenterPos.
	/// </summary>
	void DrawLinePrevPos(Vector3 mousePos)
	{
		// No active cell (initial state or after ReleaseDrawLine), so there is no center to
		// measure from.
		if (nCurrentPositionID == -1)
			return;

		// Nine grid cases so that each one only tests directions whose neighbour exists on the
		// grid (for grids of at least 2 by 2). Positions run down each column, then on to the next
		// column.
		PuzzleManager.PuzzleDirection Direction;

		// Worked example with PuzzleWidth 5 and PuzzleHeight 4 (positions 0-19): 0 TopLeft; 1, 2
		// Left; 3 BottomLeft; 7, 11, 15 Bottom; 19 BottomRight; 17, 18 Right; 16 TopRight; 4, 8,
		// 12 Top; all others, such as 5, Center. The order matters: 19 also has row 3, but the
		// Bottom test requires position < 19, so it falls through to BottomRight.
		if (nCurrentPositionID == 0)
			Direction = PuzzleManager.PuzzleDirection.TopLeft;
		else if (nCurrentPositionID > 0 && nCurrentPositionID < PuzzleManagerScript.PuzzleHeight-1)
			Direction = PuzzleManager.PuzzleDirection.Left;
		else if (nCurrentPositionID == PuzzleManagerScript.PuzzleHeight - 1)
			Direction = PuzzleManager.PuzzleDirection.BottomLeft;
		else if (nCurrentPositionID % PuzzleManagerScript.PuzzleHeight == PuzzleManagerScript.PuzzleHeight - 1 
			&&
			nCurrentPositionID < PuzzleManagerScript.PuzzleWidth * PuzzleManagerScript.PuzzleHeight - 1)
			Direction = PuzzleManager.PuzzleDirection.Bottom;
		else if (nCurrentPositionID == PuzzleManagerScript.PuzzleWidth * PuzzleManagerScript.PuzzleHeight - 1)
			Direction = PuzzleManager.PuzzleDirection.BottomRight;
		else if (nCurrentPositionID > (PuzzleManagerScript.PuzzleWidth-1) * PuzzleManagerScript.PuzzleHeight
			&& 
			nCurrentPositionID < PuzzleManagerScript.PuzzleWidth * PuzzleManagerScript.PuzzleHeight - 1)
			Direction = PuzzleManager.PuzzleDirection.Right;
		else if (nCurrentPositionID == (PuzzleManagerScript.PuzzleWidth - 1) * PuzzleManagerScript.PuzzleHeight)
			Direction = PuzzleManager.PuzzleDirection.TopRight;
		else if (nCurrentPositionID % PuzzleManagerScript.PuzzleHeight == 0)
			Direction = PuzzleManager.PuzzleDirection.Top;
		else
			Direction = PuzzleManager.PuzzleDirection.Center;	


		// Every case computes the angle the same way, maps 45-degree sectors centered on 0, 45,
		// ..., 315 to neighbour offsets, and sends untested sectors to a final else. 0 maps to -1,
		// 45 to +H-1, 90 to +H, 135 to +H+1, 180 to +1, 225 to -H+1, 270 to -H, 315 to -H-1, where
		// H is PuzzleHeight.
		switch (Direction) {

			// Column 0, row 0: only neighbours in the next column or the next row exist, so only
			// the 90, 135 and 180 sectors are tested.
			case PuzzleManager.PuzzleDirection.TopLeft:

				Vector2 v2vCenter1 = new Vector2 (DrawLineCenterPos.x, DrawLineCenterPos.y);
				Vector2 v2vCurrent1 = new Vector2 (mousePos.x, mousePos.y);

				// getAngle returns (-180, 180], measured from +y toward +x. Mouse straight to the
				// +x side gives 90, and straight to the -y side gives 180.
				float fangle1 = getAngle(v2vCenter1, v2vCurrent1);

				// Maps negative angles onto [180, 360) so each sector is one contiguous range.
				// Example: -90 becomes 180 + (180 - 90) = 270.
				if(fangle1<0)
				{
					fangle1 = 180 + (180 + fangle1);
				}

				Vector3 PrevPos1 = Vector3.zero;


				// Sector 67.5 up to but not including 112.5, the neighbour at +PuzzleHeight (same
				// row, next column).
				if(fangle1>=67.5f && fangle1<112.5f)	// 상
				{
					// Example with PuzzleHeight 4 at position 0: target 4, which is column 1, row
					// 0.
					int nTarget = nCurrentPositionID + PuzzleManagerScript.PuzzleHeight;

					// The neighbour qualifies only if it is not flagged by
					// GetSelectedDestroyPosition, has a puzzle ID other than -1, and that ID
					// matches the selected puzzle.
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						// Splits the position back into column and row to index
						// vecPuzzleLinePosition. Example: target 4 with PuzzleHeight 4 gives
						// column 1, row 0.
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos1 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						// The tail is set to the current cell center on both the qualifying and
						// non-qualifying path.
						linePoints[index] = DrawLineCenterPos;
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
					
				}
				else if(fangle1>=112.5f && fangle1<157.5f)	// 상 우
				{
					// Diagonal toward the next column and the next row. Example with PuzzleHeight
					// 4 at position 0: target 5 (column 1, row 1).
					int nTarget = nCurrentPositionID + PuzzleManagerScript.PuzzleHeight + 1;

					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos1 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
					
				}
				else if(fangle1>=157.5f && fangle1<202.5f)	// 우
				{
					// Next row in the same column. At position 0 the target is 1.
					int nTarget = nCurrentPositionID + 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos1 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
					

				}
				else
				{
					
					// Sectors with no neighbour in the top-left cell (0-67.5 and 202.5-360) leave
					// the tail at the current center.
					linePoints[index] = DrawLineCenterPos;
				}
				break;


			// Column 0, rows between the first and last: every neighbour except those in a
			// previous column exists, so the 0 through 180 sectors are tested.
			case PuzzleManager.PuzzleDirection.Left:

				Vector2 v2vCenter2 = new Vector2 (DrawLineCenterPos.x, DrawLineCenterPos.y);
				Vector2 v2vCurrent2 = new Vector2 (mousePos.x, mousePos.y);
				
				float fangle2 = getAngle(v2vCenter2, v2vCurrent2);
				
				if(fangle2<0)
				{
					fangle2 = 180 + (180 + fangle2);
				}
				
				Vector3 PrevPos2 = Vector3.zero;
				
				
				// Sector wrapping through 0, from 337.5 up to 22.5, the previous row in the same
				// column. The range needs an OR because it crosses the 360/0 seam.
				if(fangle2>=337.5f || fangle2<22.5f)	// 하
				{
					// Adds -1, so the target is the previous row. Example with PuzzleHeight 4 at
					// position 2: target 1.
					int nTarget = nCurrentPositionID + -1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
                    bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos2 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle2>=22.5f && fangle2<67.5f)	// 하 우
				{
					// Next column, previous row. With PuzzleHeight 4 at position 2, target 5
					// (column 1, row 1).
					int nTarget = nCurrentPositionID + PuzzleManagerScript.PuzzleHeight - 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos2 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle2>=67.5f && fangle2<112.5f)	// 우
				{
					// Next column, same row. At position 2 with PuzzleHeight 4, target 6.
					int nTarget = nCurrentPositionID + PuzzleManagerScript.PuzzleHeight;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos2 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle2>=112.5f && fangle2<157.5f)	// 상 우
				{
					// Next column, next row. At position 2 with PuzzleHeight 4, target 7 (column
					// 1, row 3).
					int nTarget = nCurrentPositionID + PuzzleManagerScript.PuzzleHeight + 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos2 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle2>=157.5f && fangle2<202.5f)	// 우
				{
					// Same column, next row. At position 2, target 3.
					int nTarget = nCurrentPositionID + 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos2 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
					
				}
				else
				{
					
					// Remaining sectors (202.5 to 337.5) would point into a previous column, which
					// column 0 lacks.
					linePoints[index] = DrawLineCenterPos;
				}
			break;


			// Column 0, last row (position PuzzleHeight - 1): only the previous row, the next
			// column's previous row and the next column are tested.
			case PuzzleManager.PuzzleDirection.BottomLeft:

				Vector2 v2vCenter3 = new Vector2 (DrawLineCenterPos.x, DrawLineCenterPos.y);
				Vector2 v2vCurrent3 = new Vector2 (mousePos.x, mousePos.y);
				
				float fangle3 = getAngle(v2vCenter3, v2vCurrent3);
				
				if(fangle3<0)
				{
					fangle3 = 180 + (180 + fangle3);
				}
				
				Vector3 PrevPos3 = Vector3.zero;
				
				
				// Previous row in the same column, using the sector that wraps through 0.
				if(fangle3>=337.5f || fangle3<22.5f)	// 하
				{
					// Example with PuzzleHeight 4 at position 3: target 2.
					int nTarget = nCurrentPositionID - 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos3 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle3>=22.5f && fangle3<67.5f)	// 하 우
				{
					// Example with PuzzleHeight 4 at position 3: target 6, column 1, row 2.
					int nTarget = nCurrentPositionID + PuzzleManagerScript.PuzzleHeight - 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos3 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle3>=67.5f && fangle3<112.5f)	// 우
				{
					// Example with PuzzleHeight 4 at position 3: target 7, column 1, row 3.
					int nTarget = nCurrentPositionID + PuzzleManagerScript.PuzzleHeight;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos3 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else
				{
					
					// Sectors from 112.5 to 337.5 would need a next row or a previous column,
					// which this corner lacks.
					linePoints[index] = DrawLineCenterPos;
				}
			break;


			// Last row, not in the first or last column: the 135 to 225 sectors are untested,
			// because they would lead to a row past the last one.
			case PuzzleManager.PuzzleDirection.Bottom:

				Vector2 v2vCenter4 = new Vector2 (DrawLineCenterPos.x, DrawLineCenterPos.y);
				Vector2 v2vCurrent4 = new Vector2 (mousePos.x, mousePos.y);
				
				float fangle4 = getAngle(v2vCenter4, v2vCurrent4);
				
				if(fangle4<0)
				{
					fangle4 = 180 + (180 + fangle4);
				}
				
				Vector3 PrevPos4 = Vector3.zero;
				
				
				// Previous row, using the sector that wraps through 0.
				if(fangle4>=337.5f || fangle4<22.5f)	// 하
				{
					int nTarget = nCurrentPositionID - 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos4 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle4>=22.5f && fangle4<67.5f)	// 하 우
				{
					// Example with PuzzleHeight 4 at position 7: target 10 (column 2, row 2).
					int nTarget = nCurrentPositionID + PuzzleManagerScript.PuzzleHeight - 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos4 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle4>=67.5f && fangle4<112.5f)	// 우
				{
					// Example with PuzzleHeight 4 at position 7: target 11 (column 2, row 3).
					int nTarget = nCurrentPositionID + PuzzleManagerScript.PuzzleHeight;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos4 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle4>=247.5f && fangle4<292.5f)	// 좌
				{
					// Previous column, same row. Example with PuzzleHeight 4 at position 7: target
					// 3.
					int nTarget = nCurrentPositionID - PuzzleManagerScript.PuzzleHeight;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos4 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle4>=292.5f && fangle4<337.5f)	// 좌 하
				{
					// Previous column, previous row. Example with PuzzleHeight 4 at position 7:
					// target 2 (column 0, row 2).
					int nTarget = nCurrentPositionID - PuzzleManagerScript.PuzzleHeight - 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos4 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else
				{
					
					linePoints[index] = DrawLineCenterPos;
				}
			break;


			// Last column, last row (position PuzzleWidth * PuzzleHeight - 1): only the previous
			// row, the previous column and their diagonal are tested.
			case PuzzleManager.PuzzleDirection.BottomRight:

				Vector2 v2vCenter5 = new Vector2 (DrawLineCenterPos.x, DrawLineCenterPos.y);
				Vector2 v2vCurrent5 = new Vector2 (mousePos.x, mousePos.y);
				
				float fangle5 = getAngle(v2vCenter5, v2vCurrent5);
				
				if(fangle5<0)
				{
					fangle5 = 180 + (180 + fangle5);
				}
				
				Vector3 PrevPos5 = Vector3.zero;
				
				
				if(fangle5>=337.5f || fangle5<22.5f)	// 하
				{
					// Example with a 5 by 4 grid at position 19: target 18.
					int nTarget = nCurrentPositionID - 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos5 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle5>=247.5f && fangle5<292.5f)	// 좌
				{
					// Example with a 5 by 4 grid at position 19: target 15, column 3, row 3.
					int nTarget = nCurrentPositionID - PuzzleManagerScript.PuzzleHeight;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos5 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle5>=292.5f && fangle5<337.5f)	// 좌 하
				{
					// Example with a 5 by 4 grid at position 19: target 14, column 3, row 2.
					int nTarget = nCurrentPositionID - PuzzleManagerScript.PuzzleHeight - 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos5 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else
				{
					
					// Every other sector would need a next row or a next column, which this corner
					// lacks.
					linePoints[index] = DrawLineCenterPos;
				}
			break;


			// Last column, rows between the first and last: the 22.5 to 157.5 sectors are
			// untested, because they lead to a next column.
			case PuzzleManager.PuzzleDirection.Right:

				Vector2 v2vCenter6 = new Vector2 (DrawLineCenterPos.x, DrawLineCenterPos.y);
				Vector2 v2vCurrent6 = new Vector2 (mousePos.x, mousePos.y);
				
				float fangle6 = getAngle(v2vCenter6, v2vCurrent6);
				
				if(fangle6<0)
				{
					fangle6 = 180 + (180 + fangle6);
				}
				
				Vector3 PrevPos6 = Vector3.zero;
				
				
				if(fangle6>=337.5f || fangle6<22.5f)	// 하
				{
					// Previous row, using the sector that wraps through 0. Example in a 5 by 4
					// grid at position 17: target 16.
					int nTarget = nCurrentPositionID + -1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos6 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle6>=157.5f && fangle6<202.5f)	// 우
				{
					// Next row, same column. Example in a 5 by 4 grid at position 17: target 18.
					int nTarget = nCurrentPositionID + 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos6 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
					
				}
				else if(fangle6>=202.5f && fangle6<247.5f)	// 좌 상
				{
					// Previous column, next row. Example in a 5 by 4 grid at position 17: target
					// 14 (column 3, row 2).
					int nTarget = nCurrentPositionID - PuzzleManagerScript.PuzzleHeight + 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos6 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
					
				}
				else if(fangle6>=247.5f && fangle6<292.5f)	// 좌
				{
					// Previous column, same row. Example in a 5 by 4 grid at position 17: target
					// 13.
					int nTarget = nCurrentPositionID - PuzzleManagerScript.PuzzleHeight;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos6 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle6>=292.5f && fangle6<337.5f)	// 좌 하
				{
					// Previous column, previous row. Example in a 5 by 4 grid at position 17:
					// target 12 (column 3, row 0).
					int nTarget = nCurrentPositionID - PuzzleManagerScript.PuzzleHeight - 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos6 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else
				{
					
					linePoints[index] = DrawLineCenterPos;
				}
			break;


			// Last column, row 0 (position (PuzzleWidth - 1) * PuzzleHeight): only the next row,
			// the previous column and their diagonal are tested.
			case PuzzleManager.PuzzleDirection.TopRight:

				Vector2 v2vCenter7 = new Vector2 (DrawLineCenterPos.x, DrawLineCenterPos.y);
				Vector2 v2vCurrent7 = new Vector2 (mousePos.x, mousePos.y);
				
				float fangle7 = getAngle(v2vCenter7, v2vCurrent7);
				
				if(fangle7<0)
				{
					fangle7 = 180 + (180 + fangle7);
				}
				
				Vector3 PrevPos7 = Vector3.zero;

				// Sector 157.5 to 202.5, the next row in the same column.
				if(fangle7>=157.5f && fangle7<202.5f)	// 우
				{
					// Example in a 5 by 4 grid at position 16: target 17.
					int nTarget = nCurrentPositionID + 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos7 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
					
				}
				else if(fangle7>=202.5f && fangle7<247.5f)	// 좌 상
				{
					// Example in a 5 by 4 grid at position 16: target 13 (column 3, row 1).
					int nTarget = nCurrentPositionID - PuzzleManagerScript.PuzzleHeight + 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos7 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
					
				}
				else if(fangle7>=247.5f && fangle7<292.5f)	// 좌
				{
					// Example in a 5 by 4 grid at position 16: target 12 (column 3, row 0).
					int nTarget = nCurrentPositionID - PuzzleManagerScript.PuzzleHeight;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos7 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else
				{
					
					linePoints[index] = DrawLineCenterPos;
				}
			break;


			// Row 0, not in the first or last column: the sectors from 292.5 through 67.5 are
			// untested, because they lead to a row before row 0.
			case PuzzleManager.PuzzleDirection.Top:

				Vector2 v2vCenter8 = new Vector2 (DrawLineCenterPos.x, DrawLineCenterPos.y);
				Vector2 v2vCurrent8 = new Vector2 (mousePos.x, mousePos.y);
				
				float fangle8 = getAngle(v2vCenter8, v2vCurrent8);
				
				if(fangle8<0)
				{
					fangle8 = 180 + (180 + fangle8);
				}
				
				Vector3 PrevPos8 = Vector3.zero;
				
				
				// Sector centered on 90, the next column in the same row.
				if(fangle8>=67.5f && fangle8<112.5f)	// 상
				{
					// Example with PuzzleHeight 4 at position 8: target 12.
					int nTarget = nCurrentPositionID + PuzzleManagerScript.PuzzleHeight;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos8 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
					
				}
				else if(fangle8>=112.5f && fangle8<157.5f)	// 상 우
				{
					// Example with PuzzleHeight 4 at position 8: target 13 (column 3, row 1).
					int nTarget = nCurrentPositionID + PuzzleManagerScript.PuzzleHeight + 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos8 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
					
				}
				else if(fangle8>=157.5f && fangle8<202.5f)	// 우
				{
					// Example with PuzzleHeight 4 at position 8: target 9.
					int nTarget = nCurrentPositionID + 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos8 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
					
				}
				else if(fangle8>=202.5f && fangle8<247.5f)	// 좌 상
				{
					// Example with PuzzleHeight 4 at position 8: target 5 (column 1, row 1).
					int nTarget = nCurrentPositionID - PuzzleManagerScript.PuzzleHeight + 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos8 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
					
				}
				else if(fangle8>=247.5f && fangle8<292.5f)	// 좌
				{
					// Example with PuzzleHeight 4 at position 8: target 4.
					int nTarget = nCurrentPositionID - PuzzleManagerScript.PuzzleHeight;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos8 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else
				{
					
					linePoints[index] = DrawLineCenterPos;
				}
			break;


			// Interior cell: all eight neighbours exist, so every sector is tested and the final
			// else is only reached by angles outside [0, 360).
			case PuzzleManager.PuzzleDirection.Center:

				Vector2 v2vCenter9 = new Vector2 (DrawLineCenterPos.x, DrawLineCenterPos.y);
				Vector2 v2vCurrent9 = new Vector2 (mousePos.x, mousePos.y);
				
				float fangle9 = getAngle(v2vCenter9, v2vCurrent9);
				
				if(fangle9<0)
				{
					fangle9 = 180 + (180 + fangle9);
				}
				
				Vector3 PrevPos9 = Vector3.zero;
				
				
				// Previous row, using the sector that wraps through 0. Example with PuzzleHeight 4
				// at position 5: target 4.
				if(fangle9>=337.5f || fangle9<22.5f)	// 하
				{
					int nTarget = nCurrentPositionID - 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos9 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];
						
						
						linePoints[index] = DrawLineCenterPos;
						
					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle9>=22.5f && fangle9<67.5f)	// 하 우
				{
					// Example with PuzzleHeight 4 at position 5: target 8 (column 2, row 0).
					int nTarget = nCurrentPositionID + PuzzleManagerScript.PuzzleHeight - 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos9 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle9>=67.5f && fangle9<112.5f)	// 우
				{
					// Example with PuzzleHeight 4 at position 5: target 9.
					int nTarget = nCurrentPositionID + PuzzleManagerScript.PuzzleHeight;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos9 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle9>=112.5f && fangle9<157.5f)	// 상 우
				{
					// Example with PuzzleHeight 4 at position 5: target 10 (column 2, row 2).
					int nTarget = nCurrentPositionID + PuzzleManagerScript.PuzzleHeight + 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos9 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle9>=157.5f && fangle9<202.5f)	// 우
				{
					// Example with PuzzleHeight 4 at position 5: target 6.
					int nTarget = nCurrentPositionID + 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos9 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
					
				}
				else if(fangle9>=202.5f && fangle9<247.5f)	// 좌 상
				{
					// Example with PuzzleHeight 4 at position 5: target 2 (column 0, row 2).
					int nTarget = nCurrentPositionID - PuzzleManagerScript.PuzzleHeight + 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos9 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
					
				}
				else if(fangle9>=247.5f && fangle9<292.5f)	// 좌
				{
					// Example with PuzzleHeight 4 at position 5: target 1.
					int nTarget = nCurrentPositionID - PuzzleManagerScript.PuzzleHeight;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos9 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else if(fangle9>=292.5f && fangle9<337.5f)	// 좌 하
				{
					// Example with PuzzleHeight 4 at position 5: target 0 (column 0, row 0).
					int nTarget = nCurrentPositionID - PuzzleManagerScript.PuzzleHeight - 1;
					
					int nPuzzleID = PuzzleManagerScript.GetPuzzleID2Position (nTarget);
					bool isDestroy = PuzzleManagerScript.GetSelectedDestroyPosition(nTarget);

					if(!isDestroy && nPuzzleID != -1 && nPuzzleID == nSelectedPuzzleID)
					{
						
						int nColumn = nTarget / PuzzleManagerScript.PuzzleHeight;
						int nRow = nTarget % PuzzleManagerScript.PuzzleHeight;
						PrevPos9 = PuzzleManagerScript.vecPuzzleLinePosition [nColumn, nRow];

						linePoints[index] = DrawLineCenterPos;

					}
					else
					{
						linePoints[index] = DrawLineCenterPos;
					}
				}
				else
				{
					
					linePoints[index] = DrawLineCenterPos;
				}
			break;


			// Logs the position that fell outside the nine cases.
			default:
				Debug.Log ("할당되지 않은 포지션 : " + nCurrentPositionID);
			break;
		}
	}



	/// <summary>
	/// Rotates the x and y of current by fAngle degrees and returns the two results in swapped
	/// order, with z set to 0.
	/// </summary>
	Vector3 SetAngle(Vector3 current,float fAngle)
	{
		float fRot = fAngle * Mathf.Deg2Rad;
		
		// Standard 2D rotation: x' = cos*x - sin*y and y' = sin*x + cos*y. Example: (1, 0) rotated
		// by 90 gives x' near 0 and y' = 1.
		float fX = Mathf.Cos (fRot) * current.x + -Mathf.Sin (fRot) * current.y;
		float fY = Mathf.Sin (fRot) * current.x + Mathf.Cos (fRot) * current.y;
		
		
		// The rotated y goes into x and the rotated x into y, so the 90-degree example above
		// returns about (1, 0, 0).
		Vector3 vcReturn = new Vector3 (fY, fX, 0);
		
		return vcReturn;
	}

	/// <summary>
	/// Returns the direction from a to b in degrees, in (-180, 180], measured from +y toward +x
	/// rather than from +x.
	/// </summary>
	float getAngle(Vector2 a, Vector2 b) {
		float angle_x = b.x - a.x;
		float angle_y = b.y - a.y;
		// Passing x first and y second to Atan2 is what makes 0 mean +y. Examples from a = (0, 0):
		// b = (1, 0) gives 90, b = (0, -1) gives 180, and b = (-1, 0) gives -90, which callers
		// turn into 270.
		float radian = Mathf.Atan2 (angle_x, angle_y);
		// Converts radians to degrees; pi maps to 180.
		float angle = radian * 180 / Mathf.PI;
			
		return angle;
	}


}
