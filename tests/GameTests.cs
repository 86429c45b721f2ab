using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state (PlayerPrefs, the scene, Random) is shared, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each job through the example's scenes, as the program joins them.</summary>
public class GameTests {
	/// <summary>
	/// A port from a listener that was started and stopped again, so nothing listens there and
	/// requests through it are refused.
	/// </summary>
	static readonly int ClosedPort = FreePort ();

	/// <summary>
	/// xUnit builds a new instance for each test, so each starts with empty prefs and offline.
	/// </summary>
	public GameTests () {
		PlayerPrefs.DeleteAll ();
		// Offline by a closed loopback port: no test reaches the real network.
		HttpClient.DefaultProxy = new WebProxy ("http://127.0.0.1:" + ClosedPort);
	}
	static int FreePort () {
		TcpListener l = new TcpListener (IPAddress.Loopback, 0);
		l.Start ();
		l.Stop ();
		return ((IPEndPoint)l.LocalEndpoint).Port;
	}
	static T Get<T> (string name) => Host.Find (name).GetComponent<T> ();
	static void Tap (string name, string method = "OnMouseDown") => Host.Find (name).SendMessage (method);
	/// <summary>
	/// Null while the message line is hidden.
	/// </summary>
	static string Message => Host.Find ("Message").activeSelf ? Get<Text> ("Message").text : null;
	static void Intro () {
		Scenes.Intro ();
		Host.Frame ();
	}
	/// <summary>The intro first, as the program starts, then the game with a seed.</summary>
	static MazeGen Game (int seed) {
		Intro ();
		// Seeded after the intro and before the game load, because the maze is carved in MazeGen's
		// Awake during that load.
		UnityEngine.Random.InitState (seed);
		Scenes.Game ();
		Host.Frame ();
		return Get<MazeGen> ("Maze");
	}

	[Fact]
	public void MazeIsPerfectAndItsPathsRunThroughOpenWalls () {
		// With FRun set, the intro keeps the size set here, so the maze comes out 13 rows by 8
		// columns.
		PlayerPrefs.SetInt ("FRun", 1);
		PlayerPrefs.SetInt ("Rw", 13);
		PlayerPrefs.SetInt ("Cl", 8);
		MazeGen maze = Game (7);
		List<CellSC> cells = maze.AllCellsLi.Select (t => t.GetComponent<CellSC> ()).ToList ();
		Assert.Equal ((104, 8), (cells.Count, maze.Clmns));
		// Up from a needs a's Up and b's Dn gone; right also needs a outside the last column, so 7
		// to 8 is a wrap, not a neighbour; down and left swap the two cells.
		bool Open (int a, int b) => b == a + 8 ? !cells [a].Up.activeSelf && !cells [b].Dn.activeSelf
			: b == a + 1 ? a % 8 < 7 && !cells [a].Ri.activeSelf && !cells [b].Le.activeSelf
			: (b == a - 8 || b == a - 1) && Open (b, a);
		int edges = 0;
		for (int a = 0; a < 104; a++) {
			// Each neighbour pair is counted once, through its right and its up step.
			edges += (a + 1 < 104 && Open (a, a + 1) ? 1 : 0) + (a + 8 < 104 && Open (a, a + 8) ? 1 : 0);
		}
		// Cell 4 is the entrance, column Clmns/2 of row 0.
		HashSet<int> seen = new HashSet<int> { 4 };
		Queue<int> todo = new Queue<int> (seen);
		while (todo.Count > 0) {
			int a = todo.Dequeue ();
			foreach (int b in new[] { a - 8, a + 8, a - 1, a + 1 }) {
				if (b >= 0 && b < 104 && Open (a, b) && seen.Add (b)) todo.Enqueue (b);
			}
		}
		// Connected with one edge fewer than cells: no loops.
		Assert.Equal ((104, 103), (seen.Count, edges));
		Assert.True (cells [4].Entrance && !cells [4].Dn.activeSelf);
		List<int> key = maze.AllPaths [maze.KeypathIdx];
		foreach (List<int> path in new[] { maze.SolutionIndx, key }) {
			Assert.Equal (4, path [0]);
			for (int i = 1; i < path.Count; i++) Assert.True (Open (path [i - 1], path [i]));
		}
		Assert.True (cells [key.Last ()].Key && maze.KeyB);
		CellSC exit = cells [maze.SolutionIndx.Last ()];
		Assert.True (exit.Exit);
		// The exit is a dead end: three of its four walls stand.
		Assert.Equal (3, new[] { exit.Up, exit.Dn, exit.Le, exit.Ri }.Count (w => w.activeSelf));
	}

