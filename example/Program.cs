// The start: does the engine's part for the scripts of src/ on the stand-ins of stubs/. It builds
// the scene "game" that they expect (blank art, no scene file), runs frames and turns typed
// commands into taps, contacts and button presses, and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scene "game" in code and plays the engine's side between typed commands. Launch must
/// run before Do or Show, because both read the handles that Build stores in the static fields.
/// </summary>
public static class Game
{
	public static GameObject mainCamera, waterObject;
	/// <summary>
	/// These are held directly because GameObject.Find only returns objects whose whole parent
	/// chain is active, so Show would miss a label under a hidden menu.
	/// </summary>
	static Text score, coins, bestScore, gameOverScore;

	/// <summary>Loads the scene "game" and runs its first frame.</summary>
	public static void Launch()
	{
		// Register comes first because LoadScene looks the builder up by name. Registering again
		// replaces it. LoadScene empties the scene, destroy list and coroutines before Build, so
		// each launch starts fresh while PlayerPrefs carry over.
		SceneManager.Register("game", Build);
		SceneManager.LoadScene("game");
		EngineLoop.Frame();
	}

	/// <summary>
	/// Every object begins at x 0 and, unless told otherwise, z 5.8. The constructor adds it to the
	/// scene at once, so a prefab has to pass through EngineLoop.Prefab afterwards. Positions are
	/// world positions, so a parent never moves its children.
	/// </summary>
	static GameObject Make(string name, float y = 0, Transform parent = null, string tag = "Untagged", float z = 5.8f)
	{
		GameObject made = new GameObject(name) { tag = tag };
		made.transform.position = new Vector3(0, y, z);
		if (parent != null) made.transform.SetParent(parent);
		return made;
	}

	static Text Label(string name, Transform parent)
	{
		Text label = Make(name, 0, parent).AddComponent<Text>();
		label.text = "0";
		return label;
	}

	static GameObject Button(string name, Transform parent)
	{
		GameObject button = Make(name, 0, parent);
		button.AddComponent<Button>();
		button.AddComponent<Image>();
		return button;
	}

	/// <summary>
	/// With playing false the result is a prefab whose JellyCube script never runs. The two
	/// "springs" children carry the Rigidbody velocities the tests read after a jump, and
	/// EngineLoop.Prefab takes them out together with the body.
	/// </summary>
	static GameObject Character(string name, bool playing, GameObject jumpParticle, GameObject collParticle)
	{
		GameObject body = Make(name, 0.7f, null, "jellyCube", 5.7f);
		body.AddComponent<Collider>();
		body.AddComponent<Rigidbody>();
		JellyCube cube = body.AddComponent<JellyCube>();
		cube.enabled = playing;
		cube.jumpParticle = jumpParticle;
		cube.collParticle = collParticle;
		for (int i = 0; i < 2; i++) Make("spring", 0.7f, body.transform, "springs").AddComponent<Rigidbody>();
		return body;
	}

	static GameObject Pod(string name, float y, string tag = "podColl")
	{
		GameObject pod = Make(name, y, null, tag);
		pod.AddComponent<Animator>();
		// Raycast treats this as a box around the pod, so a tap hits it only within 1 unit either
		// side of its centre and 0.2 up or down.
		pod.AddComponent<Collider>().size = new Vector3(2, 0.4f, 2);
		return pod;
	}

