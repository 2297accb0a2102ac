using UnityEngine;

/// <summary>
/// Whose turn it is. turn is the colour to move, myTurn this player's own colour online, totalTurns
/// the number of colours, and sp a game against the bot, which plays colour 1.
/// </summary>
public class turnManager : MonoBehaviour {
	public int turn;
	public int myTurn;
	public int totalTurns = 2;
	public bool sp;

	/// <summary>
	/// Passes the turn to the next colour that is not out, colours the board lines for it and opens
	/// the board, or, when it is the bot's turn, keeps the board closed and lets the bot move.
	/// </summary>
	public void changeTurn() {
		for(int i=0;i<totalTurns;++i) {
			turn = (turn+1)%totalTurns;
			if(!GetComponent<gameManager>().lostTurns.Contains(turn)) break;
		}
		++undoScript.turnNum;
		changeMeshColor();

		if(sp && turn==1) {
			GetComponent<clickManager>().canClick = false;
			GetComponent<AutoBot>().DoTurn();
		} else {
			GetComponent<clickManager>().canClick = true;
		}
	}

	/// <summary>
	/// The lines of the board in use take the colour to move. "Grid" holds the three boards, and
	/// only the active one's meshes are found.
	/// </summary>
	public void changeMeshColor() {
		foreach(MeshRenderer line in GameObject.Find("Grid").GetComponentsInChildren<MeshRenderer>()) {
			line.material = GetComponent<chat>().col[turn];
		}
	}
}
