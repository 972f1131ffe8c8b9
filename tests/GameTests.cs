/*
 * Plays the game end to end by sending typed commands to Host.Run, one frame per command, then
 * checks the frame text, the centipedes' fields, the kept LevelStuff and the PlayerPrefs file.
 * Level, Menu and Segments look their objects up by name on every read, so after a level load they
 * reach the rebuilt objects. An empty command runs a frame that does nothing. It is used after a
 * command whose level load happens at the end of its frame, so that the rebuilt behaviours get
 * Awake and Start before the checks.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// Each test plays the game through the example's scene and typed commands, from a fresh scene and
// no PlayerPrefs file; the engine's state is static, so the tests run one after another.
public class GameTests {
	/// <summary>
	/// The file is deleted before the scene is built because LevelStuff.Awake, run in the first
	/// frame, reads Best and Name from it.
	/// </summary>
	public GameTests () {
		File.Delete(PlayerPrefs.file);
		Host.NewScene();
	}

	/// <summary>
	/// Outputs are joined in order, so a Contains check sees text from any of the frames.
	/// </summary>
	static string Run (params string[] commands) { return string.Concat(commands.Select(Host.Run)); }
	static LevelStuff Level { get { return (LevelStuff)GameObject.Find("KeepThis").GetComponent(typeof(LevelStuff)); } }
	static restartlevel Menu { get { return (restartlevel)GameObject.Find("Menu").GetComponent(typeof(restartlevel)); } }
	/// <summary>
	/// Walks the centipede's transform children, so the head and tail, which have no
	/// AnimatedTiledTexture, are left out, and so is the unparented segment prefab.
	/// </summary>
	static Component[] Segments (string name) { return GameObject.Find(name).GetComponentsInChildren(typeof(AnimatedTiledTexture)); }
	/// <summary>
	/// Only x and y count; z is ignored.
	/// </summary>
	static float Distance (Vector3 a, Vector3 b) { return System.MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
	static void AllColoured (GameObject part, Color color) {
		// LineRenderer is a Renderer, so the head, the tail and every segment are checked.
		foreach(var r in part.GetComponentsInChildren(typeof(Renderer))) Assert.Equal(color, ((Renderer)r).material.color);
	}

	[Fact]
	public void StartTakesLevelSettingsAndBuildsColouredCentipedes () {
		Level.ScoreNeeded = 7;
		Level.mess = 0;
		// New Game asks for a level that loads at the end of its frame; the empty command then
		// runs Start on the rebuilt centipedes before they are read.
		Run("key escape", "click New Game", "");
		var me = Host.Ai("ai3me");
		var other = Host.Ai("Enemy");
		Assert.Equal(7, me.TargetScore);
		Assert.Equal(0, other.interfShow);
		Assert.NotEqual(new Color(.5f, .5f, 1, 1), other.EnnColl);
		Assert.Equal(20, Segments("ai3me").Length);
		AllColoured(me.gameObject, me.EnnColl);
		AllColoured(other.gameObject, other.EnnColl);
	}

	[Fact]
	public void ChainFollowsTheBrainAndKeysChangeSpacingAndGravity () {
		Run("move ai3me 3 2", "");
		var me = Host.Ai("ai3me");
		var mouse = me.MouseWorldPos.transform.position;
		Assert.Equal((3f, 2f), (mouse.x, mouse.y));
		var segs = Segments("ai3me").Select(s => s.transform.position).ToArray();
		Assert.Equal(0.8f, Distance(segs[0], mouse), 3);
		for(var i = 1; i < 19; i++) Assert.Equal(0.8f, Distance(segs[i], segs[i - 1]), 3);
		Assert.Equal(segs[18], segs[19]);
		Assert.Equal(segs[18], me.segmentObjend.transform.position);
		Assert.Single(me.transform.children, c => c.gameObject.name == "head print(Clone)");

		Run("key 1");
		// Pressing 1 takes 0.01 off the spacing, so 0.8 becomes 0.79, and two presses of 2 give
		// 0.79 + 0.02 = 0.81. At 0.105, pressing 1 must leave it unchanged.
		Assert.Equal(0.79f, me.segLength, 4);
		Run("key 2", "key 2");
		Assert.Equal(0.81f, me.segLength, 4);
		me.segLength = 0.105f;
		Run("key 1");
		Assert.Equal(0.105f, me.segLength);

		me.segLength = 0.8f;
		// With gravity on, the first segment sits 0.1 above the point the chain would give, so
		// taking 0.1 off y puts it 0.8 from the mouse again. A second g turns gravity off.
		Run("key g", "");
		var lifted = Segments("ai3me")[0].transform.position;
		Assert.Equal(0.8f, Distance(new Vector3(lifted.x, lifted.y - 0.1f, 0), mouse), 3);
		Run("key g", "");
		Assert.Equal(0.8f, Distance(Segments("ai3me")[0].transform.position, mouse), 3);
	}

	[Fact]
	public void EatGrowsScoresPlaysAndRebuildsTheSegments () {
		var sound = new StringWriter();
		// PlayOneShot writes its sound to the console, so the output is caught in a StringWriter.
		System.Console.SetOut(sound);
		Run("eat ai3me");
		Assert.Contains("sound: eat", sound.ToString());
		Assert.Equal((21, 1), (Host.Ai("ai3me").objects, Host.Ai("ai3me").t));
		var segs = Segments("ai3me");
		Assert.Equal(21, segs.Length);
		// The rebuilt chain numbers its segments 0 to 20 in order.
		Assert.Equal(Enumerable.Range(0, 21), segs.Select(s => ((AnimatedTiledTexture)s).place));
	}

	[Fact]
	public void EatenShrinksDownToThreeSegments () {
		Run("eaten ai3me");
		Assert.Equal((19, -1), (Host.Ai("ai3me").objects, Host.Ai("ai3me").t));
		Assert.Equal(19, Segments("ai3me").Length);
		// The count goes 20 to 19 with t at -1. Sixteen more calls reach 3 segments with t at -17,
		// and the last call leaves both unchanged.
		for(var i = 0; i < 16; i++) Run("eaten ai3me");
		Run("eaten ai3me");
		Assert.Equal((3, -17), (Host.Ai("ai3me").objects, Host.Ai("ai3me").t));
		Assert.Equal(3, Segments("ai3me").Length);
	}

	[Fact]
	public void PlayersWinAsksTheNameRecordsTheBestOnceAndMovesUp () {
		Level.LevelCount = 3;
		Host.Ai("ai3me").TargetScore = 1;
		var shown = Run("eat ai3me");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("Player won!", shown);
		Assert.Contains("Enter your name!!", shown);
		Assert.Equal(2, PlayerPrefs.GetInt("Best"));
		Level.LevelCount = 5;
		Run("type Ann Lee", "type -a very long name");
		Assert.Equal(2, PlayerPrefs.GetInt("Best"));
		// TextField appends each frame's typed text and cuts it to 13 characters: the 7 of "Ann
		// Lee" plus "-a ver".
		Assert.Equal("Ann Lee-a ver", PlayerPrefs.GetString("Name"));
		Run("click New Level", "");
		// Winning as the player moves up one level, from 5 to 6.
		Assert.Equal(6, Level.LevelCount);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Host.Ai("ai3me").t);
	}

	[Fact]
	public void OthersWinAsksNoNameIgnoresThePauseKeysAndMovesDown () {
		Level.LevelCount = 3;
		Host.Ai("Enemy").TargetScore = 1;
		var shown = Run("eat Enemy", "key escape");
		Assert.Contains("Enemy won!", shown);
		Assert.DoesNotContain("Enter your name!!", shown);
		Assert.DoesNotContain("New Game", shown);
		Run("click New Level");
		// Losing to the other centipede moves down one level, from 3 to 2.
		Assert.Equal(2, Level.LevelCount);
	}

	[Fact]
	public void ScoreShowsWithTheInterfaceOrWhilePaused () {
		Assert.Contains("Player 0", Run(""));
		Host.Ai("ai3me").interfShow = 0;
		Assert.DoesNotContain("Player 0", Run(""));
		// While paused, the score shows even with interfShow at 0.
		Assert.Contains("Player 0", Run("key escape", ""));
	}

	[Fact]
	public void SavedColourGoesOnThePlayerAndInterfFollowsMess () {
		Assert.Equal(new Color(1, 0, 0, 1), Host.Ai("ai3me").EnnColl);
		Assert.Equal(0, Menu.Interf);
		// Only the green part is saved. The missing red and blue keys read as "" and GetFloat
		// turns them into 0, which gives (0, 0.5, 0).
		PlayerPrefs.SetFloat("Player colorg", 0.5f);
		Level.mess = 0;
		Run("key escape", "click New Game", "");
		Assert.Equal(new Color(0, 0.5f, 0, 1), Host.Ai("ai3me").EnnColl);
		// Interf comes out as 1 - mess both times: 0 for mess 1, 1 for mess 0.
		Assert.Equal(1, Menu.Interf);
	}

	[Fact]
	public void PauseKeysOpenTheMenu () {
		foreach(var key in new[] { "escape", "return", "menu" }) {
			Host.NewScene();
			Assert.Contains("Resume", Run("key " + key));
			Assert.Equal(0, Time.timeScale);
			Assert.True(Menu.BG.active);
		}
	}

	[Fact]
	public void NewGameLoadsTheLevelAtLevelOne () {
		Level.LevelCount = 4;
		var before = GameObject.Find("ai3me");
		Run("key escape", "click New Game");
		Assert.Equal(1, Level.LevelCount);
		// Build makes new objects on a load, and the load ends the click's frame, so no empty
		// frame is needed here.
		Assert.NotSame(before, GameObject.Find("ai3me"));
	}

	[Fact]
	public void ClearScoreClearsTheSavedBest () {
		PlayerPrefs.SetInt("Best", 3);
		Run("key escape", "click Clear Score");
		// DeleteKey removes the entry, so GetString gives "" rather than "0".
		Assert.Equal("", PlayerPrefs.GetString("Best"));
	}

	[Fact]
	public void RateOpensTheStorePage () {
		Run("key escape", "click Rate this if you like");
		Assert.Equal("https://apps.example/details?id=com.example.centipede", Application.url);
	}

	[Fact]
	public void ResumeRunsTheGameAndClosesTheMenu () {
		var shown = Run("key escape", "click Resume", "");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Menu.BG.active);
		// Text before the last "Change Color" is dropped, so a Resume drawn while the menu was
		// open doesn't count.
		Assert.DoesNotContain("Resume", shown.Substring(shown.LastIndexOf("Change Color")));
	}

	[Fact]
	public void InterfaceButtonsFlipBothScoresAndMess () {
		Run("key escape");
		// Each button flips mess, 1 to 0 to 1 to 0, and both centipedes' interfShow follow it.
		foreach(var button in new[] { "Interface", "Off", "On" }) {
			var before = Level.mess;
			Run("click " + button);
			Assert.Equal(1 - before, Level.mess);
			Assert.Equal(Level.mess, Host.Ai("ai3me").interfShow);
			Assert.Equal(Level.mess, Host.Ai("Enemy").interfShow);
		}
	}

	[Fact]
	public void ChangeColorPicksThePalettePixelSavesAndRecolours () {
		Run("key escape", "click Change Color", "click 160 10");
		// x 110 + 160 + 3 = 273 and y -11 lie past the palette's edges and repeat: pixel (17, 117).
		var picked = new Color(17 / 255f, 117 / 127f, 0.5f);
		var me = Host.Ai("ai3me");
		Assert.Equal(picked, me.EnnColl);
		Assert.Equal(picked.g, PlayerPrefs.GetFloat("Player colorg"));
		AllColoured(me.gameObject, picked);
		// Segments rebuilt by eating must take the picked colour too.
		Run("click Resume", "eat ai3me");
		AllColoured(me.gameObject, picked);
	}

	static string WorldScoresFromPort (int port) {
		((Highscore1)GameObject.Find("Main Camera").GetComponent(typeof(Highscore1))).url = "http://localhost:" + port + "/";
		return Run("key escape", "click WorldScores", "");
	}
	static int FreePort () {
		// Port 0 lets the system choose a free port. It is released at once, so the server can
		// bind it, or nothing listens on it.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	[Fact]
	public void WorldScoresShowWhatTheScoreServerServes () {
		var port = FreePort();
		File.WriteAllText("scores.txt", "AAA 7\nBBB 4");
		// A background thread, so the server's endless loop doesn't keep the test run alive.
		new Thread(() => ScoreServer.Main(new[] { "http://localhost:" + port + "/", "scores.txt" })) { IsBackground = true }.Start();
		while(new WWW("http://localhost:" + port + "/").error != null) Thread.Sleep(100);
		Assert.Contains("AAA 7\nBBB 4", WorldScoresFromPort(port));
	}

	[Fact]
	public void WorldScoresShowTheErrorWhenTheFetchFails () {
		// Nothing listens on the freed port, so WWW keeps the error message, and the scores label
		// shows it in place of text.
		Assert.Contains("Connection refused", WorldScoresFromPort(FreePort()));
	}
}
