// Does Unity's part for the two scenes: builds each scene's objects as the scene would load, every
// public field that the scripts use set as the scene's inspector would.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// The panel names that Program.Status reports; each is built inactive, and only NoInternet
	/// stands in both scenes.
	/// </summary>
	public static readonly string[] Panels = { "NoInternet", "AdsDialog", "GameOver", "TotalWins" };

	/// <summary>
	/// Built active unless told otherwise; scripts on an object made inactive wake only when it is
	/// later activated.
	/// </summary>
	static GameObject Obj (string name, bool active = true, Transform parent = null) {
		GameObject obj = new GameObject (name);
		obj.SetActive (active);
		obj.transform.SetParent (parent);
		return obj;
	}
	/// <summary>
	/// Each component gets its own object of that name, which is how Host.Find and the commands
	/// reach it.
	/// </summary>
	static T Add<T> (string name) where T : Component, new () => Obj (name).AddComponent<T> ();

	public static void Intro () {
		// Scripts added inside the build are woken only after it returns, so fields set just after
		// AddComponent, such as IntroScene, are in place before Awake runs.
		Host.Load (() => {
			Add<IntroManager> ("IntroManager");
			CheckInterenet check = Add<CheckInterenet> ("CheckInternet");
			check.IntroScene = true;
			check.NoIntObj = Obj ("NoInternet", false);
			Add<GPGS> ("Leaderboard");
			Slider slider = Add<Slider> ("Slider");
			// Slider values run 0..100.
			slider.maxValue = 100;
			slider.gameObject.AddComponent<DiffcSlider> ().DiffTxt = Add<Text> ("DiffText");
			Transform row = Obj ("Heroes").transform;
			for (int i = 0; i < 6; i++) {
				GameObject tile = Obj ("Hero" + i, true, row);
				tile.AddComponent<Image> ();
				tile.AddComponent<CHarSelect> ();
				if (i > 0) {
					// Tile 0 has no icon; tiles 1 to 5 get icons named hero_3 to hero_15 in steps
					// of 3, names from the 18-sprite Heroes list of the game scene.
					Obj ("Icon" + i, true, tile.transform).AddComponent<Image> ().sprite = new Sprite { name = "hero_" + 3 * i };
				}
			}
		});
	}

	public static void Game () {
		Host.Load (() => {
			GameObject cam = Obj ("Main Camera");
			// Camera.main finds the camera by this tag.
			cam.tag = "MainCamera";
			Camera main = cam.AddComponent<Camera> ();
			main.orthographicSize = 10;
			// The tests expect UICamera to come out at about 3.222 from size 10 and aspect 9/16.
			main.aspect = 9f / 16f;
			Add<Camera> ("UICamera").gameObject.AddComponent<CamSizeAdj> ();
			managerSC manager = Add<managerSC> ("Manager");
			manager.Heroes = new Sprite[18];
			for (int i = 0; i < 18; i++) {
				manager.Heroes [i] = new Sprite { name = "hero_" + i };
			}
			manager.MssgTxt = Add<Text> ("Message");
			// The message line starts hidden; Status prints it only while it is active.
			manager.MssgTxt.gameObject.SetActive (false);
			MazeGen maze = Add<MazeGen> ("Maze");
			MultiPManager multi = Add<MultiPManager> ("Multi");
			GameObject bot = Obj ("Bot");
			bot.AddComponent<SpriteRenderer> ();
			BotPlayer botP = bot.AddComponent<BotPlayer> ();
			botP.startPos = Obj ("StartPos").transform;
			// The opponent and its start mark stand at x = -1, z = -1, left of the cell that
			// MazeGen adds below the entrance at x = 0.
			botP.startPos.position = bot.transform.position = new Vector3 (-1, 0, -1);
			botP.manager = manager;
			botP.MazeGenSC = maze;
			botP.multiManager = multi;
			botP.BotIcon = Add<Image> ("BotIcon");
			botP.PlayerIcon = Add<Image> ("PlayerIcon");
			botP.BotKeyIcon = Add<Image> ("BotKeyIcon");
			multi.manager = manager;
			multi.Bot = botP;
			multi.EnemKeySFX = Add<AudioSource> ("EnemKeySFX");
			multi.ProgressBar = Add<Image> ("Bar");
			// An Image fills to 1 by default, so the bar is emptied here.
			multi.ProgressBar.fillAmount = 0;
			multi.GameOver = Obj ("GameOver", false);
			Hint hint = Add<Hint> ("Hint");
			hint.manager = manager;
			hint.HintTime = 30;
			hint.mazeGenSc = maze;
			hint.hintSFX = Add<AudioSource> ("HintSFX");
			hint.AdsDialog = Obj ("AdsDialog", false);
			// The fires must be set within the build, since MazeGen's Awake activates every entry
			// at the end of the load.
			maze.Fires = new GameObject[] { Fire ("Fire", false, maze), Fire ("BlueFire", true, maze) };
			CheckInterenet check = Add<CheckInterenet> ("CheckInternet");
			check.manager = manager;
			check.NoIntObj = Obj ("NoInternet", false);
			ConnecteVisibleMssg conn = Add<ConnecteVisibleMssg> ("Connection");
			conn.manager = manager;
			conn.managerMulti = multi;
			HideGameOver hide = Add<HideGameOver> ("HideGameOver");
			// One GameObject serves both scripts, so HideGameOver toggles the very panel that the
			// opponent's win shows.
			hide.GameOver = multi.GameOver;
			hide.TotWins = Obj ("TotalWins", false);
			Add<KeySC> ("Key");
		});
	}
	static GameObject Fire (string name, bool blue, MazeGen maze) {
		// Starts inactive with its 2D collider off; MazeGen's Awake activates it.
		GameObject fire = Obj (name, false);
		fire.AddComponent<Animator> ();
		fire.AddComponent<BoxCollider2D> ().enabled = false;
		FireSC fireSC = fire.AddComponent<FireSC> ();
		fireSC.MazeGenSc = maze;
		fireSC.Bfire = blue;
		return fire;
	}
}
