/*
 * Runs the board logic of a game where cells fill with colored balls and overflow onto their
 * neighbours. grid holds each cell's ball count and owning color, and clickedPos is the entry
 * point for every move: it saves undo state, then calls plopSphereAt to add a ball. When a cell
 * reaches capacity, plopSphereAt calls explode, which empties the cell and launches balls toward
 * its neighbours. Update animates those balls over a quarter second through the shared balls list
 * and time counter, then calls turnEnds and passes the turn once isAnimating clears. checkWinner
 * is debounced through goCheck and goCheck_t, and startGame must run before any move because it
 * sizes grid and creates the lists.
 */
using UnityEngine;
using System.Collections;

public partial class gameManager : MonoBehaviour {

	/// <summary>
	/// Raised by Update when the checkWinner countdown expires, so the next checkWinner call runs
	/// the full check; checkWinner lowers it again.
	/// </summary>
	private bool goCheck;
	/// <summary>
	/// Seconds left before a requested winner check runs; clickedPos zeroes it, which drops any
	/// pending check.
	/// </summary>
	private float goCheck_t;

	/// <summary>
	/// Prefabs for a cell holding one, two and three balls; sphere_1 is also cloned for each ball
	/// thrown by an explosion.
	/// </summary>
	public GameObject sphere_1;
	public GameObject sphere_2;
	public GameObject sphere_3;
	
	/// <summary>
	/// State of one grid cell: numBalls is how many balls it holds and itsColor is the owning turn
	/// index, with -1 meaning unowned.
	/// </summary>
	public struct cellInfo
	{
		public int numBalls;
		public int itsColor;
		public cellInfo(int balls, int ownerColor)
		{
			numBalls = balls;
			itsColor = ownerColor;
		}
	}
	
	/// <summary>
	/// A ball in flight during an explosion, which Update moves from its source cell's world
	/// position to a neighbour's.
	/// </summary>
	private struct ballStruct
	{
		public GameObject ballObj;
		public Vector3 from;
		public Vector3 to;
		public ballStruct(Vector3 fromPos, Vector3 toPos, GameObject _ballObj)
		{
			ballObj = _ballObj;
			from = fromPos;
			to = toPos;
		}
	}
	
	/// <summary>
	/// Grid width and height in cells, set by startGame from mode.GridSize; every grid loop in this
	/// class is bounded by them.
	/// </summary>
	public static int maxX;
	public static int maxY;
	/// <summary>
	/// Balls currently in flight; explode fills it and Update walks it on each frame of the
	/// animation.
	/// </summary>
	public static ArrayList balls;
	private ArrayList newPlopsAt;
	/// <summary>
	/// Animation timer: explode sets it to 0.25 and Update counts it down; once it is negative,
	/// Update stops moving balls and checks whether the turn can end.
	/// </summary>
	private float time;
	public cellInfo[,] grid;
	/// <summary>
	/// Set by explode and left set until turnEnds clears it; while it is set, the turn does not
	/// pass.
	/// </summary>
	private bool isAnimating;
	
	private turnManager turnM;
	/// <summary>
	/// Turn indices whose color has vanished from the board, each added once by checkWinner.
	/// </summary>
	public ArrayList lostTurns;

	private bool startCheckingWinner;
	
	/// <summary>
	/// Where a cell lies on the board, which fixes how many neighbours it has and so how many balls
	/// it can hold before exploding.
	/// </summary>
	private enum logicPos
	{
		center , bottom , left , right , bottomLeft , bottomRight , top , topLeft , topRight
	}
	
	private audioManager am;


	/// <summary>
	/// Uniform scale for spawned ball objects, chosen together with the grid dimensions so that
	/// balls fit the cell spacing used by convertPos.
	/// </summary>
	public static int size;

	[SerializeField]
	private GameObject undoSmall;
	[SerializeField]
	private GameObject undoBig;
	[SerializeField]
	private GameObject thinkingLbl;
	
