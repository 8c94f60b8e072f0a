/*
 * Posts a game-over result (player name, kill count, and win as 1 or 0) to serverUrl as a
 * coroutine. It sets waitingForServer during the request and keeps the answer, or the error text,
 * in serverResponse.
 */
using UnityEngine;
using System.Collections;

public class GameManagerPhpService
{
	public string serverUrl = "http://localhost:18085/";
	public bool isGuest;
	public bool waitingForServer;
	public string serverRequestType = string.Empty;
	public string serverResponse = string.Empty;

	public IEnumerator SendGameOver(int kills, bool win)
	{
		waitingForServer = true;
		serverRequestType = "SendGameOver";
		WWWForm form = new WWWForm();
		form.AddField("name", GlobalManager.playerName);
		form.AddField("kills", kills.ToString());
		form.AddField("win", win ? "1" : "0");
		WWW www = new WWW(serverUrl, form);
		yield return www;
		serverResponse = www.error != null ? www.error : www.text;
		waitingForServer = false;
	}
}
