using UnityEngine;

/// <summary>
/// On the chat button: a click opens or closes the chat box, and a line submitted in its input goes
/// to every player as chat.makeChat, with the sender's colour and name. Escape closes an open chat
/// on the key's release, so back.cs, which acts on the press, still sees the chat open.
/// </summary>
public class openChat : MonoBehaviour {
	public static bool chatOpen;

	[SerializeField]
	private GameObject chatBox;
	[SerializeField]
	private UIInput input;

	void Start () {
		chatOpen = false;
		NGUITools.SetActive(chatBox,false);
	}

	void Update () {
		if(chatOpen && Input.GetKeyUp(KeyCode.Escape)) {
			OnClick();
		}
	}

	void OnClick() {
		chatOpen = !chatOpen;
		NGUITools.SetActive(chatBox,chatOpen);
	}

	void OnSubmit(string msg) {
		GameObject scripts = GameObject.Find("_SCRIPTS");
		turnManager tm = scripts.GetComponent<turnManager>();
		// Online the sender is this player; in a hot-seat game, the colour to move.
		int player = mode.online ? tm.myTurn : tm.turn;
		scripts.GetComponent<PhotonView>().RPC("makeChat", PhotonTargets.All, player, chat.turnToName[player], msg);
		input.text = "";
	}
}
