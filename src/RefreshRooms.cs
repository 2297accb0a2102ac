/*
 * Lists online rooms from Photon in a grid and fills a room-name input when one is picked. Refresh
 * reconnects, and the lobby and room-list callbacks update the status text and rebuild one item
 * per room. Either failure callback sets t to 4, and Update reconnects when t runs out. roomsObj
 * and rooms are kept in the same order, so a clicked item's index finds its room.
 */
using UnityEngine;
using System.Collections.Generic;

public class RefreshRooms : Photon.PunBehaviour 
{
	GameObject roomList;
	[SerializeField] UILabel connectionMsg;
	[SerializeField] GameObject item;
	float t = 0;
	List<GameObject> roomsObj;
	RoomInfo[] rooms;
	GameObject mouseDownObj;

	[SerializeField] UIInput input;
	UILabel playersOnline;

	float tPlayers = 0.5f;

	void Start()
	{
		roomList = gameObject;
		Refresh();
		roomsObj = new List<GameObject>();

		playersOnline = GameObject.Find("PlayersOnline").GetComponent<UILabel>();
	}

	void Update()
	{
		if(tPlayers > 0)
		{
			// The count excludes one player and never goes below 0; for example, a count of 3
			// shows as "0002".
			int playerCount = PhotonNetwork.countOfPlayers - 1 == -1 ? 0 : PhotonNetwork.countOfPlayers - 1;

			playersOnline.text = string.Format("{0:0000}", playerCount);
			tPlayers -= Time.deltaTime;
			// tPlayers is set back to 5 whenever it runs out, so the count is refreshed every frame.
			if(tPlayers <= 0){
				tPlayers = 5;
			}
		}

		if(t > 0)
		{
			t -= Time.deltaTime;

			if(t <= 0)
			{
				Refresh();
			}
		}

		if(Input.GetMouseButtonDown(0))
		{
			RaycastHit rayHit;
			// A press is recorded only when it lands on one of the current room items.
			Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition), out rayHit);

			if(rayHit.transform != null){
				if(roomsObj.Contains(rayHit.transform.gameObject))
					 mouseDownObj = rayHit.transform.gameObject;
			}
		}

		// A room is selected only when press and release land on the same room item. Its room's
		// name, not the shown one, fills the input field.
		if(Input.GetMouseButtonUp(0))
		{
			RaycastHit rayHit;
			Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition), out rayHit);

			if(rayHit.transform != null && roomsObj != null){
				if(roomsObj.Contains(rayHit.transform.gameObject)){
					if(mouseDownObj == rayHit.transform.gameObject){
						// Indexing rooms works because items are added to roomsObj in that array's
						// order.
						input.text = rooms[roomsObj.IndexOf(rayHit.transform.gameObject)].name;
						GameObject.Find("Glow").GetComponent<GlowBehaviour>().Glow(rayHit.transform.gameObject);
					}
				}
			}
		}
	}

	void OnConnectionFail()
	{
		connectionMsg.text = "Couldn't connect\nTrying again...";
		NGUITools.SetActive(connectionMsg.gameObject, true);
		// The retry happens after 4 seconds, through the countdown in Update.
		t = 4;
	}

	public void Refresh()
	{
		if(!gameObject.activeInHierarchy){
			return;
		}

		// Disconnecting first makes each call a fresh connection; an inactive list skips the whole
		// step.
		PhotonNetwork.Disconnect();

		connectionMsg.text = "Connecting...";
		
		PhotonNetwork.ConnectUsingSettings("v4");
	}

	void OnFailedToConnectToPhoton()
	{
		connectionMsg.text = "Couldn't connect\nTrying again...";
		NGUITools.SetActive(connectionMsg.gameObject, true);
		t = 4;
	}

	void OnJoinedLobby()
	{
		connectionMsg.text = "Getting Rooms List\nPlease wait...";
		NGUITools.SetActive(connectionMsg.gameObject, true);
	}

	void OnReceivedRoomListUpdate()
	{
		// roomsObj is reset inside this loop, so it is replaced only when old items exist.
		for(int i = 0; i < roomList.transform.childCount; i++){
			roomsObj = new List<GameObject>();
			Destroy(roomList.transform.GetChild(i).gameObject);
		}

		rooms = PhotonNetwork.GetRoomList();
		// With no rooms, the message stays up and no items are built.
		if(rooms.Length == 0){

			connectionMsg.text = "No rooms available\nRefreshing again...";
			NGUITools.SetActive(connectionMsg.gameObject, true);
			return;
		}else{
			NGUITools.SetActive(connectionMsg.gameObject, false);
		}

		foreach(RoomInfo room in rooms)
		{
			GameObject g = NGUITools.AddChild(roomList, item);
			roomsObj.Add(g);
			// Names over 25 characters show as "Random Room", but selecting the item still puts
			// the full name in the input.
			if(room.name.Length > 25){
				g.transform.GetChild(0).GetComponent<UILabel>().text = "Random Room";
			}else{
				g.transform.GetChild(0).GetComponent<UILabel>().text = room.name;
			}
			g.transform.GetChild(1).GetComponent<UILabel>().text = room.playerCount + "/" + room.maxPlayers;
			// Asks the UIGrid to lay out the items again.
			roomList.GetComponent<UIGrid>().repositionNow = true;
		}
	}
}
