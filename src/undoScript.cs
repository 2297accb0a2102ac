using UnityEngine;
using System.Collections;

/// <summary>
/// On the "undo" buttons. saveGame keeps what a move changes, and a click takes that move back, one
/// step. Against the bot, a click while it thinks only asks for the undo (doUndo), and the bot then
/// calls DoUndoSP instead of moving. Online, the click goes to every player as DoUndoOnline.
/// </summary>
public class undoScript : MonoBehaviour {
	public static int turnNum;
	public static bool doUndo;
	public bool undoFlag;

	private gameManager.cellInfo[,] savedGrid;
	private int savedTurn;
	private int savedTurnNum;
	private ArrayList savedLostTurns;

	void Start () {
		doUndo = false;
	}

	public void saveGame() {
		gameManager gm = GameObject.Find("_SCRIPTS").GetComponent<gameManager>();
		savedGrid = (gameManager.cellInfo[,]) gm.grid.Clone();
		savedTurn = gm.GetComponent<turnManager>().turn;
		savedLostTurns = new ArrayList(gm.lostTurns);
		savedTurnNum = turnNum;
	}

	/// <summary>
	/// NGUI sends no click to a disabled button.
	/// </summary>
	void OnClick() {
		GetComponent<UIButton>().isEnabled = false;
		if(GameObject.Find("_SCRIPTS").GetComponent<turnManager>().sp) {
			doUndo = true;
		} else if(mode.online) {
			// Sent to All, the sender included, like the moves.
			GetComponent<PhotonView>().RPC("DoUndoOnline", PhotonTargets.All);
		} else {
			restore();
		}
	}

	public void DoUndoSP() {
		doUndo = false;
		restore();
	}

	/// <summary>
	/// Every client saved the same state before the move, so each takes it back from its own.
	/// </summary>
	[RPC]
	public void DoUndoOnline() {
		restore();
	}

	/// <summary>
	/// Puts the saved cells back, with a ball model for each, and gives the turn back.
	/// </summary>
	private void restore() {
		gameManager gm = GameObject.Find("_SCRIPTS").GetComponent<gameManager>();
		for(int x=0;x<gameManager.maxX;++x) {
			for(int y=0;y<gameManager.maxY;++y) {
				gm.clearAt(x,y);
				int n = savedGrid[x,y].numBalls;
				if(n==0) continue;
				float _x,_y;
				gm.convertPos(x,y,out _x,out _y);
				GameObject ball = (GameObject) Instantiate(n==1 ? gm.sphere_1 : n==2 ? gm.sphere_2 : gm.sphere_3, new Vector3(_x,_y,0), Quaternion.identity);
				ball.transform.localScale = new Vector3(gameManager.size,gameManager.size,gameManager.size);
				ball.GetComponent<color>().Color = savedGrid[x,y].itsColor;
			}
		}
		gm.grid = savedGrid;
		gm.lostTurns = savedLostTurns;
		turnNum = savedTurnNum;
		gm.GetComponent<turnManager>().turn = savedTurn;
		gm.GetComponent<turnManager>().changeMeshColor();
		gm.GetComponent<clickManager>().canClick = true;
	}
}
