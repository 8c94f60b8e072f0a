// The start, and the scenes that the tests share: builds in code what the editor's scene would
// hold, then plays the engine's player loop and input, one host command a line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class Scene
{
	/// <summary>
	/// Seconds that each frame advances; wait turns its seconds into frames with it, so wait 1 runs
	/// 1 / 0.02 = 50 frames, plus the frame that every command runs.
	/// </summary>
	public const float frameTime = 0.02f;
	/// <summary>
	/// Created by the first Multiplayer call and reused after that, so later scenes in the same
	/// process do not register the same URL on a second listener.
	/// </summary>
	public static GameServer server;
	/// <summary>
	/// Set only by Multiplayer and left null in single player, where View lists object positions
	/// instead and the type, volume and sens commands throw, which Main prints.
	/// </summary>
	public NGUIGameMenu menu;
	public RoomMultiplayerMenu room;

	/// <summary>
	/// The first argument picks the scene: SP gives single player, and any other text is the game
	/// mode, DM by default. Each input line is then run until input ends.
	/// </summary>
	static void Main(string[] args)
	{
		string mode = args.Length > 0 ? args[0] : "DM";
		Scene scene = mode == "SP" ? SinglePlayer() : Multiplayer(mode);
		// Two frames let Start, the first updates and OnGUI run before the first view is printed.
		Frames(2);
		Console.WriteLine(scene.View());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try
			{
				Console.WriteLine(scene.Do(line));
			}
			catch (Exception e)
			{
				// GetBaseException unwraps the TargetInvocationException added by Engine.Send's
				// reflective calls, so the game code's own message is printed and the loop goes
				// on.
				Console.WriteLine("Cannot do \"" + line + "\": " + e.GetBaseException().Message);
			}
		}
	}

	/// <summary>
	/// The player prefab: inactive, tagged "Player", its four weapons in gunType order.
	/// </summary>
	public static GameObject Player()
	{
		GameObject player = new GameObject("Player");
		// Inactive, so none of its components is awoken, and Resources.Load finds it by the name
		// Player as a prefab when PhotonNetwork.Instantiate asks for it.
		player.SetActive(false);
		player.tag = "Player";
		player.AddComponent<WeaponManager>();
		player.AddComponent<AmmoDisplay>();
		WeaponScript[] weapons = new WeaponScript[4];
		// Weapons are children in enum order, so WeaponManager's GetComponentsInChildren lists
		// them by gunType and Alpha2 selects SHOTGUN, index 1.
		for (int i = 0; i < weapons.Length; i++)
		{
			WeaponScript.gunType type = (WeaponScript.gunType)i;
			weapons[i] = Widget<WeaponScript>(type.ToString(), player);
			weapons[i].GunType = type;
			weapons[i].weaponName = type.ToString();
		}
		weapons[0].machineGun.bulletsLeft = 30;
		weapons[0].machineGun.clips = 4;
		weapons[1].ShotGun.bulletsLeft = 8;
		weapons[1].ShotGun.clips = 3;
		weapons[2].grenadeLauncher.ammoCount = 5;
		return player;
	}

	/// <summary>
	/// A Photon room of the game mode "DM" or "TDM" with two other players, and its NGUI menu.
	/// </summary>
	public static Scene Multiplayer(string mode)
	{
		// Clears the objects and pending invokes, coroutines and destroys of an earlier scene;
		// engine time, frame count, prefs and quality level carry over.
		Engine.Reset();
		GlobalManager.playerName = "Max";
		PhotonNetwork.room = new Room();
		PhotonNetwork.room.name = mode + " room";
		PhotonNetwork.room.customProperties["GameMode"] = mode;
		PhotonNetwork.player = new PhotonPlayer();
		PhotonNetwork.player.name = GlobalManager.playerName;
		// Each has 5 kills, 2 deaths and rank 3. In DM one is on team DM and one is a spectator,
		// in TDM there is one per team, and the second has ping 60.
		PhotonNetwork.otherPlayers = new List<PhotonPlayer> { Other("Anna", mode == "DM" ? "DM" : "Team A", 0), Other("Boris", mode == "DM" ? "Spectators" : "Team B", 60) };
		if (server == null)
			server = new GameServer(GlobalManager.GameManagerService.serverUrl);

		Scene scene = new Scene();
		GameObject roomObj = new GameObject("Room");
		// The room object is active, so Awake runs here and writes the Spectators team to
		// PhotonNetwork.player; that player must already be replaced, as above.
		RoomMultiplayerMenu room = scene.room = roomObj.AddComponent<RoomMultiplayerMenu>();
		room.playerPrefab = Player();
		// DM spawns pick one of these two points at random; TDM team A spawns at x = -20 and team
		// B at x = 20.
		room.spawnPoints = new Transform[] { Point(5, 0, 5), Point(-5, 0, 5) };
		room.team_1.spawnPoints = new Transform[] { Point(-20, 0, 0) };
		room.team_2.spawnPoints = new Transform[] { Point(20, 0, 0) };
		// Sits on the chat's object because its RPC reaches only that object's components.
		roomObj.AddComponent<PhotonView>();
		roomObj.AddComponent<MultiplayerChat>();

		GameObject menuObj = new GameObject("Menu");
		// Built inactive so that no Awake runs on the menu or its widgets until every field is
		// wired; SetActive(true) at the end wakes the whole tree.
		menuObj.SetActive(false);
		NGUIGameMenu menu = scene.menu = menuObj.AddComponent<NGUIGameMenu>();
		menu.room = room;
		menu.hudPanel = Widget<UIWindow>("HUD", menuObj);
		menu.infoLabel = Widget<UILabel>("Info", menu.hudPanel.gameObject);
		menu.pausedPanel = Widget<UIWindow>("PausedPanel", menuObj);
		GameObject paused = menu.pausedPanel.gameObject;
		menu.roomLabelName = Widget<UILabel>("RoomName", paused);
		foreach (string name in new string[] { "ButtonOne", "ButtonTwo", "ButtonThree", "ButtonFour", "ButtonFive", "ButtonSix" })
		{
			// Each button gets a Label child whose text the click command also matches, and calls
			// menu.OnClick with UIButton.current set to it.
			UIButtonExtended button = Button<UIButtonExtended>(name, paused, menu);
			button.additionalTarget = Widget<UILabel>("Label", button.gameObject);
			menu.menuButtons.Add(button);
		}
		menu.playerListTableObj = Widget<Transform>("PlayerList", paused).gameObject;
		for (int i = 0; i < 8; i++)
		{
			NGUIGameMenu.PlayerListEntry row = new NGUIGameMenu.PlayerListEntry();
			row.obj = Widget<Transform>("Row", menu.playerListTableObj).gameObject;
			row.playerNameLabel = Widget<UILabel>("Name", row.obj);
			row.killsLabel = Widget<UILabel>("Kills", row.obj);
			row.deathsLabel = Widget<UILabel>("Deaths", row.obj);
			row.pingLabel = Widget<UILabel>("Ping", row.obj);
			row.rankTexture = Widget<UITexture>("Rank", row.obj);
			menu.playerListTable.Add(row);
		}
		// Named textures, so View can print a rank texture by its name, rank 0 to rank 15.
		for (int i = 0; i < 16; i++)
		{
			Texture rank = new Texture();
			rank.name = "rank " + i;
			menu.rankTextures.Add(rank);
		}
		menu.chatObj = Widget<Transform>("Chat", paused).gameObject;
		for (int i = 0; i < 5; i++)
		{
			NGUIGameMenu.ChatTableEntry row = new NGUIGameMenu.ChatTableEntry();
			row.obj = Widget<Transform>("Message", menu.chatObj).gameObject;
			row.playerNameLabel = Widget<UILabel>("Name", row.obj);
			row.messageLabel = Widget<UILabel>("Text", row.obj);
			menu.chatListTable.Add(row);
		}
		menu.chatInput = Widget<UIInput>("Input", menu.chatObj);
		menu.optionsObj = Widget<Transform>("Options", paused).gameObject;
		foreach (string name in new string[] { "LowButton", "MediumButton", "HighButton" })
			Button<UIButton>(name, menu.optionsObj, menu);
		menu.volumeNGUISlider = Widget<UISlider>("Volume", menu.optionsObj);
		menu.volumeNGUISlider.onChange.Add(menu.OnVolumeSliderValueChange);
		menu.sensNGUISlider = Widget<UISlider>("Sensitivity", menu.optionsObj);
		menu.sensNGUISlider.onChange.Add(menu.OnSensibilitySliderValueChange);
		menu.loadingPanel = Widget<UIWindow>("Loading", menuObj);
		menu.fillSprite = Widget<UISprite>("Fill", menu.loadingPanel.gameObject);
		menu.hudPanel.gameObject.SetActive(false);
		menu.loadingPanel.gameObject.SetActive(false);
		menuObj.SetActive(true);
		return scene;
	}

	/// <summary>
	/// A player spawner, a wall, a crate and a rocket flying at the wall.
	/// </summary>
	public static Scene SinglePlayer()
	{
		Engine.Reset();
		GameObject spawner = new GameObject("PlayerSpawner");
		// Kept inactive until its prefab is set, so the spawner's Awake runs only on activation at
		// the end.
		spawner.SetActive(false);
		spawner.transform.position = new Vector3(0, 0, -5);
		spawner.AddComponent<Renderer>();
		spawner.AddComponent<PlayerSpawnerSP>().prefab = Player();
		Box("Wall", new Vector3(10, 0, 0), new Vector3(1, 4, 4));
		// The crate spans z 1.5 to 2.5, beside the rocket's path at z 0, so the rocket does not
		// touch it.
		Box("Crate", new Vector3(8, 0, 2), new Vector3(1, 1, 1)).AddComponent<Rigidbody>();
		// Half size 0.1, moving 0.4 per frame along x. The wall's face is at x = 9.5, so the boxes
		// first touch after 24 frames at x = 9.6, and the rocket gets OnCollisionEnter with normal
		// (-1, 0, 0).
		GameObject rocket = Box("Rocket", Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));
		rocket.AddComponent<Rigidbody>().velocity = new Vector3(20, 0, 0);
		Projectile projectile = rocket.AddComponent<Projectile>();
		projectile.explosion = Explosion();
		projectile.objectsToDestroy = new GameObject[0];
		Widget<ParticleEmitter>("Trail", rocket);
		spawner.SetActive(true);
		return new Scene();
	}

	/// <summary>
	/// The explosion prefab.
	/// </summary>
	public static GameObject Explosion()
	{
		GameObject explosion = new GameObject("Explosion");
		// Inactive, so its components do nothing until a copy is made, which Object.Instantiate
		// activates.
		explosion.SetActive(false);
		explosion.AddComponent<ExplosionDamage>();
		explosion.AddComponent<ParticleEmitter>();
		return explosion;
	}

	public static GameObject Box(string name, Vector3 position, Vector3 size)
	{
		GameObject box = new GameObject(name);
		box.transform.position = position;
		box.AddComponent<BoxCollider>().size = size;
		return box;
	}

	/// <summary>
	/// Runs one host command, then a frame, and tells what a player sees.
	/// </summary>
	public string Do(string command)
	{
		// Split into at most two parts, so the argument keeps its spaces, as in type hello there.
		string[] words = command.Split(new char[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
		case "click":
			// Matches the object name or, for an extended button, its label's text; hidden buttons
			// are not found, because FindObjectsOfType sees only active objects.
			UIButton button = Object.FindObjectsOfType<UIButton>().FirstOrDefault(b => b.name == arg || b is UIButtonExtended e && (e.additionalTarget as UILabel).text == arg);
			if (!button)
				return "No button \"" + arg + "\" is shown.";
			button.OnClick();
			break;
		case "key":
			// Takes a KeyCode name such as Escape or Alpha2; the key counts as down in the frame
			// run below.
			Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), arg));
			break;
		case "type":
			menu.chatInput.value = arg;
			break;
		case "volume":
			Slide(menu.volumeNGUISlider, arg);
			break;
		case "sens":
			Slide(menu.sensNGUISlider, arg);
			break;
		case "wait":
			// Truncates: wait 0.05 gives (int)2.5 = 2 frames before the one that every command
			// adds.
			Frames((int)(float.Parse(arg) / frameTime));
			break;
		default:
			return "Unknown command \"" + command + "\".";
		}
		// Runs one frame after every command; this frame also turns a pressed key into a down key
		// and fires due invokes and coroutines.
		Frames(1);
		return View();
	}

	/// <summary>
	/// The shown widgets, one line for those beside each other, the option values, the HUD
	/// boxes and, in single player, where each object is.
	/// </summary>
	public string View()
	{
		// Groups the shown widgets by parent into one line per parent, joined by |, in creation
		// order, and drops lines whose widgets are all empty, such as a blank row.
		List<string> lines = Object.FindObjectsOfType<UIWidget>().GroupBy(w => w.transform.parent).Select(g => string.Join(" | ", g.Select(Show))).Where(l => l.Trim(' ', '|') != string.Empty).ToList();
		lines.AddRange(Object.FindObjectsOfType<UISlider>().Select(s => s.name + " " + s.value));
		if (menu && menu.optionsObj.activeInHierarchy)
			lines.Add("Quality " + QualitySettings.names[QualitySettings.GetQualityLevel()]);
		lines.AddRange(Engine.drawn.Select(d => string.Format("Box \"{0}\" at {1} {2} {3} {4}", d.text, d.rect.x, d.rect.y, d.rect.width, d.rect.height)));
		if (!menu)
			lines.AddRange(Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.name + " " + t.position));
		return string.Join("\n", lines);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Step(frameTime);
	}

	static string Show(UIWidget widget)
	{
		if (widget is UILabel label)
			return label.text;
		if (widget is UITexture texture)
			return texture.mainTexture ? texture.mainTexture.name : string.Empty;
		return "Fill " + ((UISprite)widget).fillAmount;
	}

	static void Slide(UISlider slider, string value)
	{
		slider.value = float.Parse(value);
		// Calls the wired callbacks by hand after setting the value, because the stub slider does
		// not call them itself.
		foreach (Action callback in slider.onChange)
			callback();
	}

	static PhotonPlayer Other(string name, string team, int ping)
	{
		PhotonPlayer player = new PhotonPlayer();
		player.name = name;
		player.customProperties["TeamName"] = team;
		player.customProperties["Kills"] = 5;
		player.customProperties["Deaths"] = 2;
		player.customProperties["Ping"] = ping;
		player.customProperties["Rank"] = 3;
		return player;
	}

	static Transform Point(float x, float y, float z)
	{
		Transform point = new GameObject("SpawnPoint").transform;
		point.position = new Vector3(x, y, z);
		return point;
	}

	static T Widget<T>(string name, GameObject parent) where T : Component, new()
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		// For T = Transform the new object already has one, so that one is returned and no second
		// is added.
		return child.GetComponent<T>() ?? child.AddComponent<T>();
	}

	static T Button<T>(string name, GameObject parent, NGUIGameMenu menu) where T : UIButton, new()
	{
		T button = Widget<T>(name, parent);
		button.onClick.Add(menu.OnClick);
		return button;
	}
}