	static void Build()
	{
		mainCamera = Make("Main Camera", 1.8f, null, "MainCamera", -10);
		// Prefabs are built first and taken out of the scene, so Find, tag searches and Frame
		// ignore them until a clone is made.
		GameObject deadParticles = EngineLoop.Prefab(Make("deadParticles"));
		GameObject jumpParticle = EngineLoop.Prefab(Make("jumpParticle"));
		GameObject collParticle = EngineLoop.Prefab(Make("collParticle"));
		GameObject questionMark = EngineLoop.Prefab(Make("questionMark", 0.7f, null, "jellyCube", 5.7f));
		questionMark.AddComponent<Collider>();
		GameObject[] characters = Enumerable.Range(0, 4).Select(i => EngineLoop.Prefab(Character("jelly" + i, false, jumpParticle, collParticle))).ToArray();
		GameObject coin = EngineLoop.Prefab(Make("coin", 0, null, "coin"));
		coin.AddComponent<Collider>().isTrigger = true;

		Character("jelly0", true, jumpParticle, collParticle);
		// StartPod is left untagged, so "land" never picks it. "fall" reaches it by name only when
		// no pod is tagged oldPodColl.
		Make("StartPod").AddComponent<Collider>().size = new Vector3(3, 0.4f, 3);
		GameObject firstPod = Pod("pod", 2.6f);

		GameObject mainMenu = Make("mainMenu"), gameMenu = Make("gameMenu"), gameOverMenu = Make("gameOverMenu");
		GameObject tapTopPlay = Make("tapToPlay", 0, mainMenu.transform), unlockCharacter = Make("unlockCharacter", 0, mainMenu.transform);
		Label("characterPrice", mainMenu.transform);
		Label("logoText", mainMenu.transform);
		GameObject soundBtn = Button("sound", mainMenu.transform), musicBtn = Button("music", mainMenu.transform);
		Button("rate", mainMenu.transform);
		Button("leader", mainMenu.transform);
		score = Label("score", gameMenu.transform);
		gameOverScore = Label("gameOverScore", gameOverMenu.transform);
		bestScore = Label("bestScore", gameOverMenu.transform);
		Button("retry", gameOverMenu.transform);
		coins = Label("coins", null);

		waterObject = Make("water", -1.3f);
		waterObject.AddComponent<Rigidbody>();
		waterObject.AddComponent<AudioSource>();
		waterObject.AddComponent<Collider>().size = new Vector3(20, 1, 20);
		water water = waterObject.AddComponent<water>();
		water.deadParticles = deadParticles;
		water.gameOverMenu = gameOverMenu;
		water.sounds = new[] { "jump", "land", "coin", "death" }.Select(clip => new AudioClip { name = clip }).ToArray();

		water.mainCamera = mainCamera;
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<AudioSource>();
		tapToPlay play = mainCamera.AddComponent<tapToPlay>();
		play.firstPod = firstPod;
		play.deadParticles = deadParticles;
		// These scripts all share the camera object, so Do's click, a SendMessage to it, reaches
		// each of them.
		spawnObjects spawn = mainCamera.AddComponent<spawnObjects>();
		spawn.walls = EngineLoop.Prefab(Make("walls", 0, null, "Untagged", 6.7f));
		spawn.pod1 = EngineLoop.Prefab(Pod("pod1", 0));
		spawn.pod2 = EngineLoop.Prefab(Pod("pod2", 0));
		spawn.coin = coin;
		spawn.lastPod = firstPod;
		spawn.lastWalls = Make("walls", 0, null, "Untagged", 6.7f);
		cameraFollow follow = mainCamera.AddComponent<cameraFollow>();
		follow.podMaterial1 = new Material();
		follow.podMaterial2 = new Material();
		follow.podMaterial3 = new Material();
		follow.jellyCubeMeterial = new Material();
		choseChracter carousel = mainCamera.AddComponent<choseChracter>();
		carousel.lockedCharacter = questionMark;
		carousel.tapTopPlay = tapTopPlay;
		carousel.unlockCharacter = unlockCharacter;
		carousel.characterJelly = characters;
		UI ui = mainCamera.AddComponent<UI>();
		ui.soundSprites = new[] { new Sprite { name = "soundOn" }, new Sprite { name = "soundOff" } };
		ui.musicSprites = new[] { new Sprite { name = "musicOn" }, new Sprite { name = "musicOff" } };
		ui.soundBtn = soundBtn.GetComponent<Button>();
		ui.musicBtn = musicBtn.GetComponent<Button>();
	}

