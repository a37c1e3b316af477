// The engine's part, since Unity is not on these machines: builds the objects of scenes 0, 2 and 4
// as their scene files would, wires the scripts' public fields as the inspector would, runs the
// frames and takes typed commands, one a line, as a player's taps. The README lists the commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Heyzap;

public static class Host
{
	/// <summary>
	/// Scene 0 is loaded and given one frame before the first command is read, so its scripts have
	/// already run Awake, Start and one Update. Commands then run until a script quits, input ends
	/// or a line reads quit; a failing command prints only its message.
	/// </summary>
	public static void Main()
	{
		Register();
		SceneManager.LoadScene(0);
		Engine.Frame();
		for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit";) {
			try {
				Run(line);
			} catch (Exception e) {
				Console.WriteLine(e.Message);
			}
		}
		// When the loop ends on quit or end of input, Quit is called so PlayerPrefs are saved;
		// when a script quit, they were saved then.
		if (!Application.quitRequested) Application.Quit();
	}

	/// <summary>Registers one builder for each build index with the scene manager.</summary>
	public static void Register()
	{
		SceneManager.builders[0] = Menu;
		// Scenes 1 and 3 make no objects; the message shows the new index because Load sets it
		// before calling the builder.
		SceneManager.builders[1] = SceneManager.builders[3] = () => Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex + ": its scripts are not part of this code, so it is empty");
		SceneManager.builders[2] = Store;
		SceneManager.builders[4] = Level;
	}

	/// <summary>Runs one command, then a frame (wait runs frames for its seconds).</summary>
	public static void Run(string line)
	{
		// Only the first space splits, so the argument keeps its inner spaces, and set splits it
		// once more into an object name and a value.
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0]) {
		case "":
			return;
		case "set":
			string[] p = arg.Split(' ', 2);
			// An input field takes the text as written; otherwise the value is parsed with a dot
			// as decimal mark whatever the culture, as in set MusicSlider 0.25.
			if (Obj(p[0]).GetComponent<InputField>() is InputField field) field.text = p[1];
			else Obj(p[0]).GetComponent<Slider>().value = float.Parse(p[1], CultureInfo.InvariantCulture);
			break;
		case "wait":
			// Frames are counted in unscaled time, so frames still run while timeScale is 0,
			// though WaitForSeconds never comes due. At 1/64 s a frame, wait 0.5 runs 32 frames
			// and wait 0 none.
			for (float t = 0; t < float.Parse(arg, CultureInfo.InvariantCulture); t += Engine.frameTime) Engine.Frame();
			return;
		case "hide":
			Obj(arg).SetActive(false);
			break;
		case "fail":
			GameController.FailerFlag = true;
			break;
		case "trigger":
			// Every script on the object gets the message, enabled or not, and the collider passed
			// belongs to no object.
			foreach (MonoBehaviour b in Obj(arg).components.OfType<MonoBehaviour>()) Engine.Send(b, "OnTriggerEnter", new Collider());
			break;
		case "ads":
			string[] a = arg.Split(' ');
			// The first word picks the network with a video: unity, heyzap, or anything else for
			// neither. The optional second word, in any case, sets how a Unity video ends, as in
			// ads unity skipped.
			Advertisement.ready = a[0] == "unity";
			HZIncentivizedAd.available = a[0] == "heyzap";
			if (a.Length > 1) Advertisement.outcome = Enum.Parse<ShowResult>(a[1], true);
			break;
		case "load":
			SceneManager.LoadScene(int.Parse(arg));
			break;
		case "show":
			// No frame follows, so the printout shows the state the last command left.
			Show();
			return;
		default:
			Tap(words[0]);
			break;
		}
		// Every other command gets one frame, which loads a pending scene, starts newly enabled
		// scripts and runs Update and due coroutines.
		Engine.Frame();
	}

	/// <summary>Any object of the scene by name, active or not.</summary>
	public static GameObject Obj(string name) =>
		Engine.objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);

	/// <summary>A button's tap: the public method on the active scripts that have it, else on the first that has it.</summary>
	static void Tap(string method)
	{
		// A script counts only if its own type declares a public instance method of that name
		// taking no arguments; inherited methods are ignored. If any such script is on an active
		// object, all of those are called, otherwise only the first found, even on a hidden
		// object.
		var having = Engine.objects.SelectMany(o => o.components.OfType<MonoBehaviour>())
			.Where(b => b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes) != null).ToList();
		var active = having.Where(b => b.gameObject.activeInHierarchy).ToList();
		if (having.Count == 0) Console.WriteLine("no button in this scene calls " + method);
		foreach (MonoBehaviour b in active.Count > 0 ? active : having.Take(1)) Engine.Send(b, method);
	}

	static void Show()
	{
		Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex + ", timeScale " + Time.timeScale + ", volume " + AudioListener.volume);
		if (RenderSettings.skybox != null) Console.WriteLine("skybox " + RenderSettings.skybox.name);
		// Only the first active TerrainTextureChanger is read, and its line is left out until its
		// data holds splat prototypes.
		TerrainTextureChanger changer = UnityEngine.Object.FindObjectOfType<TerrainTextureChanger>();
		if (changer?.terraindata.splatPrototypes != null)
			Console.WriteLine("terrain " + string.Join(", ", changer.terraindata.splatPrototypes.Select(s => s.texture.name + " " + s.tileSize.x + "x" + s.tileSize.y)));
		foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
			Console.WriteLine("  " + o.name + string.Concat(o.components.Select(State)));
	}

	/// <summary>
	/// Each component adds at most one piece chosen by its type; an Animator lists every bool set
	/// on it, and other types add nothing.
	/// </summary>
	static string State(Component c) => c switch {
		Text t => " text \"" + t.text + "\"",
		InputField f => " input \"" + f.text + "\"",
		Slider s => " value " + s.value,
		Image i => " fill " + i.fillAmount + " " + i.color,
		Button b => " interactable " + b.interactable,
		AudioSource a => " volume " + a.volume,
		Animator n => string.Concat(n.bools.Select(kv => " " + kv.Key + "=" + kv.Value)),
		_ => ""
	};

	/// <summary>
	/// Objects made while a builder runs are not woken here, because Load has cleared
	/// Engine.started; Awaken wakes the active ones after the builder returns, so all the field
	/// wiring is in place before any Awake.
	/// </summary>
	static GameObject Go(string name, GameObject parent = null, bool active = true)
	{
		GameObject o = new GameObject(name, parent);
		o.SetActive(active);
		return o;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
		Go(name, parent, active).AddComponent<T>();

	/// <summary>Scene 0, the menu; its panels start hidden.</summary>
	static void Menu()
	{
		Add<AudioSource>("SoundManager");
		Go("RemoveADS");
		StartScene menu = Add<StartScene>("StartScene");
		// Hidden panels are roots, so the sliders under SettingPanel are inactive in the hierarchy
		// until the panel is shown.
		menu.settingPanel = Go("SettingPanel", null, false);
		menu.musicSlider = Add<Slider>("MusicSlider", menu.settingPanel);
		menu.soundSlider = Add<Slider>("SoundSlider", menu.settingPanel);
		menu.buttonsBar = Add<Animator>("ButtonsBar").gameObject;
		menu.otherButtons = Add<Animator>("OtherButtons").gameObject;
		menu.playerInfo = Go("PlayerInfo", null, false);
		Add<InputField>("NameField", menu.playerInfo);
		menu.congraPanel = Go("CongraPanel", null, false);
		menu.skippedADPanel = Go("SkippedADPanel", null, false);
		menu.noadsLoadedPanel = Go("NoADsLoadedPanel", null, false);
		menu.exitPanel = Go("ExitPanel", null, false);
		menu.giftBtn = Add<Button>("GiftBtn").gameObject;
		menu.upperBar = Go("UpperBar");
		menu.score = Add<Text>("Score", menu.upperBar);
		menu.currentLevel = Add<Text>("CurrentLevel", menu.upperBar);
		menu.helpPanel = Go("HelpPanel", null, false);
		TutorialController tutorial = menu.helpPanel.AddComponent<TutorialController>();
		Tutorials step1 = Add<Tutorials>("Step1", menu.helpPanel, false);
		Tutorials step2 = Add<Tutorials>("Step2", menu.helpPanel, false);
		tutorial.completePanel = Go("TutorialComplete", menu.helpPanel, false);
		tutorial.firstObj = step1.gameObject;
		step1.next = step2.gameObject;
		step2.next = tutorial.completePanel;
		Add<VideoController>("VideoController");
	}

	/// <summary>Scene 2, the gun store.</summary>
	static void Store()
	{
		Add<Text>("levelTxt");
		Add<Text>("txtScore");
		foreach (string item in new[] { "AK47", "Shotgun", "Sniper", "Bullets", "Armour", "Grenade" })
			Add<Text>("Text", Add<Button>("Buy" + item).gameObject).text = "BUY";
		foreach (string weapon in new[] { "AK47", "SHOTGUN", "SNIPER" }) Add<Image>(weapon);
		GunStore store = Add<GunStore>("GunStore");
		store.Accuracy = Add<Image>("Accuracy");
		store.Damege = Add<Image>("Damege");
		store.FireRate = Add<Image>("FireRate");
		store.FireRange = Add<Image>("FireRange");
		store.ZoomRange = Add<Image>("ZoomRange");
		store.CongraPanel = Go("CongraPanel", null, false);
		store.WarningPanel = Go("WarningPanel", null, false);
		Add<Text>("txtCurrentScore", store.WarningPanel);
		store.adCongr = Go("AdCongr", null, false);
		store.noADAvailble = Go("NoADAvailble", null, false);
		store.skippedADPanel = Go("SkippedADPanel", null, false);
		store.itemPanel = Go("ItemPanel", null, false);
	}

	/// <summary>
	/// Scene 4, level play. The objects that GameController finds start active, as Find needs;
	/// its Start hides them. Ten levels of two enemies each start hidden.
	/// </summary>
	static void Level()
	{
		foreach (string panel in new[] { "PausePanel", "ClearPanel", "FailPanel", "PauseBtn", "AlertPanel", "Review" }) Go(panel);
		foreach (string text in new[] { "ELengthLeft", "ELengthTotal", "TotalScore", "CurrentLevel" }) Add<Text>(text);
		UpdateItemsStore items = Add<UpdateItemsStore>("UpdateItemsStore");
		items.bulletsRefill = Add<Image>("BulletsRefill", items.gameObject);
		items.powerRefill = Add<Image>("PowerRefill", items.gameObject);
		items.Garnade = Add<Image>("Garnade", items.gameObject);
		Add<Text>("Message", items.gameObject).gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "Typing" };
		items.controls = new[] { Add<Animator>("Controls") };
		items.congratulationPanel = Go("CongratulationPanel", null, false);
		items.congratulationMessage = Add<Text>("CongratulationMessage", items.congratulationPanel);
		items.oopsPanel = Go("OopsPanel", null, false);
		items.oopsMessge = Add<Text>("OopsMessage", items.oopsPanel);
		// Ten hidden roots, Level1 to Level10 in order, each hold two Flesh-tagged enemies, such
		// as Enemy3.1 and Enemy3.2 under Level3. While a level is hidden, searches by tag or type
		// skip them.
		Add<GameController>("GameController").Levels = Enumerable.Range(1, 10).Select(i => {
			GameObject level = Go("Level" + i, null, false);
			for (int e = 1; e <= 2; e++) Add<EnemiesCounter>("Enemy" + i + "." + e, level).gameObject.tag = "Flesh";
			return level;
		}).ToArray();
		TerrainTextureChanger terrain = Add<TerrainTextureChanger>("TerrainTextureChanger");
		string[] environments = { "G", "D", "S" };
		// Environments G, D and S each get a skybox material named Skybox plus the letter and
		// three textures, such as GroundD1 to GroundD3.
		terrain.skybox = environments.Select(env => new Material { name = "Skybox" + env }).ToArray();
		terrain.terraindata = new TerrainData();
		terrain.terrain = Add<Terrain>("Terrain");
		terrain.availbleEnviroments = environments.Select(env => new TerrainTextureChanger.Enviroments {
			TerrainTextures = Enumerable.Range(1, 3).Select(i => new Texture2D { name = "Ground" + env + i }).ToArray()
		}).ToArray();
		// The collider and RescuesManager share one object, so trigger RescuesManager reaches that
		// script.
		Add<Collider>("RescuesManager").gameObject.AddComponent<RescuesManager>();
	}
}
