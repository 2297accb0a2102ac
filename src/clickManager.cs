/*
 * Turns a left click on a collider named "position" into a clickedPos RPC to all players, carrying
 * its x, y and the local turn. Clicks start enabled only offline, and each send turns them off
 * until canClick is set again, as back does.
 */
using UnityEngine;

public class clickManager : MonoBehaviour {
	private RaycastHit hitInfo;
	public bool canClick;
	
	void Start () {
		if(!PhotonNetwork.offlineMode) 
			canClick = false;
		else
			canClick = true;

	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Mouse0) && canClick) {
			GetComponent<networkManager>().synced = true;
			if(GetComponent<turnManager>().myTurn != GetComponent<turnManager>().turn && mode.online)
				return;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hitInfo)) {
				if(hitInfo.transform.name == "position") {
					canClick = false;
					GetComponent<PhotonView>().RPC("clickedPos", PhotonTargets.All, hitInfo.transform.GetComponent<pos>().x, hitInfo.transform.GetComponent<pos>().y, GetComponent<turnManager>().myTurn);
				}
			}
		}

	}
}
