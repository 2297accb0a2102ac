/*
 * Plays the computer side of a board game by choosing a cell and clicking it after a short random
 * delay. DoTurn picks the cell at once through FindCell, which ranks every cell with HowNice,
 * IsSafe, AboutToBurst and HowManyLeft against the grid of the gameManager on the same object.
 * DoTurn then starts the timer t; Update counts it down, animates a "thinking" label, and calls
 * ClickNow at zero. ClickNow plays the stored cell with color 1 or runs a pending undo. The static
 * tDone and winColor drive a separate face animation on the same label, and OnDestroy resets both
 * because they outlive the instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoBot : MonoBehaviour
{
	/// <summary>
	/// Winner recorded by WhoWon, -1 until one is set. Only 0 is tested, and it chooses the
	/// "&gt;:P" face; any other value gives ":D".
	/// </summary>
	static int winColor = -1;
	List<Vector2> cells;
	List<Vector2> fullBesideOpponentCells;
	List<Vector2> bestCells;
	List<Vector2> niceCells;
	List<Vector2> stillNiceCells;
	List<Vector2> stillStillNiceCells;
	List<Vector2> cornerCells;
	
	[SerializeField] UILabel thinking;
	/// <summary>
	/// t is the delay before ClickNow fires and tx the interval between steps of the thinking-dots
	/// cycle; DoTurn sets both.
	/// </summary>
	public float t = 0, tx = 0;
	/// <summary>
	/// Static countdown for the face animation; while it is positive, Update swaps faces every 0.5
	/// seconds.
	/// </summary>
	public static float tDone = 0;
	/// <summary>
	/// Cell chosen by DoTurn and played later by ClickNow; it is not recomputed at click time.
	/// </summary>
	Vector2 cell;
	[SerializeField] GameObject hasWon;
	GameObject undo;

	/// <summary>
	/// 0 picks uniformly from all playable cells; any other value uses the tiered choice in
	/// FindCell.
	/// </summary>
	public static int botMode = 1;

	void Start()
	{
		undo = GameObject.Find("undo");
	}

	void Update()
	{
		if(tDone > 0){
			tDone -= Time.deltaTime;
			if(tDone <= 0){
				// Each face stays for 0.5 seconds, and the timer rearms itself, so once started
				// the faces keep alternating.
				tDone = 0.5f;
				if(thinking.text == ">:P"){
					thinking.text = ">:(";
				}else if(thinking.text == ">:("){
					thinking.text = ">:P";
				}else if(thinking.text == ":D"){
					thinking.text = ";)";
				}else if(thinking.text == ";)"){
					thinking.text = ":D";
				}else if(winColor == 0){
					thinking.text = ">:P";
				}else{
					thinking.text = ":D";
				}
			}
		}

		if(t > 0){
			t -= Time.deltaTime;
			tx -= Time.deltaTime;

			// The dots stop advancing while the win panel is shown, though t still counts down.
			if(tx <= 0 && !hasWon.activeInHierarchy){
				if(thinking.text == "thinking"){
					thinking.text = "thinking.";
				}else if(thinking.text == "thinking."){
					thinking.text = "thinking..";
				}else if(thinking.text == "thinking.."){
					thinking.text = "thinking...";
				}else if(thinking.text == "thinking..."){
					thinking.text = "thinking";
				}else{
					// Any other text, including a face, restarts the cycle at "thinking".
					thinking.text = "thinking";
				}

				tx = 0.25f;
			}

			if(t <= 0){
				ClickNow();
			}
		}
	}

	/// <summary>
	/// Returns how many more balls a cell takes before it is full: capacity is 1 on a corner, 2 on
	/// an edge and 3 inside. For example, an edge cell with 2 balls returns 0, and an inside cell
	/// with 1 ball returns 2. The coordinates must be in range, since the grid is indexed directly.
	/// </summary>
	int HowManyLeft(int x, int y)
	{
		int balls = GetComponent<gameManager>().grid[x, y].numBalls;
		int capacity = 0;
		
		if((x + 1 == gameManager.maxX || x == 0) && (y + 1 == gameManager.maxY || y == 0))
		{
			capacity = 1;
		}else if(x + 1 == gameManager.maxX || x == 0 || y + 1 == gameManager.maxY  || y == 0){
			capacity = 2;
		}else{
			capacity = 3;
		}
		
		return capacity - balls;
	}
	
	/// <summary>
	/// The bounds test runs first, so out-of-range coordinates return false without indexing the
	/// grid; FindCell relies on this when it probes i + 1 or j - 1 unchecked.
	/// </summary>
	bool AboutToBurst(int x, int y)
	{
		if( x < gameManager.maxX && x >= 0 && y < gameManager.maxY && y >= 0 && HowManyLeft(x, y) == 0){
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// True when none of the up to four orthogonal neighbours is a color 0 cell with no room left;
	/// each bounds check skips off-board neighbours.
	/// </summary>
	bool IsSafe(int x, int y)
	{
		if(!(x + 1 < gameManager.maxX && GetComponent<gameManager>().grid[x + 1, y].itsColor == 0 && AboutToBurst(x + 1, y))){
			if(!(x - 1 >= 0 && GetComponent<gameManager>().grid[x - 1, y].itsColor == 0 && AboutToBurst(x - 1, y))){
				if(!(y + 1 < gameManager.maxY && GetComponent<gameManager>().grid[x, y + 1].itsColor == 0 && AboutToBurst(x, y + 1))){
					if(!(y - 1 >= 0 && GetComponent<gameManager>().grid[x, y - 1].itsColor == 0 && AboutToBurst(x, y - 1))){
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Scores an empty or own cell from 0 to 4, where a higher score means a stronger move. A cell
	/// that is already full scores 0 here, because FindCell handles full cells separately.
	/// </summary>
	int HowNice(int x, int y)
	{
		int howManyLeft = 0;
		
		// Color 0 cells score 0, so only cells that FindCell may play get ranked.
		if(GetComponent<gameManager>().grid[x, y].itsColor != 0){
			howManyLeft = HowManyLeft(x, y);
		}else{
			return 0;
		}
		
		// A full cell scores 0 here; FindCell ranks full cells through its own bursting tests.
		if(howManyLeft == 0){
			return 0;
		}
		
		// Score 4 means a color 0 neighbour has exactly as many left as this cell and this cell is
		// safe; for example, two inside neighbours with 1 ball each both have 2 left. Every tier
		// also requires IsSafe, and when it fails the next tier is tried.
		if

		(

			(x + 1 < gameManager.maxX && GetComponent<gameManager>().grid[x + 1, y].itsColor == 0 && HowManyLeft(x + 1, y) == howManyLeft) ||

			(x - 1 >= 0 && GetComponent<gameManager>().grid[x - 1, y].itsColor == 0 && HowManyLeft(x - 1, y) == howManyLeft) ||

			(y + 1 < gameManager.maxY && GetComponent<gameManager>().grid[x, y + 1].itsColor == 0 && HowManyLeft(x, y + 1) == howManyLeft) ||
			
			(y - 1 >= 0 && GetComponent<gameManager>().grid[x, y - 1].itsColor == 0 && HowManyLeft(x, y - 1) == howManyLeft)

		)

		if(IsSafe(x, y)){
			return 4;
		}

		// Score 3 relaxes the match to a color 0 neighbour with at least as many left.
		if

		(
			
			(x + 1 < gameManager.maxX && GetComponent<gameManager>().grid[x + 1, y].itsColor == 0 && HowManyLeft(x + 1, y) >= howManyLeft) ||
			
			(x - 1 >= 0 && GetComponent<gameManager>().grid[x - 1, y].itsColor == 0 && HowManyLeft(x - 1, y) >= howManyLeft) ||
			
			(y + 1 < gameManager.maxY && GetComponent<gameManager>().grid[x, y + 1].itsColor == 0 && HowManyLeft(x, y + 1) >= howManyLeft) ||
			
			(y - 1 >= 0 && GetComponent<gameManager>().grid[x, y - 1].itsColor == 0 && HowManyLeft(x, y - 1) >= howManyLeft)
			
		)

		if(IsSafe(x, y)){
			return 3;
		}

		// Score 2 applies only on a corner (the capacity-1 test of HowManyLeft). It needs
		// howManyLeft of 1 and a neighbour that is not color 1 with at least 1 left.
		if((x + 1 >= gameManager.maxX || x <= 0) && (y + 1 >= gameManager.maxY || y <= 0)){
		
			if
			
			(
				
				(x + 1 < gameManager.maxX && GetComponent<gameManager>().grid[x + 1, y].itsColor != 1 && HowManyLeft(x + 1, y) >= howManyLeft && howManyLeft == 1) ||
				
				(x - 1 >= 0 && GetComponent<gameManager>().grid[x - 1, y].itsColor != 1 && HowManyLeft(x - 1, y) >= howManyLeft && howManyLeft == 1) ||
				
				(y + 1 < gameManager.maxY && GetComponent<gameManager>().grid[x, y + 1].itsColor != 1 && HowManyLeft(x, y + 1) >= howManyLeft && howManyLeft == 1) ||
				
				(y - 1 >= 0 && GetComponent<gameManager>().grid[x, y - 1].itsColor != 1 && HowManyLeft(x, y - 1) >= howManyLeft && howManyLeft == 1)
				
			)
			
			if(IsSafe(x, y)){
				return 2;
			}
			
		}

		// Score 1 means some neighbour that is not color 1 has strictly more left than this cell.
		if

		(
			
			(x + 1 < gameManager.maxX && GetComponent<gameManager>().grid[x + 1, y].itsColor != 1  && HowManyLeft(x + 1, y) > howManyLeft) ||
			
			(x - 1 >= 0 && GetComponent<gameManager>().grid[x - 1, y].itsColor != 1  && HowManyLeft(x - 1, y) > howManyLeft) ||
			
			(y + 1 < gameManager.maxY && GetComponent<gameManager>().grid[x, y + 1].itsColor != 1  && HowManyLeft(x, y + 1) > howManyLeft) ||
			
			(y - 1 >= 0 && GetComponent<gameManager>().grid[x, y - 1].itsColor != 1  && HowManyLeft(x, y - 1) > howManyLeft)
			
		)

		if(IsSafe(x, y)){
			return 1;
		}
		
		return 0;
	}

	/// <summary>
	/// All lists are rebuilt on every call. Tier order is: capture a full opponent neighbour by
	/// bursting, then scores 4, 3, 2 and 1, then full cells beside any opponent cell, then any
	/// empty or own cell.
	/// </summary>
	Vector2 FindCell()
	{
		// Fresh lists on each call, so nothing from an earlier turn affects the choice.
		cells = new List<Vector2>();
		fullBesideOpponentCells = new List<Vector2>();
		bestCells = new List<Vector2>();
		niceCells = new List<Vector2>();
		stillNiceCells = new List<Vector2>();
		stillStillNiceCells = new List<Vector2>();
		cornerCells = new List<Vector2>();

		for(int i = 0; i < gameManager.maxX; i++)
		{
			for(int j = 0; j < gameManager.maxY; j++)
			{	
				// Best tier: an own color 1 cell with no room left beside a color 0 cell that also
				// has none. In each term AboutToBurst checks bounds first, and && stops before the
				// out-of-range grid index.
				if(GetComponent<gameManager>().grid[i, j].itsColor == 1 && AboutToBurst(i, j) && 
				   ((AboutToBurst(i + 1, j) && GetComponent<gameManager>().grid[i + 1, j].itsColor == 0) ||
				 	(AboutToBurst(i - 1, j) && GetComponent<gameManager>().grid[i - 1, j].itsColor == 0) ||
				 	(AboutToBurst(i, j + 1) && GetComponent<gameManager>().grid[i, j + 1].itsColor == 0) ||
				 	(AboutToBurst(i, j - 1) && GetComponent<gameManager>().grid[i, j - 1].itsColor == 0))){
					bestCells.Add(new Vector2(i, j));
				}else if(HowNice(i, j) == 4){
					
					// The else-if chain places each cell only in the first tier it matches and
					// calls HowNice again for each test.
					niceCells.Add(new Vector2(i, j));
				
				}else if(HowNice(i, j) == 3){

					stillNiceCells.Add(new Vector2(i, j));
				
				}else if(HowNice(i, j) == 2){
					
					cornerCells.Add(new Vector2(i, j));
					
				}else if(HowNice(i, j) == 1){
				
					stillStillNiceCells.Add(new Vector2(i, j));

				}else if(GetComponent<gameManager>().grid[i, j].itsColor == 1 && AboutToBurst(i, j) && ((i + 1 < gameManager.maxX && GetComponent<gameManager>().grid[i + 1, j].itsColor == 0) ||
				         (i - 1 >= 0 && GetComponent<gameManager>().grid[i - 1, j].itsColor == 0) ||
				         (j + 1 < gameManager.maxY && GetComponent<gameManager>().grid[i, j + 1].itsColor == 0) ||
				         (j - 1 >= 0 && GetComponent<gameManager>().grid[i, j - 1].itsColor == 0))){

					// An own full cell beside any color 0 cell, whatever that neighbour holds;
					// unlike the best tier, the neighbour need not be full.
					fullBesideOpponentCells.Add(new Vector2(i, j));

				}
				
				// Any empty or own cell is a legal fallback. cells must be non-empty or
				// Random.Range(0, 0) returns 0 and indexing throws.
				if(GetComponent<gameManager>().grid[i, j].itsColor != 0){
					cells.Add(new Vector2(i, j));
				}
			}
		}

		// Within a tier the cell is picked uniformly, and the integer Random.Range excludes its
		// upper bound.
		if(botMode == 0){
			return cells[Random.Range(0, cells.Count)];
		}else{
			if(bestCells.Count != 0){
				return bestCells[Random.Range(0, bestCells.Count)];
			}else if(niceCells.Count != 0){
				return niceCells[Random.Range(0, niceCells.Count)];
			}else if(stillNiceCells.Count != 0){
				return stillNiceCells[Random.Range(0, stillNiceCells.Count)];
			}else if(cornerCells.Count != 0){
				return cornerCells[Random.Range(0, cornerCells.Count)];
			}else if(stillStillNiceCells.Count != 0 && Random.Range(0, 3) < 2){
				// The score-1 tier is taken with probability 2 in 3, since Random.Range(0, 3)
				// yields 0, 1 or 2. On a failed roll the chain falls through.
				return stillStillNiceCells[Random.Range(0, stillStillNiceCells.Count)];
			}else if(Random.Range(0, 4) == 0 && fullBesideOpponentCells.Count != 0){
				// Full cells beside an opponent are used only on a 1 in 4 roll. Otherwise, or when
				// that list is empty, any playable cell is picked.
				return fullBesideOpponentCells[Random.Range(0, fullBesideOpponentCells.Count)];
			}else{
				return cells[Random.Range(0, cells.Count)];
			}
		}
	}

	public void DoTurn()
	{
		// The label is shown before the win check, so it appears even when no move follows. The
		// delay is 0.5 to 1.3 seconds, and the cell is fixed now, not when ClickNow runs.
		NGUITools.SetActive(thinking.gameObject, true);

		if(hasWon.activeInHierarchy){
			return;
		}

		t = Random.Range(0.5f, 1.3f);
		tx = 0.25f;
		cell = FindCell();
	}

	public static void WhoWon(int won)
	{
		winColor = won;
	}

	void ClickNow()
	{
		// The win panel blocks the move even after the timer has run out.
		if(hasWon.activeInHierarchy){
			return;
		}

		// A pending undo replaces the bot's move for this turn.
		if(undoScript.doUndo){
			undo.GetComponent<undoScript>().DoUndoSP();
		}else{
			// Passes color 1, the same color FindCell treats as the bot's own.
			GetComponent<gameManager>().clickedPos((int)cell.x, (int)cell.y, 1);
		}

		NGUITools.SetActive(thinking.gameObject, false);
		// The undo button stays disabled after the bot moves.
		undo.GetComponent<UIButton>().isEnabled = false;

		// The quit prompt's volume slider is found only while the prompt is open, and the board then
		// stays closed.
		if(GameObject.Find("volume") != null) GetComponent<clickManager>().canClick = false;

	}

	void OnDestroy()
	{
		// Both statics outlive this instance, so they return to their starting values: no face
		// animation and no winner.
		tDone = 0; winColor = -1;
	}
}
