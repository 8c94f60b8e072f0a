/*
 * Collects chat messages. SendChatToAll sends an RPC through the PhotonView on SP's object, which
 * calls SendChatMessage to append name and text to messageHistory; SP is the last instance that
 * woke.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiplayerChat : MonoBehaviour
{
	public class ChatData
	{
		public string name;
		public string text;
	}
	public static MultiplayerChat SP;
	public List<ChatData> messageHistory = new List<ChatData>();

	void Awake()
	{
		SP = this;
	}

	public static void SendChatToAll(string text)
	{
		SP.GetComponent<PhotonView>().RPC("SendChatMessage", PhotonTargets.All, PhotonNetwork.player.name, text);
	}

	void SendChatMessage(string playerName, string text)
	{
		ChatData message = new ChatData();
		message.name = playerName;
		message.text = text;
		messageHistory.Add(message);
	}
}
