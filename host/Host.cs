// Does Unity's part for the game: builds each scene's objects as its scene file would hold them,
// registers the prefabs and materials, and runs frames of 1/30 s. Each input line is one frame with
// its buttons down (NAME=VALUE holds an axis); "wait N" runs N seconds of frames; "show NAME" prints
// that active object's position and layer.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Host {

	/// <summary>
	/// One frame at 30 frames a second; "wait" divides its seconds by this, so every frame advances
	/// Time by the same amount unless timeScale changes it.
	/// </summary>
	const float Step = 1f / 30;

	/// <summary>
	/// Start has to run before any line, because it registers the levels and builds the first scene
	/// that the lines then drive; reading stops at the end of input.
	/// </summary>
	static void Main () {
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
			Line(line);
	}

	/// <summary>
	/// Every GameObject joins Engine.scene when it is constructed, so the prefabs made here start
	/// in the scene. Load clears the scene before it builds StartMenu, which leaves them reachable
	/// only through Resources. LoadLevel only names the level, and Load is what builds it.
	/// </summary>
	public static void Start () {
		Engine.Reset();
		Application.levels["StartMenu"] = StartMenu;
		Application.levels["game"] = Round;
		Application.levels["StatScreen"] = StatScreen;
		Application.levels["Credits"] = () => new GameObject("Credits").AddComponent<Credits>();
		GameObject robot = Robot(new GameObject("ai"));
		robot.AddComponent<Navigate>();
		Resources.items["Prefabs/ai"] = robot;
		GameObject ping = new GameObject("Ping");
		ping.AddComponent<Renderer>();
		ping.AddComponent<Ping>();
		Resources.items["Prefabs/Ping"] = ping;
		Resources.items["Art/Materials/Red"] = new Material { color = new Color(1, 0, 0) };
		Resources.items["Art/Materials/Green"] = new Material { color = new Color(0, 1, 0) };
		Resources.items["Art/Materials/Blue"] = new Material { color = new Color(0, 0, 1) };
		Application.LoadLevel("StartMenu");
		Engine.Load();
	}

	/// <summary>
	/// Each call runs at least one frame, except for "wait" with zero or a negative time, and
	/// "show", which runs none. An unparsable number makes float.Parse throw.
	/// </summary>
	public static void Line (string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 2 && words[0] == "wait") {
			// For example, "wait 2" gives Math.Round(2 / (1/30)) = 60 frames, and "wait 0.01"
			// rounds to 0 frames, so no time passes.
			for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Step); frames > 0; frames--)
				Engine.Frame(Step);
			return;
		}
		if (words.Length == 2 && words[0] == "show") {
			// Find returns only an object that is active in its hierarchy, and only the first one
			// with that name in scene order.
			GameObject shown = GameObject.Find(words[1]);
			Console.WriteLine(shown == null ? "show " + words[1] + ": not active" : "show " + words[1] + ": " + shown.transform.position + " layer " + shown.layer);
			return;
		}
		// A word with exactly one '=' sets an axis that keeps its value on later frames until it
		// is set again. Any other word, including "A=1=2", is a button that is down for this frame
		// only, because Engine.Frame clears Input.down after Update.
		foreach (string word in words) {
			string[] axis = word.Split('=');
			if (axis.Length == 2)
				Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
			else
				Input.down.Add(word);
		}
		// An empty line still runs one frame with no buttons down.
		Engine.Frame(Step);
	}

	static void StartMenu () {
		StartMenu menu = new GameObject("StartMenu").AddComponent<StartMenu>();
		menu.Player1Text = Text("Player1Text");
		menu.Player2Text = Text("Player2Text");
		menu.StartText = Text("StartText");
		menu.StartText2 = Text("StartText2");
		menu.StartText.text = "Press Start";
		menu.StartText2.text = "Press Start";
		// Paint keeps the order of the colours, so each bulb's first material is the grey one and
		// its second is the player's colour.
		menu.Player1Bulb = Paint(new GameObject("Player1Bulb"), new Color(0.3f, 0.3f, 0.3f), new Color(0, 0.5f, 1)).gameObject;
		menu.Player2Bulb = Paint(new GameObject("Player2Bulb"), new Color(0.3f, 0.3f, 0.3f), new Color(1, 0, 0)).gameObject;
		menu.Player1BulbLight = new GameObject("Player1BulbLight");
		menu.Player2BulbLight = new GameObject("Player2BulbLight");
		Audio();
	}

	static void StatScreen () {
		StatShower shower = new GameObject("StatShower").AddComponent<StatShower>();
		shower.Player1Text1 = Text("Player1Text1");
		shower.Player1Text2 = Text("Player1Text2");
		shower.Player1Text3 = Text("Player1Text3");
		shower.Player2Text1 = Text("Player2Text1");
		shower.Player2Text2 = Text("Player2Text2");
		shower.Player2Text3 = Text("Player2Text3");
	}

	/// <summary>
	/// The players are built last because the killlookat lookups need both of them. Transform.Find
	/// searches only direct children, so it finds the "ai" child that Player creates on each
	/// player. Each player's attack is pointed at the other player's robot.
	/// </summary>
	static void Round () {
		GameObject main = new GameObject("Main Camera");
		main.AddComponent<Camera>();
		Game game = main.AddComponent<Game>();
		Place(new GameObject("KillCam1"), 0, 12, -24).AddComponent<Camera>();
		Place(new GameObject("KillCam2"), 0, 12, 24).AddComponent<Camera>();
		new GameObject("Interface_Camera").AddComponent<Camera>();
		Text("ResultText1");
		Text("ResultText2");
		game.Player1Texture = new RenderTexture();
		game.Player2Texture = new RenderTexture();
		game.Player1RenderTextureObject = new GameObject("Player1RenderTexture");
		game.Player1RenderTextureObject.AddComponent<Animator>();
		game.Player2RenderTextureObject = new GameObject("Player2RenderTexture");
		game.Player2RenderTextureObject.AddComponent<Animator>();
		// Each waypoint sits on a circle of radius 14 at i radians. For i = 1, that gives (7.56,
		// 0, 11.78). Angles from 0 to 5 radians cover only about 286 degrees, so the points are
		// not spread evenly around the circle.
		for (int i = 0; i < 6; i++)
			Place(new GameObject("Waypoint" + i) { tag = "Waypoint" }, 14 * MathF.Cos(i), 0, 14 * MathF.Sin(i));
		Place(new GameObject("LookAtMe"), 0, 20, 0);
		StatHolder stats = new GameObject("StatHolder").AddComponent<StatHolder>();
		Audio();
		stats.PL1Attack = Player(0, game, stats);
		stats.PL2Attack = Player(1, game, stats);
		stats.PL1Attack.killlookat = game.player2.Find("ai");
		stats.PL2Attack.killlookat = game.player1.Find("ai");
	}

	/// <summary>
	/// A player as PlayerPrefab1 or PlayerPrefab2; Game gets its transform, camera and camera effects.
	/// </summary>
	static PlayerAttack Player (int index, Game game, StatHolder stats) {
		string number = (index + 1).ToString();
		GameObject player = new GameObject("PlayerPrefab" + number) { tag = "Player" };
		player.AddComponent<CharacterController>();
		PlayerControls controls = player.AddComponent<PlayerControls>();
		controls.PlayerIndex = index;
		PlayerMovement movement = player.AddComponent<PlayerMovement>();
		movement.MyControls = controls;
		movement.MyModel = Child("Model", player);
		Child("Pyramid", movement.MyModel);
		// Place runs after the camera is parented, so its position is stored as an offset from the
		// player's position. The player sits at the origin here, so the offset is (0, 8, -6).
		GameObject view = Place(Child("PlayerCamera" + number, player), 0, 8, -6);
		movement.cam = view.AddComponent<Camera>();
		movement.sparks = Child("Sparks", player).AddComponent<ParticleSystem>();
		GameObject ai = Robot(Child("ai", player));
		// The hitbox is a child of the robot, so its sphere of radius 1.5 follows the robot's
		// position.
		Collider hitbox = Child("HitBox", ai).AddComponent<Collider>();
		hitbox.isTrigger = true;
		hitbox.radius = 1.5f;
		PlayerAttack attack = hitbox.gameObject.AddComponent<PlayerAttack>();
		attack.MyControls = controls;
		attack.TheStatholder = stats;
		GameObject gui = Child("playerGUI", player);
		gui.AddComponent<LookAt>();
		Child("warning", gui).AddComponent<Renderer>();
		attack.ChargeBar1 = Child("ChargeBar1", gui);
		attack.ChargeBar2 = Child("ChargeBar2", gui);
		attack.cooldown = Child("Cooldown" + number, gui).AddComponent<TextMesh>();
		NoiseAndGrain noise = view.AddComponent<NoiseAndGrain>();
		Vignetting vignette = view.AddComponent<Vignetting>();
		// Index 0 fills Game's player1 fields and any other index fills the player2 fields.
		if (index == 0) {
			game.player1 = player.transform;
			game.p1cam = view;
			game.Cam1Effect = noise;
			game.Cam1Vignette = vignette;
		} else {
			game.player2 = player.transform;
			game.p2cam = view;
			game.Cam2Effect = noise;
			game.Cam2Vignette = vignette;
		}
		return attack;
	}

	/// <summary>
	/// A robot's parts: its Animator and the torso, whose second material is the tinted one.
	/// </summary>
	static GameObject Robot (GameObject ai) {
		ai.AddComponent<Animator>();
		Paint(Child("robot_Torso", Child("Robot", ai)), new Color(0.3f, 0.3f, 0.3f), new Color(1, 1, 1));
		return ai;
	}

	/// <summary>
	/// Each AudioManager source on an object of its own name, and three blank placeholder clips.
	/// </summary>
	static void Audio () {
		AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
		// Every public field of type AudioSource gets its own child object named after the field.
		// A field of any other type is left as it is.
		foreach (FieldInfo source in typeof(AudioManager).GetFields())
			if (source.FieldType == typeof(AudioSource))
				source.SetValue(audio, Child(source.Name, audio.gameObject).AddComponent<AudioSource>());
		// The clips are 40, 50 and 60 seconds long.
		for (int i = 1; i <= 3; i++)
			audio.bg.Add(new AudioClip { name = "bg" + i, length = 30 + 10 * i });
	}

	static TextMesh Text (string name) {
		return new GameObject(name).AddComponent<TextMesh>();
	}

	/// <summary>
	/// One new Material per colour, which replaces the renderer's default single material, so the
	/// renderer ends up with as many materials as colours passed in.
	/// </summary>
	static Renderer Paint (GameObject target, params Color[] colors) {
		Renderer renderer = target.AddComponent<Renderer>();
		renderer.materials = Array.ConvertAll(colors, c => new Material { color = c });
		return renderer;
	}

	/// <summary>
	/// The child is parented at once, so a later Place on it sets a position relative to its
	/// parent.
	/// </summary>
	static GameObject Child (string name, GameObject parent) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// Sets the world position. For an object with a parent, this is stored as localPosition minus
	/// the parent's position, so Place should come after parenting.
	/// </summary>
	static GameObject Place (GameObject target, float x, float y, float z) {
		target.transform.position = new Vector3(x, y, z);
		return target;
	}
}
