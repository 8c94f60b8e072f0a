/*
 * Drives the multiplayer menu through Scene.Do commands (click, key, type, wait, volume, sens) and
 * reads the menu back as text, one line per widget or table row. Room builds a room in the given
 * mode and runs two frames so the menu exists before the first view; View splits a command's
 * result into lines. The player's team is read from the Photon custom property TeamName. The tests
 * share static state in PhotonNetwork, PlayerPrefs and GlobalManager, which is why parallel runs
 * are turned off.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
	static Scene Room(string mode)
	{
		Scene scene = Scene.Multiplayer(mode);
		Scene.Frames(2);
		return scene;
	}

	static string[] View(Scene scene, string command)
	{
		return scene.Do(command).Split('\n');
	}

	static string TeamName()
	{
		return (string)PhotonNetwork.player.customProperties["TeamName"];
	}

	[Fact]
	public void JoinEscapeAndResumeSwitchTheWindows()
	{
		Scene scene = Room("DM");
		Assert.Equal(new string[] { "DM room", "Join", "Chat", "Options", "Leave Room" }, scene.View().Split('\n').Take(5));
		// Before joining, the player sits in the Spectators team.
		Assert.Equal("Spectators", TeamName());
		// After Join the menu is hidden and the only thing drawn is the ammo box.
		Assert.Equal(new string[] { "Box \"30 | 4\" at 1708.8 972 192 86.4" }, View(scene, "click Join"));
		Assert.True(scene.menu.hudPanel.gameObject.activeSelf);
		Assert.Equal("DM", TeamName());
		Vector3 spawned = Object.FindObjectsOfType<WeaponManager>().Single().transform.position;
		// Positions are compared as strings so small float differences do not fail the match.
		Assert.Contains(scene.room.spawnPoints, point => point.position.ToString() == spawned.ToString());
		Assert.Equal(new string[] { "DM room", "Resume", "Chat", "Options", "Leave Room" }, View(scene, "key Escape").Take(5));
		Assert.False(scene.menu.hudPanel.gameObject.activeSelf);
		View(scene, "click Resume");
		Assert.True(scene.menu.hudPanel.gameObject.activeSelf);
		Assert.False(scene.menu.pausedPanel.gameObject.activeSelf);

		scene = Room("TDM");
		Assert.Equal(new string[] { "TDM room", "Team A", "Team B", "Chat", "Options", "Leave Room" }, scene.View().Split('\n').Take(6));
		scene.Do("click Team B");
		Assert.Equal("Team B", TeamName());
		// Choosing Team B spawns the player at that team's point, (20, 0, 0).
		Assert.Equal("(20.0, 0.0, 0.0)", Object.FindObjectsOfType<WeaponManager>().Single().transform.position.ToString());
	}

	[Fact]
	public void PlayerTableListsPlayersOrTeams()
	{
		Scene scene = Room("DM");
		Assert.Equal(new string[] { "Max |  |  |  | rank 0", "Anna | 5 | 2 |  | rank 3", "Boris |  |  |  | rank 3" }, scene.View().Split('\n').Skip(5));
		PhotonNetwork.otherPlayers[0].customProperties["Kills"] = 6;
		// The changed kill count is not shown after the first half-second wait, only after the
		// second, so the table is not redrawn each frame.
		Assert.Contains("Anna | 5 | 2 |  | rank 3", View(scene, "wait 0.5"));
		Assert.Contains("Anna | 6 | 2 |  | rank 3", View(scene, "wait 0.5"));

		scene = Room("TDM");
		// In team mode each player is listed under a header row for their team.
		Assert.Equal(new string[] { "Team A |  |  | ", "Anna | 5 | 2 |  | rank 3", "Team B |  |  | ", "Boris | 5 | 2 | 60 | rank 3" }, scene.View().Split('\n').Skip(6));
	}

	[Fact]
	public void ChatSendsFilteredMessagesNewestFirst()
	{
		Scene scene = Room("DM");
		Assert.Equal(new string[] { "DM room", "Send", "Back", "Leave Room" }, View(scene, "click Chat"));
		scene.Do("type hello");
		scene.Do("click Send");
		// Words the chat filter rejects are replaced by asterisks of the same length, keeping
		// punctuation.
		scene.Do("type Damn, СУКА!");
		scene.Do("click Send");
		Assert.Equal(string.Empty, scene.menu.chatInput.value);
		// Messages are listed newest first, after the chat controls.
		Assert.Equal(new string[] { "DM room", "Send", "Back", "Leave Room", "Max | ****, ****!", "Max | hello" }, View(scene, "wait 1"));
		Assert.Equal(new string[] { "DM room", "Join", "Chat", "Options", "Leave Room", "Max |  |  |  | rank 0" }, View(scene, "click Back").Take(6));
	}

	[Fact]
	public void OptionsSetQualityVolumeAndSensitivity()
	{
		Scene scene = Room("DM");
		Assert.Equal(new string[] { "DM room", "Back", "Leave Room" }, View(scene, "click Options").Take(3));
		// Each pair names a quality button and the quality level it should set and save under the
		// Quality key.
		foreach (string[] choice in new string[][] { new string[] { "LowButton", "0" }, new string[] { "MediumButton", "3" }, new string[] { "HighButton", "5" } })
		{
			scene.Do("click " + choice[0]);
			Assert.Equal(int.Parse(choice[1]), QualitySettings.GetQualityLevel());
			Assert.Equal(int.Parse(choice[1]), PlayerPrefs.GetInt("Quality"));
		}
		scene.Do("volume 0.3");
		Assert.Equal(0.3f, AudioListener.volume);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("Volume"));
		scene.Do("sens 0.8");
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("Sensibility"));
		Assert.Equal(0.8f, GameInput.sensibility);
		// A fresh room loads the saved sensitivity back into its slider.
		Assert.Equal(0.8f, Room("DM").menu.sensNGUISlider.value);
	}

	[Fact]
	public void LeavingPostsTheKillsAndLoads()
	{
		// One pass with kills and one without: leaving posts the result only when kills > 0.
		foreach (int kills in new int[] { 3, 0 })
		{
			Scene scene = Room("DM");
			scene.Do("click Join");
			PhotonNetwork.player.customProperties["Kills"] = kills;
			scene.Do("key Escape");
			int posts = Scene.server.posts.Count;
			// Leave Room starts a loading fill at 0.02 that is full a second later, by which time
			// the Photon room is left.
			Assert.Equal(new string[] { "Fill 0.02" }, View(scene, "click Leave Room").Take(1));
			scene.Do("wait 1");
			Assert.Equal(1f, scene.menu.fillSprite.fillAmount);
			Assert.Null(PhotonNetwork.room);
			Assert.Equal(kills > 0 ? 1 : 0, Scene.server.posts.Count - posts);
			if (kills > 0)
				Assert.Equal("Max 3 0", string.Join(" ", Scene.server.posts.Last()["name"], Scene.server.posts.Last()["kills"], Scene.server.posts.Last()["win"]));
		}
	}

	[Fact]
	public void GameOverScoreShowsForFiveSeconds()
	{
		Scene scene = Room("DM");
		scene.Do("click Join");
		// SendGameOver(2, true) shows Score +20 for five seconds: still there at 4.9 s, cleared by
		// 5.1 s.
		scene.menu.StartCoroutine(GlobalManager.GameManagerService.SendGameOver(2, true));
		scene.Do("wait 0.1");
		Assert.Equal("Score +20", scene.menu.infoLabel.text);
		scene.Do("wait 4.8");
		Assert.Equal("Score +20", scene.menu.infoLabel.text);
		scene.Do("wait 0.2");
		Assert.Equal(string.Empty, scene.menu.infoLabel.text);

		string serverUrl = GlobalManager.GameManagerService.serverUrl;
		// An unreachable server must show no score and clear waitingForServer; the finally block
		// restores the static URL for later tests.
		GlobalManager.GameManagerService.serverUrl = "http://localhost:1/";
		try
		{
			scene.menu.StartCoroutine(GlobalManager.GameManagerService.SendGameOver(2, true));
			scene.Do("wait 0.1");
			Assert.Equal(string.Empty, scene.menu.infoLabel.text);
			Assert.False(GlobalManager.GameManagerService.waitingForServer);
		}
		finally
		{
			GlobalManager.GameManagerService.serverUrl = serverUrl;
		}
	}
}
