// Stand-in for the Photon network (PUN classic) and for the Photon server behind it: an in-process
// lobby with rooms and a relay for RPCs. Not Photon: only the members the scripts call, plus
// PhotonServer, the handle by which the example plays the server and the other players.
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
	public class PunBehaviour : MonoBehaviour { }
}

public enum PhotonTargets { All }

public class RoomInfo
{
	public string name;
	public int playerCount, maxPlayers;
}

public class PhotonPlayer
{
	public int ID = 1;
}

/// <summary>The stand-in server: what it holds and what reached it.</summary>
public static class PhotonServer
{
	public static bool reachable = true;
	public static List<RoomInfo> rooms = new List<RoomInfo>();
	/// <summary>Players online besides this client.</summary>
	public static int others;
	/// <summary>The RPCs this client handed to the server, for the other players.</summary>
	public static List<string> relayed = new List<string>();
	internal static bool roomsChanged;

	public static void OpenRoom(string name, int playerCount, int maxPlayers)
	{
		rooms.Add(new RoomInfo { name = name, playerCount = playerCount, maxPlayers = maxPlayers });
		roomsChanged = true;
	}

	/// <summary>Another player's RPC arriving at this client's PhotonView.</summary>
	public static void Deliver(string methodName, params object[] parameters)
	{
		foreach(GameObject g in Engine.All())
			if(g.activeInHierarchy && g.GetComponent<PhotonView>() != null) g.SendMessage(methodName, parameters);
	}
}

/// <summary>Services the connection each frame, as PUN's own handler object does.</summary>
public class PhotonHandler : MonoBehaviour
{
	void Update()
	{
		if(PhotonNetwork.connecting)
		{
			PhotonNetwork.connecting = false;
			if(!PhotonServer.reachable) { Engine.SendToAll("OnFailedToConnectToPhoton"); return; }
			PhotonNetwork.connected = true;
			Engine.SendToAll("OnJoinedLobby");
			// The room list follows on the next frame.
			PhotonServer.roomsChanged = true;
			return;
		}
		if(PhotonNetwork.connected && !PhotonServer.reachable)
		{
			PhotonNetwork.connected = false;
			Engine.SendToAll("OnConnectionFail");
		}
		if(PhotonNetwork.connected && PhotonServer.roomsChanged)
		{
			PhotonServer.roomsChanged = false;
			Engine.SendToAll("OnReceivedRoomListUpdate");
		}
	}
}

public static class PhotonNetwork
{
	public static bool offlineMode;
	public static PhotonPlayer player = new PhotonPlayer();
	internal static bool connecting, connected;

	/// <summary>Oneself included, while connected.</summary>
	public static int countOfPlayers { get { return connected ? PhotonServer.others + 1 : 0; } }

	/// <summary>The answer comes on a later frame.</summary>
	public static void ConnectUsingSettings(string gameVersion)
	{
		connecting = true;
		if(GameObject.Find("PhotonMono") == null) new GameObject("PhotonMono").AddComponent<PhotonHandler>();
	}

	public static void Disconnect() { connected = connecting = false; }

	public static RoomInfo[] GetRoomList() { return PhotonServer.rooms.ToArray(); }
}

/// <summary>RPC to All runs the method here and, online, hands it to the server for the others.</summary>
public class PhotonView : MonoBehaviour
{
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if(!PhotonNetwork.offlineMode) PhotonServer.relayed.Add(methodName + "(" + string.Join(", ", parameters) + ")");
		gameObject.SendMessage(methodName, parameters);
	}
}