	[Fact]
	public void OpponentEntersInvisibleFetchesItsKeyAndReachesTheExit () {
		MazeGen maze = Game (1);
		MultiPManager multi = Get<MultiPManager> ("Multi");
		bool invisible = false, keyMessage = false;
		// Up to 36000 frames, ten simulated minutes, stopping as soon as GameOver shows.
		for (int f = 0; f < 60 * 600 && !Host.Find ("GameOver").activeSelf; f++) {
			Host.Frame ();
			invisible |= multi.EnmInvis && !Get<SpriteRenderer> ("Bot").enabled;
			keyMessage |= Message == "Opponent collected key";
		}
		Assert.True (invisible && keyMessage && Host.Find ("GameOver").activeSelf);
		Assert.Equal (Color.green, Get<Image> ("BotKeyIcon").color);
		Assert.True (Get<SpriteRenderer> ("Bot").enabled && !multi.EnmInvis && multi.EnemKeySFX.isPlaying);
		// The opponent stops on the exit cell itself.
		Assert.Equal (maze.AllCellsLi [maze.SolutionIndx.Last ()].position, Host.Find ("Bot").transform.position);
		Assert.Equal (1f, Get<Image> ("Bar").fillAmount);

		Game (1);
		// Six seconds in, the opponent has started; after MainPlyrWon it moves no more and never
		// wins.
		Host.Run (6);
		Tap ("Bot", "MainPlyrWon");
		Vector3 at = Host.Find ("Bot").transform.position;
		Host.Run (120);
		Assert.Equal (at, Host.Find ("Bot").transform.position);
		Assert.False (Host.Find ("GameOver").activeSelf);
	}

	[Fact]
	public void HeroPickerSavesAndReselectsTheTileAndTheGameShowsTheHero () {
		Intro ();
		Tap ("Hero2");
		Assert.Equal ((6, 2), (PlayerPrefs.GetInt ("Char"), PlayerPrefs.GetInt ("CharCindex")));
		// The picked tile is drawn at alpha 0.8, the others at 0.5.
		Assert.Equal ((0.8f, 0.5f), (Get<Image> ("Hero2").color.a, Get<Image> ("Hero1").color.a));
		Intro ();
		Assert.Equal ((6, 0.8f), (PlayerPrefs.GetInt ("Char"), Get<Image> ("Hero2").color.a));
		// The first tile may start after the saved one: the saved hero stays.
		Scenes.Intro ();
		// Hero0 stays inactive through the first frame, so its Start runs a frame after the other
		// tiles'; the saved choice must survive it.
		Host.Find ("Hero0").SetActive (false);
		Host.Frame ();
		Host.Find ("Hero0").SetActive (true);
		Host.Frame ();
		Assert.Equal ((6, 2), (PlayerPrefs.GetInt ("Char"), PlayerPrefs.GetInt ("CharCindex")));
		Scenes.Game ();
		// Past the 1 s delay before StartBot.
		Host.Run (1.1f);
		Assert.Equal ("hero_6", Get<Image> ("PlayerIcon").sprite.name);
	}

	[Fact]
	public void DifficultyStartsAtLevelOneAndSetsTheMazeSize () {
		Intro ();
		// On empty prefs the intro starts at level 1 with a 16 by 10 maze.
		Assert.Equal ((1, 16, 10), (PlayerPrefs.GetInt ("Diffc"), PlayerPrefs.GetInt ("Rw"), PlayerPrefs.GetInt ("Cl")));
		Assert.Equal ("Intermediate", Get<Text> ("DiffText").text);
		foreach ((float value, string name) in new[] { (75f, "Master"), (100f, "Expert") }) {
			Get<Slider> ("Slider").value = value;
			Tap ("Slider", "CangeS");
			Assert.Equal (name, Get<Text> ("DiffText").text);
		}
		// SliderChange saves the level and the size: Expert is level 4, 32 by 20.
		Tap ("Slider", "SliderChange");
		Assert.Equal ((4, 32, 20), (PlayerPrefs.GetInt ("Diffc"), PlayerPrefs.GetInt ("Rw"), PlayerPrefs.GetInt ("Cl")));
		// No frame is needed: MazeGen builds in Awake at the end of the load, 32 × 20 = 640 cells.
		Scenes.Game ();
		Assert.Equal ((640, 20), (Get<MazeGen> ("Maze").AllCellsLi.Count, Get<MazeGen> ("Maze").Clmns));
	}

