using UnityEngine;

/// <summary>
/// Online, takes the player's own colour from the network (actor numbers start at 1, colours at 0)
/// and opens the board, which clickManager.Start keeps closed when not offline.
/// </summary>
public class networkManager : MonoBehaviour {
	public bool synced;

	void Start () {
		if(!mode.online) return;
		GetComponent<turnManager>().myTurn = PhotonNetwork.player.ID - 1;
		GetComponent<clickManager>().canClick = true;
	}
}
