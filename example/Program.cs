// The start: plays Unity's part in a console. It starts in the intro, runs frames of 1/60 s, reads
// one command a line and after each prints one line of what the screen shows.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene last loaded; Load builds the game scene for any name but "intro", though Run only
/// passes those two.
/// </summary>
static class Program {
	static string scene;

	static void Main () {
		Load ("intro");
		Console.WriteLine (Status ());
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			// A blank line gives no words and is skipped without a status line.
			if (w.Length == 0) continue;
			// A missing word, a number that does not parse or an unknown object name throws; the
			// error is printed and the status line still follows.
			try {
				Run (w);
			} catch (Exception e) {
				Console.WriteLine ("error: " + e.Message);
			}
			Console.WriteLine (Status ());
		}
	}

	static void Load (string name) {
		scene = name;
		if (name == "intro") Scenes.Intro (); else Scenes.Game ();
		// One frame right after the load, so that each script's Start has run before the first
		// status line.
		Host.Frame ();
	}

	static GameObject Named (string name) => Host.Find (name) ?? throw new ArgumentException ("no object " + name);

	static void Run (string[] w) {
		switch (w [0]) {
		case "intro": case "game": Load (w [0]); return;
		// Only a seed given before "game" shapes the maze, which is built while that scene loads.
		case "seed": UnityEngine.Random.InitState (int.Parse (w [1])); return;
		case "tap": Named (w [1]).SendMessage ("OnMouseDown"); return;
		case "call": Named (w [1]).SendMessage (w [2]); return;
		case "slide":
			// The slider clamps the value to 0..100 and raises no event, so CangeS is sent by
			// hand; the game scene has no Slider, so there this gives an error line.
			Named ("Slider").GetComponent<Slider> ().value = float.Parse (w [1], CultureInfo.InvariantCulture);
			Named ("Slider").SendMessage ("CangeS");
			return;
		// Seconds become frames of 1/60 s, rounded: wait 2.5 runs 150 frames.
		case "wait": Host.Run (float.Parse (w [1], CultureInfo.InvariantCulture)); return;
		case "map": Console.Write (Map ()); return;
		}
		Console.WriteLine ("commands: intro, game, seed N, tap NAME, call NAME METHOD, slide VALUE, wait SECONDS, map");
	}

	static string Status () {
		StringBuilder s = new StringBuilder ("[" + scene + "]");
		GameObject msg = Host.Find ("Message");
		if (msg != null && msg.activeSelf) s.Append (" \"" + msg.GetComponent<Text> ().text + "\"");
		foreach (string p in Scenes.Panels) {
			// A panel that the current scene lacks gives null and is left out.
			if (Host.Find (p)?.activeSelf == true) s.Append (" [" + p + "]");
		}
		if (scene == "game") {
			GameObject bot = Named ("Bot");
			(int col, int row) = CellOf (bot.transform.position, Named ("Maze").GetComponent<MazeGen> ().Clmns);
			s.Append (" opponent at col " + col + " row " + row);
			s.Append (bot.GetComponent<SpriteRenderer> ().enabled ? ", visible" : ", invisible");
			s.Append (Named ("BotKeyIcon").GetComponent<Image> ().color.Equals (Color.green) ? ", has key" : ", no key");
			s.Append (", bar " + Named ("Bar").GetComponent<Image> ().fillAmount.ToString ("0.00", CultureInfo.InvariantCulture));
		} else {
			s.Append (" level " + Named ("DiffText").GetComponent<Text> ().text);
		}
		s.Append (" | hero " + PlayerPrefs.GetInt ("Char") + ", level " + PlayerPrefs.GetInt ("Diffc"));
		return s.ToString ();
	}

	/// <summary>Column Clmns/2 stands at x = 0, row 0 at z = 0.</summary>
	static (int col, int row) CellOf (Vector3 p, int clmns) => (Mathf.RoundToInt (p.x) + clmns / 2, Mathf.RoundToInt (p.z));

	/// <summary>Top row first: # walls, o lit hint cells, K key, E exit, F fire, B the opponent.</summary>
	static string Map () {
		MazeGen maze = Named ("Maze").GetComponent<MazeGen> ();
		// Rows come from the cell count, since cells are built row by row: 104 cells at 8 columns
		// give 13 rows.
		int cl = maze.Clmns, rw = maze.AllCellsLi.Count / cl;
		// Cells sit at odd indices, with a wall slot between neighbours and a post at every
		// even-even place, so 13 by 8 cells make 27 by 17 characters.
		char[,] g = new char[2 * rw + 1, 2 * cl + 1];
		for (int r = 0; r <= 2 * rw; r++)
			for (int c = 0; c <= 2 * cl; c++)
				g [r, c] = r % 2 == 0 && c % 2 == 0 ? '#' : ' ';
		for (int i = 0; i < maze.AllCellsLi.Count; i++) {
			CellSC cell = maze.AllCellsLi [i].GetComponent<CellSC> ();
			// Cell 12 with 8 columns is row 1, column 4, so its character sits at g[3, 9].
			int r = 2 * (i / cl) + 1, c = 2 * (i % cl) + 1;
			// Up faces the next row; a wall between two cells is drawn if either cell still has
			// its side.
			if (cell.Up.activeSelf) g [r + 1, c] = '#';
			if (cell.Dn.activeSelf) g [r - 1, c] = '#';
			if (cell.Le.activeSelf) g [r, c - 1] = '#';
			if (cell.Ri.activeSelf) g [r, c + 1] = '#';
			// The key wins over the exit, and both over a lit hint centre.
			g [r, c] = cell.Key ? 'K' : cell.Exit ? 'E' : cell.CenterSP.enabled ? 'o' : ' ';
		}
		foreach ((string name, char mark) in new[] { ("Fire", 'F'), ("BlueFire", 'F'), ("Bot", 'B') }) {
			(int c, int r) = CellOf (Named (name).transform.position, cl);
			// Objects off the grid, such as the opponent before it enters, are left off; B is
			// placed last and covers a fire in the same cell.
			if (r >= 0 && r < rw && c >= 0 && c < cl) g [2 * r + 1, 2 * c + 1] = mark;
		}
		StringBuilder s = new StringBuilder ();
		// Highest row first, so up in the maze is up on screen.
		for (int r = 2 * rw; r >= 0; r--) {
			for (int c = 0; c <= 2 * cl; c++) s.Append (g [r, c]);
			s.AppendLine ();
		}
		return s.ToString ();
	}
}