	[Fact]
	public void HintsLightTheKeyRouteThenTheExitRouteInHalves () {
		MazeGen maze = Game (2);
		List<int> Lit () {
			// Three seconds let the hint light its cells before they are read in index order.
			Host.Run (3);
			return Enumerable.Range (0, maze.AllCellsLi.Count).Where (i => maze.AllCellsLi [i].GetComponent<CellSC> ().CenterSP.enabled).ToList ();
		}
		List<int> Sorted (IEnumerable<int> cells) => cells.OrderBy (i => i).ToList ();
		List<int> key = maze.AllPaths [maze.KeypathIdx], exit = maze.SolutionIndx;
		Tap ("Hint");
		// Within the first 30 s the hint only reports the wait.
		Assert.Equal ("Hint will be available in 0m : 29s", Message);
		Host.Run (30);
		Tap ("Hint");
		// The first hint lights the first half of the key route and one cell more: a route of 9
		// cells lights 5.
		Assert.Equal (Sorted (key.Take (key.Count / 2 + 1)), Lit ());
		Tap ("Hint");
		// The second tap opens AdsDialog instead; ShowSolHint then gives the next hint, the whole
		// key route.
		Assert.True (Host.Find ("AdsDialog").activeSelf);
		Tap ("Hint", "ShowSolHint");
		Assert.Equal (Sorted (key), Lit ());
		Tap ("Hint", "ShowSolHint");
		Assert.Equal ("Collect the key to show next hint", Message);
		// The refused hint is not counted.
		Assert.Equal (2, PlayerPrefs.GetInt ("Hints"));
		// Clearing KeyB has the key count as collected, which unlocks the exit route.
		maze.KeyB = false;
		Tap ("Hint", "ShowSolHint");
		Assert.Equal (Sorted (exit.Take (exit.Count / 2 + 1)), Lit ());
		Tap ("Hint", "ShowSolHint");
		Assert.Equal (Sorted (exit), Lit ());
		Tap ("Hint");
		// Four hints in all, two per route.
		Assert.Equal ("Out of hints", Message);
	}

	[Fact]
	public void FiresStandOutsideTheFirstRowFacingAWallAndBurst () {
		MazeGen maze = Game (3);
		Host.Run (2);
		GameObject[] fires = { Host.Find ("Fire"), Host.Find ("BlueFire") };
		foreach (GameObject fire in fires) {
			int cell = maze.AllCellsLi.FindIndex (t => t.position.Equals (fire.transform.position));
			Assert.True (fire.activeSelf && cell >= maze.Clmns);
			Transform cellTr = maze.AllCellsLi [cell];
			// Children come in creation order, Cntr then U, D, L, R, so this is the first standing
			// wall in that order.
			string wall = Enumerable.Range (0, cellTr.childCount).Select (cellTr.GetChild).First (c => c.name != "Cntr" && c.gameObject.activeSelf).name;
			// Expected angle by wall: U 180, D 0, L -90, R 90, plus 90 for the blue fire; a blue
			// fire by an L wall faces 0.
			Assert.Equal (new[] { 180f, 0f, -90f, 90f } ["UDLR".IndexOf (wall)] + (fire.GetComponent<FireSC> ().Bfire ? 90 : 0), fire.transform.localEulerAngles.z);
			Assert.False (fire.GetComponent<BoxCollider2D> ().enabled);
		}
		// 0.8 s later both fires play their burst state and their colliders are on.
		Host.Run (0.8f);
		Assert.Equal (new[] { "Fire", "BlFire" }, fires.Select (f => f.GetComponent<Animator> ().state));
		Assert.True (fires.All (f => f.GetComponent<BoxCollider2D> ().enabled));
		Tap ("Fire", "DisableColl");
		Assert.False (fires [0].GetComponent<BoxCollider2D> ().enabled);
	}

