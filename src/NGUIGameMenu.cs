/*
 * Runs the in-match NGUI menu for a Photon room: the HUD, a paused panel with scoreboard, chat and
 * options, and a loading panel. Awake reads the room's game mode and seeds the sliders, and Start
 * picks the first button layout. Each frame Update watches room.isPaused to swap the HUD and
 * paused panels, refreshes the scoreboard or chat once a second while paused, and takes finished
 * responses from the game manager service. Clicks are routed by the parent object's name and then
 * by the label text that UpdateButtonNamesState wrote, so those strings must match the handler's
 * strings exactly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Crosstales.BadWord;

public class NGUIGameMenu : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it points at the most recently awakened menu.
	/// </summary>
	public static NGUIGameMenu Instance;
	public RoomMultiplayerMenu room;
	public AudioClip buttonSound;
	/// <summary>
	/// UpdateButtonNamesState indexes slots 0 to 5 on every call, so the list needs at least six
	/// buttons, each with a UILabel as additionalTarget.
	/// </summary>
	public List<UIButtonExtended> menuButtons = new List<UIButtonExtended>();
	public UIWindow hudPanel;
	public UIWindow pausedPanel;
	public UIWindow loadingPanel;
	public GameObject playerListTableObj;
	public GameObject chatObj;
	public GameObject optionsObj;
	public UIInput chatInput;
	/// <summary>
	/// In DM mode one row is used per connected player; in TDM mode two team header rows are added,
	/// so the list must hold that many rows.
	/// </summary>
	public List<PlayerListEntry> playerListTable = new List<PlayerListEntry>();
	public UILabel roomLabelName;
	/// <summary>
	/// Indexed by player rank, clamped to the list bounds in GetRankTexture.
	/// </summary>
	public List<Texture> rankTextures = new List<Texture>();
	public List<ChatTableEntry> chatListTable = new List<ChatTableEntry>();
	public UISprite fillSprite;
	AsyncOperation async;
	private bool loadingLevel;
	/// <summary>
	/// Highest load progress seen so far, so the fill bar never moves backwards.
	/// </summary>
	private float lastFillPercent;
	public UILabel infoLabel;
	/// <summary>
	/// Seconds left before the score message is cleared; it only counts down while the HUD is the
	/// current panel.
	/// </summary>
	private float infoTimer;
	public UISlider volumeNGUISlider;
	public UISlider sensNGUISlider;
	[System.Serializable]
	public class PlayerListEntry
	{
		public GameObject obj;
		public UILabel playerNameLabel;
		public UILabel killsLabel;
		public UILabel deathsLabel;
		public UILabel pingLabel;
		public UITexture rankTexture;
	}
	[System.Serializable]
	public class ChatTableEntry
	{
		public GameObject obj;
		public UILabel playerNameLabel;
		public UILabel messageLabel;
	}
	public enum MenuState
	{
		NONE,
		MENU_DEAD_MATCH,
		MENU_DEAD_MATCH_JOIN,
		MENU_TEAM_DEAD_MATCH,
		MENU_TEAM_DEAD_MATCH_JOIN,
		MENU_CHAT,
		MENU_OPTIONS
	}
	/// <summary>
	/// Decides both the button labels and what the once-a-second paused refresh redraws.
	/// </summary>
	MenuState currentMenuState;
	UIWindow currentPanel;
	/// <summary>
	/// Last seen value of room.isPaused; Update compares against it to act only when pause state
	/// changes.
	/// </summary>
	bool isPausedCache;
	GameManagerPhpService gameManagerService;
	float refreshTableTimer;
	/// <summary>
	/// Chooses Resume layouts over Join layouts; nothing in this class sets it back to false.
	/// </summary>
	bool joinedGame;
	string gameMode = string.Empty;
	/// <summary>
	/// Reused and cleared on each TDM scoreboard refresh.
	/// </summary>
	List<PhotonPlayer> playersTeam1 = new List<PhotonPlayer>();
	List<PhotonPlayer> playersTeam2 = new List<PhotonPlayer>();
	void Awake()
	{
		Instance = this;
		// Only "DM" and "TDM" are handled; any other mode leaves the menu state at NONE.
		gameMode = (string)PhotonNetwork.room.customProperties["GameMode"];
		roomLabelName.text = PhotonNetwork.room.name;
		// Opens with the player list showing and chat and options hidden.
		UpdateChatInterface(false, false);
		volumeNGUISlider.value = Mathf.Clamp(AudioListener.volume, 0f, 1f);
		// Default sensitivity when nothing is saved.
		sensNGUISlider.value = 0.5f;
		if (PlayerPrefs.HasKey("Sensibility"))
		{
			sensNGUISlider.value = PlayerPrefs.GetFloat("Sensibility");
		}
	}
	// Use this for initialization
	void Start() 
	{
		gameManagerService = GlobalManager.GameManagerService;
		// The first panel is shown a hundredth of a second later rather than here; currentPanel is
		// still null then, so SetPanel hides nothing.
		Invoke("DelayStart", 0.01f);
		if (gameMode == "DM")
		{
			UpdateButtonNamesState(MenuState.MENU_DEAD_MATCH_JOIN);
		}
		else if (gameMode == "TDM")
		{
			UpdateButtonNamesState(MenuState.MENU_TEAM_DEAD_MATCH_JOIN);
		}
	}
	void DelayStart()
	{
		isPausedCache = room.isPaused;
		if (isPausedCache)
		{
			StartCoroutine(SetPanel(pausedPanel, currentPanel, true));
			UpdatePlayersTable();
		}
		else
		{
			StartCoroutine(SetPanel(hudPanel, currentPanel, true));
		}
	}
	void OnDestroy()
	{
		Instance = null;
	}
	// Update is called once per frame
	void Update() 
	{
		// While loading, only the fill bar updates; pause handling and server responses wait until
		// another panel is current.
		if (currentPanel == loadingPanel)
		{
			if (loadingLevel && async != null)
			{
				float progress = async.progress;
				// Example: progress readings of 0.4 then 0.3 leave the bar at 0.4.
				if (progress > lastFillPercent)
				{
					lastFillPercent = progress;
				}
				fillSprite.fillAmount = lastFillPercent;
			}
			return;
		}
		if (infoTimer > 0f && currentPanel == hudPanel)
		{
			infoTimer -= Time.deltaTime;
			if (infoTimer <= 0f)
			{
				infoLabel.text = string.Empty;
			}
		}
		// Reacts only on the frame the pause state changes.
		if (isPausedCache != room.isPaused)
		{
			isPausedCache = room.isPaused;
			if (isPausedCache)
			{
				// Leaving chat or options on pause makes the paused panel reopen on the scoreboard
				// with the game mode's main buttons.
				if(currentMenuState == MenuState.MENU_CHAT ||
					currentMenuState == MenuState.MENU_OPTIONS)
				{
					UpdateChatInterface(false, false);
					MenuState nextState = GetPausedMenuStateFromGameMode();
					UpdateButtonNamesState(nextState);
				}
				// Pausing animates the change, while resuming below switches to the HUD instantly.
				StartCoroutine(SetPanel(pausedPanel, currentPanel));
				UpdatePlayersTable();
			}
			else
			{
				StartCoroutine(SetPanel(hudPanel, currentPanel, true));
			}
		}
		if (isPausedCache)
		{
			// Refresh runs once a second; the timer starts at zero, so the first paused frame
			// refreshes at once.
			if (refreshTableTimer > 0f)
			{
				refreshTableTimer -= Time.deltaTime;
			}
			else
			{
				refreshTableTimer = 1f;
				if (currentMenuState == MenuState.MENU_CHAT)
				{
					UpdateChatTable();
				}
				else if(currentMenuState != MenuState.MENU_OPTIONS)
				{
					UpdatePlayersTable();
				}
			}
		}
		// A response is handled once and then cleared; responses to other request types are
		// discarded without action.
		if(!gameManagerService.waitingForServer && gameManagerService.serverResponse != string.Empty)
		{
			if (gameManagerService.serverRequestType == "SendGameOver")
			{
				HandleServerGameOverResponse(gameManagerService.serverResponse);
			}
			gameManagerService.serverRequestType = string.Empty;
			gameManagerService.serverResponse = string.Empty;
		}
	}
	public void OnClick()
	{
		GameObject clickedButtonObj = UIButton.current.gameObject;
		GameObject parentObj = UIButton.current.transform.parent.gameObject;
		string buttonName = clickedButtonObj.name;
		string parentName = parentObj.name;
		// Clicks under any other parent still play the button sound but trigger nothing.
		if (parentName == "PausedPanel")
		{
			HandlePausedPanelClick(buttonName);
		}
		else if (parentName == "Options")
		{
			HandleOptionsClick(buttonName);
		}
		AudioSource.PlayClipAtPoint(buttonSound, Vector3.zero);
	}
	private void HandlePausedPanelClick(string buttonName)
	{
		// The six slot names are fixed; the action comes from the slot's current label text, not
		// from its name.
		if (buttonName == "ButtonOne" ||
			buttonName == "ButtonTwo" ||
			buttonName == "ButtonThree" ||
			buttonName == "ButtonFour" ||
			buttonName == "ButtonFive" ||
			buttonName == "ButtonSix")
		{
			UIButtonExtended clickedMenuButton = UIButton.current as UIButtonExtended;
			UILabel buttonLabel = clickedMenuButton.additionalTarget as UILabel;
			HandlePausedPanelButtonPressed(buttonLabel.text);
		}
	}
	private void HandlePausedPanelButtonPressed(string buttonText)
	{
		// These strings must match the labels set in UpdateButtonNamesState.
		if (buttonText == "Join")
		{
			room.SpawnPlayerDM();
			joinedGame = true;
			UpdateButtonNamesState(MenuState.MENU_DEAD_MATCH);
		}
		else if (buttonText == "Team A")
		{
			room.SpawnPlayerTDM(true);
			joinedGame = true;
			UpdateButtonNamesState(MenuState.MENU_TEAM_DEAD_MATCH);
		}
		else if (buttonText == "Team B")
		{
			room.SpawnPlayerTDM(false);
			joinedGame = true;
			UpdateButtonNamesState(MenuState.MENU_TEAM_DEAD_MATCH);
		}
		else if (buttonText == "Chat")
		{
			UpdateChatInterface(true, false);
			UpdateButtonNamesState(MenuState.MENU_CHAT);
		}
		else if (buttonText == "Options")
		{
			UpdateChatInterface(false, true);
			UpdateButtonNamesState(MenuState.MENU_OPTIONS);
		}
		else if (buttonText == "Leave Room")
		{
			// Leaving reports kills to the service only when there is at least one; a missing
			// Kills property counts as zero.
			room.LeaveRoom();
			StartCoroutine(SetPanel(loadingPanel, currentPanel));
			int kills = PhotonNetwork.player.customProperties["Kills"] != null ? (int)PhotonNetwork.player.customProperties["Kills"] : 0;
			if (kills > 0)
			{
				StartCoroutine(GlobalManager.GameManagerService.SendGameOver(kills, false));
			}
		}
		else if (buttonText == "Send")
		{
			// Bad Word Filter Manager
			string[] languagesUsed = {"en", "ru"};
			// Swear words in English and Russian are replaced before the message goes out, and the
			// input is cleared after sending.
			string finalText = BadWordFilter.ReplaceAll(chatInput.value, languagesUsed);
			// Bad Word Filter Manager
			MultiplayerChat.SendChatToAll(finalText);
			chatInput.value = string.Empty;
		}
		else if (buttonText == "Back")
		{
			UpdateChatInterface(false, false);
			MenuState nextState = GetPausedMenuStateFromGameMode();
			UpdateButtonNamesState(nextState);
		}
		else if (buttonText == "Resume" && room.joinedBattle)
		{
			room.isPaused = false;
		}
	}
	private void HandleOptionsClick(string buttonName)
	{
		if (buttonName == "LowButton")
		{
			int lowQualityLevel = 0;
			QualitySettings.SetQualityLevel(lowQualityLevel, true);
			PlayerPrefs.SetInt("Quality", lowQualityLevel);
		}
		else if(buttonName == "MediumButton")
		{
			// Middle index of the quality list, e.g. six levels give 3 and five give 2.
			int mediumQualityLevel = QualitySettings.names.Length / 2;
			QualitySettings.SetQualityLevel(mediumQualityLevel, true);
			PlayerPrefs.SetInt("Quality", mediumQualityLevel);
		}
		else if(buttonName == "HighButton")
		{
			// Last index, e.g. six levels give 5.
			int highQualityLevel = QualitySettings.names.Length - 1;
			QualitySettings.SetQualityLevel(highQualityLevel, true);
			PlayerPrefs.SetInt("Quality", highQualityLevel);
		}
	}
	/// <summary>
	/// Picks Join or Resume layouts based on joinedGame; returns NONE for unknown modes, which
	/// hides every button.
	/// </summary>
	MenuState GetPausedMenuStateFromGameMode()
	{
		MenuState state = MenuState.NONE;
		if (gameMode == "DM")
		{
			state = joinedGame ? MenuState.MENU_DEAD_MATCH : MenuState.MENU_DEAD_MATCH_JOIN;
		}
		else if (gameMode == "TDM")
		{
			state = joinedGame ? MenuState.MENU_TEAM_DEAD_MATCH : MenuState.MENU_TEAM_DEAD_MATCH_JOIN;
		}
		return state;
	}
	/// <summary>
	/// Writes labels into the first buttonsActive slots and hides the rest; NONE leaves
	/// buttonsActive at 0.
	/// </summary>
	void UpdateButtonNamesState(MenuState state)
	{
		currentMenuState = state;
		int buttonsActive = 0;
		switch(currentMenuState)
		{
		case MenuState.MENU_DEAD_MATCH_JOIN:
			{
				buttonsActive = 4;
				(menuButtons[0].additionalTarget as UILabel).text = "Join";
				(menuButtons[1].additionalTarget as UILabel).text = "Chat";
				(menuButtons[2].additionalTarget as UILabel).text = "Options";
				(menuButtons[3].additionalTarget as UILabel).text = "Leave Room";
			}
			break;
		case MenuState.MENU_DEAD_MATCH:
			{
				buttonsActive = 4;
				(menuButtons[0].additionalTarget as UILabel).text = "Resume";
				(menuButtons[1].additionalTarget as UILabel).text = "Chat";
				(menuButtons[2].additionalTarget as UILabel).text = "Options";
				(menuButtons[3].additionalTarget as UILabel).text = "Leave Room";
			}
			break;
		case MenuState.MENU_TEAM_DEAD_MATCH_JOIN:
			{
				// Team join needs five slots, one for each team choice.
				buttonsActive = 5;
				(menuButtons[0].additionalTarget as UILabel).text = "Team A";
				(menuButtons[1].additionalTarget as UILabel).text = "Team B";
				(menuButtons[2].additionalTarget as UILabel).text = "Chat";
				(menuButtons[3].additionalTarget as UILabel).text = "Options";
				(menuButtons[4].additionalTarget as UILabel).text = "Leave Room";
			}
			break;
		case MenuState.MENU_TEAM_DEAD_MATCH:
			{
				buttonsActive = 4;
				(menuButtons[0].additionalTarget as UILabel).text = "Resume";
				(menuButtons[1].additionalTarget as UILabel).text = "Chat";
				(menuButtons[2].additionalTarget as UILabel).text = "Options";
				(menuButtons[3].additionalTarget as UILabel).text = "Leave Room";
			}
			break;
		case MenuState.MENU_CHAT:
			{
				// Resume is only offered once the player has spawned; the same rule applies to
				// options below.
				if (joinedGame)
				{
					buttonsActive = 4;
					(menuButtons[0].additionalTarget as UILabel).text = "Send";
					(menuButtons[1].additionalTarget as UILabel).text = "Back";
					(menuButtons[2].additionalTarget as UILabel).text = "Resume";
					(menuButtons[3].additionalTarget as UILabel).text = "Leave Room";
				}
				else
				{
					buttonsActive = 3;
					(menuButtons[0].additionalTarget as UILabel).text = "Send";
					(menuButtons[1].additionalTarget as UILabel).text = "Back";
					(menuButtons[2].additionalTarget as UILabel).text = "Leave Room";
				}
			}
			break;
		case MenuState.MENU_OPTIONS:
			{
				if (joinedGame)
				{
					buttonsActive = 3;
					(menuButtons[0].additionalTarget as UILabel).text = "Back";
					(menuButtons[1].additionalTarget as UILabel).text = "Resume";
					(menuButtons[2].additionalTarget as UILabel).text = "Leave Room";
				}
				else
				{
					buttonsActive = 2;
					(menuButtons[0].additionalTarget as UILabel).text = "Back";
					(menuButtons[1].additionalTarget as UILabel).text = "Leave Room";
				}
			}
			break;
		}
		// Always touches exactly six slots, whatever the list length.
		for (int i = 0; i < 6; ++i)
		{
			menuButtons[i].gameObject.SetActive(i < buttonsActive);
		}
	}
	/// <summary>
	/// Exactly one of the three areas is visible; if both flags are true, chat wins.
	/// </summary>
	void UpdateChatInterface(bool inChat, bool inOptions)
	{
		if (inChat)
		{
			playerListTableObj.SetActive(false);
			chatObj.SetActive(true);
			optionsObj.SetActive(false);
			// Fills the chat at once instead of waiting for the one-second refresh.
			UpdateChatTable();
		}
		else if (inOptions)
		{
			playerListTableObj.SetActive(false);
			chatObj.SetActive(false);
			optionsObj.SetActive(true);
		}
		else
		{
			playerListTableObj.SetActive(true);
			chatObj.SetActive(false);
			optionsObj.SetActive(false);
		}
	}
	void UpdatePlayersTable()
	{
		List<PhotonPlayer> connectedPlayers = room.allPlayers;
		if (gameMode == "DM")
		{
			for (int i = 0; i < playerListTable.Count; ++i)
			{
				// Rows past the player count are hidden before the visible ones are filled.
				playerListTable[i].obj.SetActive(i < connectedPlayers.Count);
			}
			for (int i = 0; i < connectedPlayers.Count; ++i)
			{
				PhotonPlayer p = connectedPlayers[i];
				playerListTable[i].playerNameLabel.text = p.name;
				playerListTable[i].rankTexture.gameObject.SetActive(true);
				// A missing Rank property counts as rank 0; Kills, Deaths and Ping default to 0
				// the same way.
				int rank = p.customProperties["Rank"] != null ? (int)p.customProperties["Rank"] : 0;
				playerListTable[i].rankTexture.mainTexture = GetRankTexture(rank);
				// Spectators show only name and rank, with blank stats.
				bool isSpectator = (string)p.customProperties["TeamName"] == "Spectators";
				if (isSpectator)
				{
					playerListTable[i].killsLabel.text = string.Empty;
					playerListTable[i].deathsLabel.text = string.Empty;
					playerListTable[i].pingLabel.text = string.Empty;
				}
				else
				{
					int kills = p.customProperties["Kills"] != null ? (int)p.customProperties["Kills"] : 0;
					int deaths = p.customProperties["Deaths"] != null ? (int)p.customProperties["Deaths"] : 0;
					int ping = p.customProperties["Ping"] != null ? (int)p.customProperties["Ping"] : 0;
					playerListTable[i].killsLabel.text = kills.ToString();
					playerListTable[i].deathsLabel.text = deaths.ToString();
					// A ping of zero shows as blank rather than "0".
					playerListTable[i].pingLabel.text = ping > 0 ? ping.ToString() : string.Empty;
				}
			}
		}
		else if (gameMode == "TDM")
		{
			string teamOne = room.team_1.teamName;
			string teamTwo = room.team_2.teamName;
			playersTeam1.Clear();
			playersTeam2.Clear();
			// Players whose TeamName matches neither team are left off the TDM table.
			for (int i = 0; i < connectedPlayers.Count; ++i)
			{
				PhotonPlayer p = connectedPlayers[i];
				if ((string)p.customProperties["TeamName"] == teamOne)
				{
					playersTeam1.Add(p);
				}
				else if ((string)p.customProperties["TeamName"] == teamTwo)
				{
					playersTeam2.Add(p);
				}
			}
			// Two extra rows for the team headers. Example: 3 players in team A and 2 in team B
			// use 7 rows: header at 0, team A at 1 to 3, header at 4, team B at 5 and 6.
			int playerCount = 2 + playersTeam1.Count + playersTeam2.Count;
			for (int i = 0; i < playerListTable.Count; ++i)
			{
				playerListTable[i].obj.SetActive(i < playerCount);
			}
			int j = 0;
			playerListTable[j].playerNameLabel.text = "Team A";
			playerListTable[j].killsLabel.text = string.Empty;
			playerListTable[j].deathsLabel.text = string.Empty;
			playerListTable[j].pingLabel.text = string.Empty;
			playerListTable[j].rankTexture.gameObject.SetActive(false);
			j++;
			for (int i = 0; i < playersTeam1.Count; ++i)
			{
				PhotonPlayer p = playersTeam1[i];
				playerListTable[j].playerNameLabel.text = p.name;
				int kills = p.customProperties["Kills"] != null ? (int)p.customProperties["Kills"] : 0;
				int deaths = p.customProperties["Deaths"] != null ? (int)p.customProperties["Deaths"] : 0;
				int ping = p.customProperties["Ping"] != null ? (int)p.customProperties["Ping"] : 0;
				playerListTable[j].killsLabel.text = kills.ToString();
				playerListTable[j].deathsLabel.text = deaths.ToString();
				playerListTable[j].pingLabel.text = ping > 0 ? ping.ToString() : string.Empty;
				playerListTable[j].rankTexture.gameObject.SetActive(true);
				int rank = p.customProperties["Rank"] != null ? (int)p.customProperties["Rank"] : 0;
				playerListTable[j].rankTexture.mainTexture = GetRankTexture(rank);
				j++;
			}
			playerListTable[j].playerNameLabel.text = "Team B";
			playerListTable[j].killsLabel.text = string.Empty;
			playerListTable[j].deathsLabel.text = string.Empty;
			playerListTable[j].pingLabel.text = string.Empty;
			playerListTable[j].rankTexture.gameObject.SetActive(false);
			j++;
			for (int i = 0; i < playersTeam2.Count; ++i)
			{
				PhotonPlayer p = playersTeam2[i];
				playerListTable[j].playerNameLabel.text = p.name;
				int kills = p.customProperties["Kills"] != null ? (int)p.customProperties["Kills"] : 0;
				int deaths = p.customProperties["Deaths"] != null ? (int)p.customProperties["Deaths"] : 0;
				int ping = p.customProperties["Ping"] != null ? (int)p.customProperties["Ping"] : 0;
				playerListTable[j].killsLabel.text = kills.ToString();
				playerListTable[j].deathsLabel.text = deaths.ToString();
				playerListTable[j].pingLabel.text = ping > 0 ? ping.ToString() : string.Empty;
				playerListTable[j].rankTexture.gameObject.SetActive(true);
				int rank = p.customProperties["Rank"] != null ? (int)p.customProperties["Rank"] : 0;
				playerListTable[j].rankTexture.mainTexture = GetRankTexture(rank);
				j++;
			}
		}
	}
	/// <summary>
	/// Example with 5 textures: rank 10 gives index 4, rank -1 gives index 0; an empty list gives
	/// null.
	/// </summary>
	private Texture GetRankTexture(int rank)
	{
		if (rankTextures.Count == 0)
		{
			return null;
		}
		return rankTextures[Mathf.Clamp(rank, 0, rankTextures.Count - 1)];
	}
	/// <summary>
	/// Resets the fill bar for a new load so progress from an earlier load does not carry over.
	/// </summary>
	public void OnLoadingLevel(AsyncOperation _async)
	{
		async = _async;
		loadingLevel = true;
		lastFillPercent = 0f;
	}
	/// <summary>
	/// Shows the newest messages first. Example: 10 stored messages and 5 rows show messages 9, 8,
	/// 7, 6, 5; with no messages every row is hidden.
	/// </summary>
	void UpdateChatTable()
	{
		List<MultiplayerChat.ChatData> storedMessages = MultiplayerChat.SP.messageHistory;
		int firstIndex = storedMessages.Count - 1;
		for (int i = 0; i < chatListTable.Count; ++i)
		{
			if (firstIndex >= 0)
			{
				chatListTable[i].obj.SetActive(true);
				chatListTable[i].playerNameLabel.text = storedMessages[firstIndex].name;
				chatListTable[i].messageLabel.text = storedMessages[firstIndex].text;
				firstIndex--;
			}
			else
			{
				chatListTable[i].obj.SetActive(false);
			}
		}
	}
	/// <summary>
	/// The response is read as words split on spaces, with the score in the second word. Example:
	/// "Success 25" shows "Score +25" for five seconds, while a score of zero shows nothing.
	/// </summary>
	void HandleServerGameOverResponse(string serverResponse)
	{
		if (serverResponse.Contains("Success"))
		{
			char[] delimiterChars = { ' ' };
			string[] words = serverResponse.Split(delimiterChars);
			int addScore = int.Parse(words[1]);
			if (addScore > 0)
			{
				infoLabel.text = "Score +" + addScore;
				infoTimer = 5f;
			}
		}
	}
	public void OnVolumeSliderValueChange()
	{
		// Applied right away and saved under "Volume".
		AudioListener.volume = volumeNGUISlider.value;
		PlayerPrefs.SetFloat("Volume", volumeNGUISlider.value);
	}
	public void OnSensibilitySliderValueChange()
	{
		// Saved before the reload so GameInput reads the new value.
		PlayerPrefs.SetFloat("Sensibility", sensNGUISlider.value);
		GameInput.ReloadSensibility();
	}
	/// <summary>
	/// Waits for the optional delay, hides the old panel if there is one, shows the new panel and
	/// records it as currentPanel.
	/// </summary>
	IEnumerator SetPanel(UIWindow panel, UIWindow oldPanel = null, bool instant = false, float delay = 0f)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		if (oldPanel)
		{
			oldPanel.Hide(instant);
		}
		panel.Show(instant);
		currentPanel = panel;
	}
}
