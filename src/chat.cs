/*
 * Shows the six most recent chat lines, newest on top, and keeps a static table from player index
 * to display name that starts out as colour names. makeChat arrives by RPC, overwrites that
 * player's name, shifts older lines down and colours the new name from col.
 */
using UnityEngine;

public class chat : MonoBehaviour {
	
	[SerializeField]
	GameObject[] chatEntryPlayer;
	[SerializeField]
	GameObject[] chatEntryMessage;

	public Material[] col;

	[SerializeField]
	GameObject labelObj;
	UILabel label;
	public static string[] turnToName;
	
	
	void Start() {
		turnToName = new string[]{"RED","BLUE","YELLOW","GREEN","PURPLE","ORANGE","CYAN","WHITE"};
		label = labelObj.GetComponent<UILabel>();
	}

	void Update () {
	
	}
	
	[RPC]
	public void makeChat(int player, string playerName, string msg) {
		// The index is checked against both arrays, so an out-of-range player number from the
		// network is dropped before anything is written.
		if(player < 0 || player >= turnToName.Length || player >= col.Length)
			return;
		turnToName[player] = playerName;
		for(int i=4;i>=0;i--) {
			chatEntryPlayer[i+1].GetComponent<UILabel>().text = chatEntryPlayer[i].GetComponent<UILabel>().text;
			chatEntryPlayer[i+1].GetComponent<UILabel>().color = chatEntryPlayer[i].GetComponent<UILabel>().color;
			chatEntryMessage[i+1].GetComponent<UILabel>().text = chatEntryMessage[i].GetComponent<UILabel>().text;
		}
		chatEntryPlayer[0].GetComponent<UILabel>().text = playerName + ":";
		chatEntryPlayer[0].GetComponent<UILabel>().color = col[player].color;
		chatEntryMessage[0].GetComponent<UILabel>().text = msg;
		
		
		if(!PhotonNetwork.offlineMode) {
			label.color = col[player].color;
		}
	}
	
}
