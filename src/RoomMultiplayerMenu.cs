/*
 * Joins the local player to the room's battle. The player starts as a spectator; a DM or TDM spawn
 * sets its team name, instantiates the player prefab at a random spawn point and unpauses. Escape
 * toggles the pause only after joining, and LeaveRoom leaves the room and passes the level load to
 * the game menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoomMultiplayerMenu : MonoBehaviour
{
	[System.Serializable]
	public class Team
	{
		public string teamName;
		public Transform[] spawnPoints;
	}
	public Team team_1 = new Team { teamName = "Team A" };
	public Team team_2 = new Team { teamName = "Team B" };
	/// <summary>
	/// Spawn points of the DM mode.
	/// </summary>
	public Transform[] spawnPoints;
	public GameObject playerPrefab;
	public string mainMenuLevelName = "MainMenu";
	[HideInInspector]
	public bool isPaused = true;
	[HideInInspector]
	public bool joinedBattle;
	public List<PhotonPlayer> allPlayers
	{
		get { return new List<PhotonPlayer>(PhotonNetwork.playerList); }
	}

	void Awake()
	{
		SetTeamName("Spectators");
	}

	void Update()
	{
		if (joinedBattle && Input.GetKeyDown(KeyCode.Escape))
			isPaused = !isPaused;
	}

	public void SpawnPlayerDM()
	{
		SpawnPlayer("DM", spawnPoints);
	}

	public void SpawnPlayerTDM(bool teamA)
	{
		Team team = teamA ? team_1 : team_2;
		SpawnPlayer(team.teamName, team.spawnPoints);
	}

	void SpawnPlayer(string teamName, Transform[] points)
	{
		SetTeamName(teamName);
		// Range excludes its max, so with two points it yields index 0 or 1.
		Transform spawnPoint = points[Random.Range(0, points.Length)];
		// Instantiated by the prefab's name, not by the reference held here.
		PhotonNetwork.Instantiate(playerPrefab.name, spawnPoint.position, spawnPoint.rotation, 0);
		joinedBattle = true;
		isPaused = false;
	}

	void SetTeamName(string teamName)
	{
		Hashtable properties = new Hashtable();
		properties["TeamName"] = teamName;
		PhotonNetwork.player.SetCustomProperties(properties);
	}

	public void LeaveRoom()
	{
		PhotonNetwork.LeaveRoom();
		NGUIGameMenu.Instance.OnLoadingLevel(Application.LoadLevelAsync(mainMenuLevelName));
	}
}