	// Use this for initialization
	void Start () {
		// The undo turn counter restarts before the board is built.
		undoScript.turnNum=0;
		startGame();
	}
	public void startGame()
	{
		// Three layouts: GridSize 2 gives 15 by 10 cells at scale 5, GridSize 0 gives 7 by 5 at
		// scale 10, and any other value gives 9 by 6 at scale 8. The matching undo button is shown
		// and handed to audioManager.
		if(mode.GridSize==2)
		{
			maxX=15;
			maxY=10;
			size = 5;
			NGUITools.SetActive(undoBig,false);
			NGUITools.SetActive(undoSmall,true);
			audioManager.undoButton = undoSmall;
		}
		else if(mode.GridSize==0)
		{
			maxX=7;
			maxY=5;
			size = 10;
			NGUITools.SetActive(undoSmall,false);
			NGUITools.SetActive(undoBig,true);
			audioManager.undoButton = undoBig;
		}
		else
		{
			maxX=9;
			maxY=6;
			size = 8;
			NGUITools.SetActive(undoBig,false);
			NGUITools.SetActive(undoSmall,true);
			audioManager.undoButton = undoSmall;
		}
		
		am = GetComponent<audioManager>();
		lostTurns = new ArrayList();
		turnM = this.GetComponent<turnManager>();
		newPlopsAt = new ArrayList();
		isAnimating = false;

		balls = new ArrayList();
		
		time = 0;
		// Every cell starts empty and unowned; colorAt and checkWinner rely on -1 meaning no
		// owner.
		grid = new cellInfo[maxX,maxY];
		
		for(int i=0;i<maxX;++i)
		{
			for(int j=0;j<maxY;++j)
			{
				grid[i,j] = new cellInfo(0,-1);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Delay for checkWinner: when the countdown crosses zero, goCheck is raised so that the
		// call below passes its guard and runs the real check.
		if(goCheck_t>0)
		{
			goCheck_t-=Time.deltaTime;
			if(goCheck_t<=0)
			{
				goCheck=true;
				checkWinner();
			}
		}

		// Once time is negative the flight phase is over, and each frame only polls the winner
		// check and, while an explosion is pending, lets turnEnds resolve it.
		if(time<0)
		{
			if(startCheckingWinner)
			{
				checkWinner();
			}
			if(isAnimating)
			{
				turnEnds();

				// The explosion sound stops and the turn passes only on a frame where turnEnds has
				// left isAnimating false; otherwise the next frame repeats the call.
				if(!isAnimating)
				{
					am.stopExplosions();
					
					
					turnM.changeTurn();
				}
			}
			
			return;
		}
		time-=Time.deltaTime;
		
		foreach (ballStruct b in balls)
		{
			// The lerp factor 1-4*time runs from 0 at time 0.25 to 1 at time 0; for example, time
			// 0.125 puts a ball halfway. Vector3.Lerp clamps its factor, so a final slightly
			// negative time leaves the ball on its target.
			b.ballObj.transform.position = Vector3.Lerp(b.from,b.to,1-4*time);
		}
	}
	/// <summary>
	/// Corners are tested before edges because a corner also satisfies the single-edge tests; for
	/// example, (0,0) would otherwise be classed as left. Row 0 counts as top and column 0 as left.
	/// </summary>
	private logicPos convertLPos(int x,int y)
	{
		if(x==0 && y == 0)
		{
			return logicPos.topLeft;
		}
		if(x==maxX-1 &&  y==0)
		{
			return logicPos.topRight;
		}
		if(x==maxX-1 && y==maxY-1)
		{
			return logicPos.bottomRight;
		}
		if(x==0 && y==maxY-1)
		{
			return logicPos.bottomLeft;
		}
		if(x==0)
		{
			return logicPos.left;
		}
		if(y==0)
		{
			return logicPos.top;
		}
		if(x==maxX-1)
		{
			return logicPos.right;
		}
		if(y==maxY-1)
		{
			return logicPos.bottom;
		}
		return logicPos.center;
	}
	private void enlarge(Vector3 vector)
	{
		vector.x *= 3;
		vector.y *= 3;
		vector.z *= 3;
	}
	
	/// <summary>
	/// Empties a full cell visually: it plays the explosion sound and effect at the cell's centre,
	/// then launches one collider-less ball per on-grid neighbour, each starting at the cell and
	/// aimed at that neighbour's centre. Neighbour counts in grid are not changed here.
	/// </summary>
	private void explode(int x,int y,logicPos lPos)
	{
		am.startExplosions();
		
		isAnimating = true;
		
		float _x,_y,_x1,_y1,_x2,_y2;

		// Neighbour positions come from converting the cells one step away on both axes: _x1 and
		// _y1 are column x+1 and row y+1, while _x2 and _y2 are column x-1 and row y-1. For
		// example, with GridSize 2 at (3,2): _x -40, _y 25, _x1 -30, _y1 15, _x2 -50, _y2 35.
		convertPos(x,y,out _x,out _y);
		convertPos(x+1,y+1,out _x1,out _y1);
		convertPos(x-1,y-1,out _x2,out _y2);
		GetComponent<ExplosionManager>().ExplodeAt(new Vector3(_x,_y));
		
		// Each case launches balls only toward neighbours that exist, so the ball count equals the
		// cell's capacity: four from the centre, three from an edge, two from a corner. In grid
		// terms, up means row y+1 and down means row y-1.
		switch(lPos)
		{
		case logicPos.center:
		{
			Vector3 plop = new Vector3(_x,_y,0);
			Vector3 up = new Vector3(_x,_y1,0);
			Vector3 down = new Vector3(_x,_y2,0);
			Vector3 left = new Vector3(_x2,_y,0);
			Vector3 right = new Vector3(_x1,_y,0);

			GameObject s1 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s1.transform.localScale = new Vector3(size,size,size);
			// Flying balls have their colliders disabled, so the physics overlap query in clearAt
			// cannot pick them up and destroy them mid-flight.
			s1.GetComponent<Collider>().enabled = false;
			s1.GetComponent<color>().Color = turnM.turn;
			GameObject s2 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s2.transform.localScale = new Vector3(size,size,size);
			s2.GetComponent<Collider>().enabled = false;
			s2.GetComponent<color>().Color = turnM.turn;
			GameObject s3 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s3.transform.localScale = new Vector3(size,size,size);
			s3.GetComponent<Collider>().enabled = false;
			s3.GetComponent<color>().Color = turnM.turn;
			GameObject s4 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s4.transform.localScale = new Vector3(size,size,size);
			s4.GetComponent<color>().Color = turnM.turn;
			s4.GetComponent<Collider>().enabled = false;
			
			balls.Add(new ballStruct(plop,up,s1));
			balls.Add(new ballStruct(plop,down,s2));
			balls.Add(new ballStruct(plop,left,s3));
			balls.Add(new ballStruct(plop,right,s4));
		}
			break;
		case logicPos.left:
		{
			Vector3 plop = new Vector3(_x,_y,0);
			Vector3 up = new Vector3(_x,_y1,0);
			Vector3 down = new Vector3(_x,_y2,0);
			Vector3 right = new Vector3(_x1,_y,0);
			
			GameObject s1 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s1.transform.localScale = new Vector3(size,size,size);
			s1.GetComponent<Collider>().enabled = false;
			s1.GetComponent<color>().Color = turnM.turn;
			GameObject s2 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s2.transform.localScale = new Vector3(size,size,size);
			s2.GetComponent<Collider>().enabled = false;
			s2.GetComponent<color>().Color = turnM.turn;
			GameObject s3 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s3.transform.localScale = new Vector3(size,size,size);
			s3.GetComponent<color>().Color = turnM.turn;
			s3.GetComponent<Collider>().enabled = false;
			
			balls.Add(new ballStruct(plop,up,s1));
			balls.Add(new ballStruct(plop,down,s2));
			balls.Add(new ballStruct(plop,right,s3));
		}
			break;
		case logicPos.right:
		{
			Vector3 plop = new Vector3(_x,_y,0);
			Vector3 up = new Vector3(_x,_y1,0);
			Vector3 down = new Vector3(_x,_y2,0);
			Vector3 left = new Vector3(_x2,_y,0);
			
			GameObject s1 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s1.transform.localScale = new Vector3(size,size,size);
			s1.GetComponent<Collider>().enabled = false;
			s1.GetComponent<color>().Color = turnM.turn;
			GameObject s2 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s2.transform.localScale = new Vector3(size,size,size);
			s2.GetComponent<Collider>().enabled = false;
			s2.GetComponent<color>().Color = turnM.turn;
			GameObject s3 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s3.transform.localScale = new Vector3(size,size,size);
			s3.GetComponent<Collider>().enabled = false;
			s3.GetComponent<color>().Color = turnM.turn;
			
			balls.Add(new ballStruct(plop,up,s1));
			balls.Add(new ballStruct(plop,down,s2));
			balls.Add(new ballStruct(plop,left,s3));
			
		}
			break;
		case logicPos.top:
		{

			Vector3 plop = new Vector3(_x,_y,0);
			Vector3 up = new Vector3(_x,_y1,0);
			Vector3 left = new Vector3(_x2,_y,0);
			Vector3 right = new Vector3(_x1,_y,0);
			
			GameObject s1 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s1.GetComponent<Collider>().enabled = false;
			s1.GetComponent<color>().Color = turnM.turn;
			GameObject s2 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s2.GetComponent<Collider>().enabled = false;
			s2.GetComponent<color>().Color = turnM.turn;
			GameObject s3 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s3.GetComponent<Collider>().enabled = false;
			s3.GetComponent<color>().Color = turnM.turn;
			s1.transform.localScale = new Vector3(size,size,size);
			s2.transform.localScale = new Vector3(size,size,size);
			s3.transform.localScale = new Vector3(size,size,size);
			
			balls.Add(new ballStruct(plop,up,s1));
			balls.Add(new ballStruct(plop,right,s2));
			balls.Add(new ballStruct(plop,left,s3));
		}
			break;
		case logicPos.bottom:
		{

			Vector3 plop = new Vector3(_x,_y,0);
			Vector3 down = new Vector3(_x,_y2,0);
			Vector3 left = new Vector3(_x2,_y,0);
			Vector3 right = new Vector3(_x1,_y,0);
			
			GameObject s1 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s1.GetComponent<Collider>().enabled = false;
			s1.GetComponent<color>().Color = turnM.turn;
			GameObject s2 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s2.GetComponent<Collider>().enabled = false;
			s2.GetComponent<color>().Color = turnM.turn;
			GameObject s3 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s3.GetComponent<Collider>().enabled = false;
			s3.GetComponent<color>().Color = turnM.turn;
			
			s1.transform.localScale = new Vector3(size,size,size);
			s2.transform.localScale = new Vector3(size,size,size);
			s3.transform.localScale = new Vector3(size,size,size);
			
			balls.Add(new ballStruct(plop,right,s1));
			balls.Add(new ballStruct(plop,down,s2));
			balls.Add(new ballStruct(plop,left,s3));
		}
			break;
		case logicPos.bottomLeft:
		{
			Vector3 plop = new Vector3(_x,_y,0);
			Vector3 down = new Vector3(_x,_y2,0);
			Vector3 right = new Vector3(_x1,_y,0);
			
			GameObject s1 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s1.GetComponent<Collider>().enabled = false;
			s1.GetComponent<color>().Color = turnM.turn;
			GameObject s2 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s2.GetComponent<Collider>().enabled = false;
			s2.GetComponent<color>().Color = turnM.turn;

			s1.transform.localScale = new Vector3(size,size,size);
			s2.transform.localScale = new Vector3(size,size,size);
			
			balls.Add(new ballStruct(plop,right,s1));
			balls.Add(new ballStruct(plop,down,s2));
		}
			break;
		case logicPos.bottomRight:
		{

			Vector3 plop = new Vector3(_x,_y,0);
			Vector3 down = new Vector3(_x,_y2,0);
			Vector3 left = new Vector3(_x2,_y,0);
			
			GameObject s1 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s1.GetComponent<Collider>().enabled = false;
			s1.GetComponent<color>().Color = turnM.turn;
			GameObject s2 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s2.GetComponent<Collider>().enabled = false;
			s2.GetComponent<color>().Color = turnM.turn;
			
			s1.transform.localScale = new Vector3(size,size,size);
			s2.transform.localScale = new Vector3(size,size,size);
			
			balls.Add(new ballStruct(plop,left,s1));
			balls.Add(new ballStruct(plop,down,s2));
		}
			break;
		case logicPos.topLeft:
		{

			Vector3 plop = new Vector3(_x,_y,0);
			Vector3 up = new Vector3(_x,_y1,0);
			
			Vector3 right = new Vector3(_x1,_y,0);
			
			GameObject s1 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s1.GetComponent<Collider>().enabled = false;
			s1.GetComponent<color>().Color = turnM.turn;
			GameObject s2 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s2.GetComponent<Collider>().enabled = false;
			s2.GetComponent<color>().Color = turnM.turn;
			
			s1.transform.localScale = new Vector3(size,size,size);
			s2.transform.localScale = new Vector3(size,size,size);
			
			balls.Add(new ballStruct(plop,up,s1));
			balls.Add(new ballStruct(plop,right,s2));
		}
			break;
		case logicPos.topRight:
		{
			Vector3 plop = new Vector3(_x,_y,0);
			Vector3 up = new Vector3(_x,_y1,0);
			
			Vector3 left = new Vector3(_x2,_y,0);

			GameObject s1 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s1.GetComponent<Collider>().enabled = false;
			s1.GetComponent<color>().Color = turnM.turn;
			GameObject s2 = (GameObject) Instantiate(sphere_1,plop,Quaternion.identity);

			s2.GetComponent<Collider>().enabled = false;
			s2.GetComponent<color>().Color = turnM.turn;
			
			s1.transform.localScale = new Vector3(size,size,size);
			s2.transform.localScale = new Vector3(size,size,size);
			
			balls.Add(new ballStruct(plop,up,s1));
			balls.Add(new ballStruct(plop,left,s2));
		}
			break;
		}
		// Starts the quarter-second flight animation that Update drives.
		time = 0.25f;
	}
	
	/// <summary>
	/// Adds one ball of the current player's color to a cell, takes ownership of it and replaces
	/// the cell's visual with the prefab for the new count. A cell explodes on the ball that would
	/// bring it to its neighbour count: a centre cell on the 4th, an edge cell on the 3rd, a corner
	/// cell on the 2nd. Exploding leaves the cell empty and unowned.
	/// </summary>
	private void plopSphereAt(int x,int y)
	{
		// Destroys the cell's existing ball objects first, so that only the prefab for the new
		// count remains.
		clearAt(x,y);
		GameObject currentBall;
		
		float _x,_y;
		convertPos(x,y,out _x,out _y);
		
		logicPos Lpos = convertLPos(x,y);

		switch(Lpos)
		{
		
			case logicPos.center:{
			// Example: a centre cell holding 3 balls that receives another resets to 0 with owner
			// -1 and explodes four ways.
			switch(grid[x,y].numBalls)
			{
			
				case 0:
				{
					
					grid[x,y].numBalls = 1;
					grid[x,y].itsColor = turnM.turn;
					currentBall = (GameObject) Instantiate(sphere_1,new Vector3(_x,_y,0),Quaternion.identity);
					currentBall.transform.localScale = new Vector3(size,size,size);
					currentBall.GetComponent<color>().Color = turnM.turn;
					
				}
					break;
				case 1:
				{
					grid[x,y].numBalls = 2;
					grid[x,y].itsColor = turnM.turn;
					currentBall = (GameObject) Instantiate(sphere_2,new Vector3(_x,_y,0),Quaternion.identity);
					currentBall.transform.localScale = new Vector3(size,size,size);
					currentBall.GetComponent<color>().Color = turnM.turn;
				}
					break;
				case 2:
				{
					grid[x,y].numBalls = 3;
					grid[x,y].itsColor = turnM.turn;
					
					currentBall = (GameObject) Instantiate(sphere_3,new Vector3(_x,_y,0),Quaternion.identity);
					currentBall.transform.localScale = new Vector3(size,size,size);
					currentBall.GetComponent<color>().Color = turnM.turn;
				}
					break;
				case 3:
				{
					grid[x,y].numBalls = 0;
					grid[x,y].itsColor = -1;
					explode(x,y,Lpos);
				}
					break;
				}
			}
			break;
			case logicPos.bottom:
			case logicPos.left:
			case logicPos.right:
			case logicPos.top:
			{
			switch(grid[x,y].numBalls)
			{
				case 0:
				{
					grid[x,y].numBalls = 1;
					grid[x,y].itsColor = turnM.turn;
					currentBall = (GameObject) Instantiate(sphere_1,new Vector3(_x,_y,0),Quaternion.identity);
					
					currentBall.transform.localScale = new Vector3(size,size,size);
					currentBall.GetComponent<color>().Color = turnM.turn;
				}
					break;
				case 1:
				{
					grid[x,y].numBalls = 2;
					grid[x,y].itsColor = turnM.turn;
					currentBall = (GameObject) Instantiate(sphere_2,new Vector3(_x,_y,0),Quaternion.identity);
					
					currentBall.transform.localScale = new Vector3(size,size,size);
					currentBall.GetComponent<color>().Color = turnM.turn;
				}
					break;
				case 2:
				{
					grid[x,y].numBalls = 0;
					grid[x,y].itsColor = -1;
					explode(x,y,Lpos);
				}
					break;
				}
			}
			break;
			case logicPos.bottomLeft:
			case logicPos.bottomRight:
			case logicPos.topLeft:
			case logicPos.topRight:
			{
			switch(grid[x,y].numBalls)
			{
				case 0:
				{
					grid[x,y].numBalls = 1;
					grid[x,y].itsColor = turnM.turn;
					currentBall = (GameObject) Instantiate(sphere_1,new Vector3(_x,_y,0),Quaternion.identity);
					
					currentBall.transform.localScale = new Vector3(size,size,size);
					currentBall.GetComponent<color>().Color = turnM.turn;
				}
					break;
				case 1:
				{
					grid[x,y].numBalls = 0;
					grid[x,y].itsColor = -1;
					explode(x,y,Lpos);
				}
					break;
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Returns the owning turn index of the cell, or -1 if the cell is empty.
	/// </summary>
	private int colorAt(int x,int y)
	{
		return grid[x,y].itsColor;
	}
	
	///////// X and Y start at 0

	[RPC]
	public void clickedPos(int x,int y,int playerTurn)
	{
		// Out-of-range clicks are dropped before anything else happens, including the cancelling
		// of a pending winner check.
		if(x<0 || y<0 || x>=grid.GetLength(0) || y>=grid.GetLength(1))
			return;

		// Cancels any pending delayed winner check, since this move changes the board.
		goCheck_t=0;

		// In an online game, a click for a turn other than the current one is ignored.
		if(turnM.turn != playerTurn && mode.online)
			return;

		// A click made on the local player's turn marks that the undo button may be enabled for
		// this move.
		if(turnM.turn == turnM.myTurn)
		{
			GameObject.Find("undo").GetComponent<undoScript>().undoFlag = true;
		}
		
	// Legal move: the cell is empty or already owned by the player to move. The game is saved for
	// undo before the board changes, so undo returns to the position before this move.
	if(colorAt(x,y)==turnM.turn||colorAt(x,y)==-1)
		{
		GameObject.Find("undo").GetComponent<undoScript>().saveGame();
		// Offline, undo is enabled after every legal move; online, only after a move made on the
		// local player's own turn.
		if(GameObject.Find("undo").GetComponent<undoScript>().undoFlag || !mode.online)
		{
			GameObject.Find("undo").GetComponent<UIButton>().isEnabled = true;
			GameObject.Find("undo").GetComponent<undoScript>().undoFlag = false;
		}
		else
		{
			GameObject.Find("undo").GetComponent<UIButton>().isEnabled = false;
		}

		am.playSound(0);

		plopSphereAt(x,y);
			
		// With no explosion the turn passes at once; otherwise Update passes it after the
		// animation.
		if(!isAnimating)
			{
				this.GetComponent<turnManager>().changeTurn();
			}
			
		}
		else
		{
			// The cell is owned by another color, so nothing changes and clicking is allowed
			// again.
			this.GetComponent<clickManager>().canClick = true;
		}
	}

	/// <summary>
	/// Maps a cell index to the world centre of that cell, with x growing rightward and y growing
	/// downward. GridSize 2 uses 10 units per cell, putting (0,0) at (-70,45) and (14,9) at
	/// (70,-45). GridSize 0 uses 20 units with (0,0) at (-65,40), and other sizes use 16.667 units
	/// with (0,0) at (-66.7,41.66). Indices of -1 or past the edge give points off the board.
	/// </summary>
	public void convertPos(int x,int y, out float out_x,out float out_y)
	{

		if(mode.GridSize==2)
		{
			out_x = -70 + 10 * x;
			out_y = 45 - 10 * y;
		}
		else if(mode.GridSize==0)
		{
			out_x = -65 + 20 * x;
			out_y = 40 - 20 * y;
		}
		else
		{
			out_x = -66.7f + 16.667f * x;
			out_y = 41.66f - 16.667f * y;
		}
		
	}
	

	/// <summary>
	/// Works in two phases: a call with no pending check starts a 0.3-second countdown and returns.
	/// When Update finishes the countdown, it raises goCheck and calls again, and that second call
	/// runs the check. Calls made while the countdown runs return at once.
	/// </summary>
	public void checkWinner()
	{
		if(!goCheck && goCheck_t<=0)
		{
			goCheck_t=0.3f;
		}
		if(goCheck_t>0) return;
		goCheck=false;


		bool[] existing = new bool[turnM.totalTurns];
		
		for(int i=0;i<turnM.totalTurns;++i)
		{
			existing[i] = false;
		}
		
		// Marks each turn index that still owns at least one cell; itsColor is used directly as
		// the array index.
		for(int i=0;i<maxX;++i)
		{
			for(int j=0;j<maxY;++j)
			{
				if(grid[i,j].itsColor!=-1)
				{
					existing[grid[i,j].itsColor]=true;
				}
			}
		}
		
		int missingColors=0;
		for(int i=0;i<turnM.totalTurns;++i)
		{
			if(!existing[i])
			{
				++missingColors;
				// Each vanished color is recorded once in lostTurns; if it belonged to the player
				// to move, the turn skips past them.
				if(!lostTurns.Contains(i))
				{
					lostTurns.Add(i);
					
					if(turnM.turn==i)
					{
						turnM.changeTurn();
					}
				}
				
			}
		}

		// Only one color is left. For example, with three players and colors 0 and 2 gone, 2 of 3
		// are missing, so the survivor wins.
		if(missingColors==turnM.totalTurns-1)
		{
			// Scans row by row, across x first, for the first owned cell; its color is the winner.
			int ii=0,jj=0;
			
			while(grid[ii,jj].itsColor==-1)
			{
				++ii;
				
				if(ii>=maxX)
				{
					ii = 0;
					++jj;
				}
				
			}
			
			GameObject.Find("_PARAMS").GetComponent<mode>().winner = grid[ii,jj].itsColor;
			int winner = grid[ii,jj].itsColor;

			// Shows the result UI: the winner label gets the winner's name and color from chat,
			// and both undo and further clicks are disabled.
			NGUITools.SetActiveChildren(GameObject.Find("UI Root (2D)"),true);
			GameObject panel = GameObject.Find("UI Root (2D)").transform.FindChild("Camera").FindChild("Anchor").FindChild("Panel").gameObject;

			NGUITools.SetActive(panel.transform.FindChild("Label").gameObject,false);
			NGUITools.SetActiveSelf(panel.transform.FindChild("winner").gameObject,true);
			NGUITools.SetActiveSelf(panel.transform.FindChild("Sprite").gameObject,true);
			NGUITools.SetActiveSelf(panel.transform.FindChild("winner").FindChild("Back").gameObject,true);
			NGUITools.SetActiveSelf(panel.transform.FindChild("winner").FindChild("Restart").gameObject,true);

			GameObject winnerLabel = GameObject.Find("winner").transform.FindChild("winLabel").gameObject;

			NGUITools.SetActiveSelf(winnerLabel,true);
			winnerLabel.GetComponent<UILabel>().text = chat.turnToName[GameObject.Find("_PARAMS").GetComponent<mode>().winner]+" wins!";
			winnerLabel.GetComponent<UILabel>().color= GameObject.Find("_SCRIPTS").GetComponent<chat>().col[GameObject.Find("_PARAMS").GetComponent<mode>().winner].color;
			
			GameObject.Find("undo").GetComponent<UIButton>().isEnabled=false;
			this.GetComponent<clickManager>().canClick=false;
			
			// In single-player, AutoBot.tDone acts as a guard: while it is nonzero this block
			// returns without reporting. Otherwise the label is set, AutoBot is told the winner
			// and tDone is set to 0.5.
			if(!turnM.sp){NGUITools.SetActive(thinkingLbl,false);
			}
			else
			{
				if(AutoBot.tDone!=0) return;
				if(winner==1)
				{
					thinkingLbl.GetComponent<UILabel>().text = ":D";
				}
				else
				{
					thinkingLbl.GetComponent<UILabel>().text = ">:(";
				}
				NGUITools.SetActive(thinkingLbl,true);
				AutoBot.WhoWon(winner);
				AutoBot.tDone = 0.5f;
			}
			
		}
		
	}
	
	/// <summary>
	/// Destroys every object whose collider overlaps a 0.5-radius sphere at the cell's centre,
	/// except objects named position.
	/// </summary>
	public void clearAt(int x,int y)
	{
		float _x,_y;
		convertPos(x,y,out _x,out _y);
		
		Collider[] colArr = Physics.OverlapSphere(new Vector3(_x,_y,0),0.5f);
		
		foreach(Collider b in colArr)
		{
			if (b.gameObject.name!="position"){Destroy(b.gameObject);}
		}
	}
	
}