	[Fact]
	public void OfflinePanelAndPauseFollowTheConnection () {
		void WaitFor (Func<bool> done) {
			// Up to 300 rounds of 3 simulated seconds, each with 10 ms of real time for the
			// request to answer.
			for (int i = 0; i < 300 && !done (); i++) {
				Host.Run (3);
				Thread.Sleep (10);
			}
			Assert.True (done ());
		}
		Game (4);
		// The proxy at the closed port refuses the check's request, so the game goes offline.
		WaitFor (() => Host.Find ("NoInternet").activeSelf);
		Assert.True (AudioListener.pause && Get<managerSC> ("Manager").NoInternet);
		TcpListener server = new TcpListener (IPAddress.Loopback, 0);
		server.Start ();
		// A small proxy that answers any request with an empty 200 and closes, so the next check
		// succeeds.
		Task.Run (async () => {
			while (true) {
				using TcpClient client = await server.AcceptTcpClientAsync ();
				await client.GetStream ().ReadAsync (new byte[4096]);
				await client.GetStream ().WriteAsync ("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"u8.ToArray ());
			}
		});
		try {
			HttpClient.DefaultProxy = new WebProxy ("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
			WaitFor (() => !Host.Find ("NoInternet").activeSelf);
			Assert.False (AudioListener.pause || Get<managerSC> ("Manager").NoInternet);
		} finally {
			// Stopped whether or not the wait succeeds.
			server.Stop ();
		}
		// The intro turns audio back on.
		AudioListener.pause = true;
		Intro ();
		Assert.False (AudioListener.pause);
	}

	[Fact]
	public void LeaderboardSignsInOnTheFirstThreeLaunchesAndWhenAsked () {
		// Seven wins to report, shown later as the best score.
		PlayerPrefs.SetInt ("Twn", 7);
		TextWriter console = Console.Out;
		StringWriter shown = new StringWriter ();
		Console.SetOut (shown);
		try {
			for (int launch = 1; launch <= 4; launch++) {
				PlayGamesPlatform.Instance.SignOut ();
				Intro ();
				// Launches 1 to 3 sign in and count GPS up; the fourth does neither.
				Assert.Equal ((launch <= 3, Math.Min (launch, 3)), (Social.localUser.authenticated, PlayerPrefs.GetInt ("GPS")));
			}
			Tap ("Leaderboard");
			PlayGamesPlatform.Instance.SignOut ();
			Tap ("Leaderboard", "LoginGPG");
			Assert.True (Social.localUser.authenticated);
			// Two showings of the board with best 7 appear in the captured output in all.
			Assert.Equal (2, shown.ToString ().Split ("leaderboard LEADERBOARD_ID_PLACEHOLDER: best 7").Length - 1);
		} finally {
			Console.SetOut (console);
		}
	}

	[Fact]
	public void SecondCameraSizeFollowsTheMainCameraAspect () {
		Game (5);
		// Main camera: size 10, aspect 9/16; the second camera starts at 5.
		Assert.Equal (3.222f, Get<Camera> ("UICamera").orthographicSize, 3);
	}

	[Fact]
	public void TapsShowTheOpponentsStateToggleTheGameOverPanelsAndHideTheKey () {
		Game (6);
		// Holds the opponent still once it has started, so that no message of its own comes up.
		Host.Run (1.1f);
		Tap ("Bot", "MainPlyrWon");
		Tap ("Connection");
		Assert.Equal ("Opponent is Connected and Visible", Message);
		Get<MultiPManager> ("Multi").EnmInvis = true;
		Tap ("Connection");
		Assert.Equal ("Opponent is Connected but Invisible", Message);
		// 2.1 s later the message line has hidden itself.
		Host.Run (2.1f);
		Assert.Null (Message);
		// Each tap toggles both GameOver and TotalWins together.
		Tap ("HideGameOver");
		Assert.True (Host.Find ("GameOver").activeSelf && Host.Find ("TotalWins").activeSelf);
		Tap ("HideGameOver");
		Assert.False (Host.Find ("GameOver").activeSelf || Host.Find ("TotalWins").activeSelf);
		Tap ("Key", "InactiveKey");
		Assert.False (Host.Find ("Key").activeSelf);
	}
}