	/// <summary>Carries out one command, then a frame; answers a line when it can't.</summary>
	public static string Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		GameObject cube = waterObject.GetComponent<water>().jellyCube;
		// A destroyed cube leaves the scene but the reference stays, so scene membership, not
		// null, tells whether a run is on.
		bool inPlay = cube != null && EngineLoop.InScene(cube);
		switch (words.Length == 0 ? "" : words[0])
		{
			// Tap runs its own frame while the press is held, so this case returns before the
			// frame at the end.
			case "tap" when words.Length == 3:
				EngineLoop.Tap(Number(words[1]), Number(words[2]));
				return null;
			case "wait" when words.Length == 2:
				// Seconds become whole frames of 1/30 s: "wait 0.2" runs 6 frames, "wait 1" runs
				// 30, and 0 or less runs none.
				for (int i = 0; i < Math.Round(Number(words[1]) / EngineLoop.FrameTime); i++) EngineLoop.Frame();
				return null;
			case "click" when words.Length == 2:
				// Find sees only active objects, so a button under a hidden menu is refused.
				// Otherwise the name becomes a method called on each camera script, and scripts
				// without it are passed over.
				if (GameObject.Find(words[1])?.GetComponent<Button>() == null) return "no " + words[1] + " button on the screen";
				mainCamera.SendMessage(words[1]);
				break;
			case "pause":
				EngineLoop.Pause();
				break;
			case "land":
			case "fall":
				if (!inPlay) return "no cube in play";
				// While jumpActive is true the cube counts as not in the air, so a landing or fall
				// is faked only once it is false, as after a jump tap.
				if (cube.GetComponent<JellyCube>().jumpActive) return "the cube is not in the air";
				float y = cube.transform.position.y;
				// "land" takes the lowest podColl pod above the cube; for example, a cube at 0.7
				// picks the pod at 2.6. "fall" takes the highest oldPodColl pod, or StartPod when
				// there is none.
				GameObject pod = words[0] == "land"
					? GameObject.FindGameObjectsWithTag("podColl").Where(p => p.transform.position.y > y).OrderBy(p => p.transform.position.y).FirstOrDefault()
					: GameObject.FindGameObjectsWithTag("oldPodColl").OrderBy(p => p.transform.position.y).LastOrDefault() ?? GameObject.Find("StartPod");
				if (pod == null) return "no pod above the cube";
				// Placing the cube 0.7 above the pod's centre matches its starting height over
				// StartPod.
				cube.transform.position = new Vector3(pod.transform.position.x, pod.transform.position.y + 0.7f, cube.transform.position.z);
				EngineLoop.Contact(cube, pod);
				break;
			case "coin":
				GameObject coin = GameObject.FindGameObjectWithTag("coin");
				if (!inPlay || coin == null) return "no coin to touch";
				// The coin's collider is a trigger, so both objects get OnTriggerEnter with the
				// other's Collider.
				EngineLoop.Contact(cube, coin);
				break;
			case "drown":
				if (!inPlay) return "no cube in play";
				EngineLoop.Contact(waterObject, cube);
				break;
			default:
				return "unknown command: " + line;
		}
		// Commands that run no frame themselves get one here, so any destroy they queued is done
		// before Show.
		EngineLoop.Frame();
		return null;
	}

	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	/// <summary>One line of what the screen shows.</summary>
	public static string Show()
	{
		// The first active menu in this order names the screen; with all three hidden the line
		// says "no menu".
		string menu = new[] { "mainMenu", "gameMenu", "gameOverMenu" }.FirstOrDefault(name => GameObject.Find(name) != null) ?? "no menu";
		string panel = new[] { "tapToPlay", "unlockCharacter" }.FirstOrDefault(name => GameObject.Find(name) != null);
		string carousel = string.Join(", ", GameObject.FindGameObjectsWithTag("jellyCube").Select(c => $"{c.name} x={c.transform.position.x:0.##}"));
		GameObject pod = mainCamera.GetComponent<spawnObjects>().lastPod;
		string coin = GameObject.FindGameObjectWithTag("coin") == null ? "no coin" : "a coin";
		UI ui = mainCamera.GetComponent<UI>();
		// Labels come from the fields, so one under a hidden menu still prints its last text.
		return $"[{menu}{(panel == null ? "" : ", " + panel)}] score {score.text}, coins {coins.text}, best {bestScore.text}, game over score {gameOverScore.text}"
			+ $" | {carousel} | camera y={mainCamera.transform.position.y:0.##}, water y={waterObject.transform.position.y:0.##}, newest pod y={pod.transform.position.y:0.##}, {coin}"
			+ $" | buttons {ui.soundBtn.GetComponent<Image>().sprite?.name}, {ui.musicBtn.GetComponent<Image>().sprite?.name}";
	}

	static void Main()
	{
		// Formatted numbers then use '.', matching what Number parses back.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Launch();
		Console.WriteLine(Show());
		for (string line; (line = Console.ReadLine()) != null;)
		{
			string answer = Do(line);
			if (answer != null) Console.WriteLine(answer);
			Console.WriteLine(Show());
		}
	}
}
