// Plain stand-in for the Photon room server: one room, this client as the only one that runs
// objects, and the other players that the host says the server reports.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Room
{
	public string name;
	public Hashtable customProperties = new Hashtable();
}

public class PhotonPlayer
{
	public string name;
	public Hashtable customProperties = new Hashtable();
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		foreach (DictionaryEntry entry in propertiesToSet)
			customProperties[entry.Key] = entry.Value;
	}
}

public enum PhotonTargets
{
	All
}

public class PhotonView : MonoBehaviour
{
	/// <summary>
	/// This client is the only one here, so "all" is the components of this GameObject.
	/// </summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		Engine.SendAll(gameObject, methodName, parameters);
	}
}

public class PhotonNetwork
{
	public static Room room;
	public static PhotonPlayer player = new PhotonPlayer();
	/// <summary>
	/// Host: the other players in the room.
	/// </summary>
	public static List<PhotonPlayer> otherPlayers = new List<PhotonPlayer>();
	public static PhotonPlayer[] playerList
	{
		get
		{
			List<PhotonPlayer> players = new List<PhotonPlayer>(otherPlayers);
			players.Insert(0, player);
			return players.ToArray();
		}
	}
	public static void LeaveRoom()
	{
		room = null;
		otherPlayers.Clear();
	}
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return (GameObject)Object.Instantiate(Resources.Load(prefabName), position, rotation);
	}
}
