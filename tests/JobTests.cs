/*
 * Plays the game's scenes end to end by feeding input lines to Host.Line and reading back what the
 * host writes to the console: sound cues, text changes and scene loads. Play returns only the
 * output caused by its own lines, so each assertion sees just the effect of those inputs. Helpers
 * build common states: EnterRound readies both players and starts a round, SideBySide puts the
 * players one unit apart, and Hack plays a whole round that ends in a hack. Tests also inspect
 * scene objects directly through GameObject.Find and Engine.scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the host's scenes with input lines, as a player would, and reads what the screen and
/// speakers show. The engine's state is static, so the tests run one at a time.
/// </summary>
public class JobTests {

	/// <summary>
	/// All console output piles up here, and Play slices off whatever was written before its call.
	/// </summary>
	StringWriter screen = new StringWriter();

	public JobTests () {
		// Deleting the saved prefs before Host.Start means no test sees wins, defeats or times
		// saved by an earlier test.
		File.Delete("PlayerPrefs.txt");
		// Redirecting output before Host.Start lets the first scene's output land in screen too.
		Console.SetOut(screen);
		Host.Start();
	}

	string Play (params string[] lines) {
		// If 120 characters were written earlier, the result is everything from index 120 on.
		int seen = screen.GetStringBuilder().Length;
		foreach (string line in lines)
			Host.Line(line);
		return screen.ToString().Substring(seen);
	}

	static Transform Find (string name) {
		return GameObject.Find(name)?.transform;
	}

	void EnterRound () {
		// Three seconds is more than the two after which PlayerMovesOnlyAfterItsDrop sees movement
		// input take effect.
		Play("Blue0", "Blue1", "Start", "wait 3");
	}

	void SideBySide () {
		// One unit apart is close enough for a hack to land, while the miss tests put the players
		// ten units apart.
		Find("PlayerPrefab1").position = Find("PlayerPrefab2").position + new Vector3(1, 0, 0);
	}

	/// <summary>
	/// A round from the menu in which the attacker, after the extra wait, hacks the other player.
	/// </summary>
	string Hack (int attacker, float extra) {
		// Prefs are not deleted here, so a second Hack in the same test adds to the stats of the
		// first.
		Host.Start();
		EnterRound();
		// The extra seconds lengthen the round, so two calls with different extras give win times
		// that differ by that amount.
		Play("wait " + extra);
		SideBySide();
		// Ten seconds covers the kill cam and the switch to the stat screen, which
		// HackShowsTheKillCamThenTheStats sees after 3.2 plus 6 seconds.
		return Play(attacker == 0 ? "Red0" : "Blue1", "RightBumper" + attacker, "wait 10");
	}

	[Fact]
	public void MusicPlaysTheClipsInTurnAndStartsOver () {
		// 155 seconds is long enough for all three clips and the start of the first again.
		string shown = Play("wait 155");
		Assert.Equal(new[] { "bg1", "bg2", "bg3", "bg1" }, Regex.Matches(shown, "sound music: (bg\\d)").Select(m => m.Groups[1].Value));
	}

	[Fact]
	public void MenuStartsTheRoundOnlyWithBothPlayersReady () {
		string shown = Play("Blue0", "Start");
		// Only player one is ready, so Start is ignored and no prompt exists yet.
		Assert.Contains("sound selectbulb\ntext Player1Text: Ready", shown);
		// The bulb's second material is self-illuminated while ready and Diffuse otherwise.
		Assert.Equal("Self-Illumin/VertexLit", GameObject.Find("Player1Bulb").renderer.materials[1].shader.name);
		Assert.DoesNotContain("scene game", shown);
		Assert.Null(Find("StartText"));
		Assert.Contains("text Player2Text: Ready\ntext StartText: Press Start", Play("Blue1"));
		Assert.NotNull(Find("StartText"));
		// A second press cancels: the bulb goes dark, Ready and the prompt go, and Start waits.
		Assert.Contains("text Player1Text: \ntext StartText: \n", Play("Blue0"));
		Assert.Equal("Diffuse", GameObject.Find("Player1Bulb").renderer.materials[1].shader.name);
		Assert.Null(Find("Player1BulbLight"));
		Assert.DoesNotContain("scene game", Play("Start"));
		// Once both are ready again, Start loads the game scene.
		Assert.Contains("scene game", Play("Blue0", "Start"));
		// Restarting returns to the menu, where Back opens the credits.
		Host.Start();
		Assert.Contains("scene Credits", Play("Back"));
	}

	[Fact]
	public void CreditsRiseThenReturnToTheMenu () {
		Play("Back", "wait 10");
		// After ten seconds the credits have risen to y 11, and two seconds later the menu loads.
		Assert.Equal(11f, Find("Credits").position.y, 2);
		Assert.Contains("scene StartMenu", Play("wait 2"));
		Play("Back");
		Assert.Contains("scene StartMenu", Play("Red"));
	}

	[Fact]
	public void RoundDropsThreeCrowdsOfColouredRobots () {
		// One empty line advances a single frame, so robots exist but are still high up, at y 15
		// or more.
		Play("Blue0", "Blue1", "Start", "");
		GameObject[] robots = Engine.scene.Where(o => o.name == "ai(Clone)").ToArray();
		Color[] tints = { new Color(1, 0, 0), new Color(0, 1, 0), new Color(26 / 255f, 188 / 255f, 1) };
		// Layers 8, 9 and 10 are the red, green and light blue crowds, so the expected tint is
		// tints[layer - 8].
		for (int layer = 8; layer <= 10; layer++) {
			GameObject[] crowd = robots.Where(r => r.layer == layer).ToArray();
			Assert.InRange(crowd.Length, 20, 27);
			foreach (GameObject robot in crowd) {
				Transform torso = robot.transform.Find("Robot").Find("robot_Torso");
				Assert.Equal(layer, torso.gameObject.layer);
				Assert.Equal(tints[layer - 8], torso.renderer.materials[1].color);
				Assert.True(robot.transform.position.y >= 15);
			}
		}
		// The distinct count equals the robot count, so every robot has its own material instance.
		Assert.Equal(robots.Length, robots.Select(r => r.transform.Find("Robot").Find("robot_Torso").renderer.materials[1]).Distinct().Count());
		Assert.Null(Find("KillCam1"));
		Assert.Null(Find("KillCam2"));
	}

	[Fact]
	public void RobotsDropThenWalkBetweenWaypoints () {
		EnterRound();
		Navigate robot = Engine.scene.First(o => o.name == "ai(Clone)").GetComponent<Navigate>();
		Transform first = robot.target;
		// After EnterRound the robot has landed at a height of 0.2.
		Assert.Equal(0.2f, robot.transform.position.y, 3);
		Assert.Contains(robot.GetComponent<NavMeshAgent>().speed, new[] { 2f, 3f, 4f });
		// The loop stops as soon as the target changes, with 1500 frames as a limit.
		for (int frame = 0; frame < 1500 && robot.target == first; frame++)
			Play("");
		Assert.NotSame(first, robot.target);
		// The target changes only once the robot is within 1.5 units of the first waypoint.
		Assert.True(Vector3.Distance(robot.transform.position, first.position) < 1.5f);
	}

	[Fact]
	public void PlayerMovesOnlyAfterItsDrop () {
		Play("Blue0", "Blue1", "Start");
		Transform player = Find("PlayerPrefab1");
		float x = player.position.x;
		Play("Horizontal0=1", "wait 1");
		// One second into the round, movement input is still ignored.
		Assert.Equal(x, player.position.x);
		Play("Horizontal0=0", "wait 1");
		Play("Horizontal0=1", "wait 1");
		// At 3.5 units per second the expected move is 3.5 * 31 / 30, about 3.617 units.
		Assert.Equal(x + 3.5f * 31 / 30, player.position.x, 3);
		Assert.True(Vector3.Distance(Vector3.right, player.Find("Model").forward) < 0.01f);
		// Any waypoint may be the spawn, the last one too.
		bool last = false;
		// Spawns are picked at random, so up to 40 rounds are tried until a player stands on
		// Waypoint5 in x and z.
		for (int round = 0; round < 40 && !last; round++) {
			Host.Start();
			Play("Blue0", "Blue1", "Start");
			Vector3 spawn = Find("Waypoint5").position;
			last = new[] { Find("PlayerPrefab1"), Find("PlayerPrefab2") }.Any(p => p.position.x == spawn.x && p.position.z == spawn.z);
		}
		Assert.True(last);
	}

	[Fact]
	public void ColourSwitchRecoloursThePlayerOnce () {
		EnterRound();
		// The second Red0 and the Green0 change nothing: one switch sound, and the player stays
		// red.
		string shown = Play("Red0", "Red0", "Green0");
		Transform player = Find("PlayerPrefab1");
		Assert.Equal(8, player.Find("ai").gameObject.layer);
		// 7 << 8 selects layers 8 to 10, and only the red layer's bit stays set in the player's
		// camera.
		Assert.Equal(1 << 8, player.GetComponent<PlayerMovement>().cam.cullingMask & (7 << 8));
		Assert.Equal(new Color(1, 0, 0), player.Find("ai").Find("Robot").Find("robot_Torso").renderer.materials[1].color);
		Assert.Single(Regex.Matches(shown, "sound colourswitch"));
	}

	[Fact]
	public void PingGrowsShrinksAndComesAgainAfterTenSeconds () {
		EnterRound();
		Transform player = Find("PlayerPrefab1");
		// Moving the other player ten units away keeps its own ping from counting as near.
		Find("PlayerPrefab2").position = player.position + new Vector3(10, 0, 0);
		Play("Red0");
		float switched = Time.time;
		Func<Transform> near = () => Engine.scene.FirstOrDefault(o => o.name == "Ping(Clone)" && Vector3.Distance(o.transform.position, player.position) < 1)?.transform;
		Transform ping = near();
		Assert.Equal(new Color(1, 0, 0), ping.renderer.material.color);
		float biggest = 0;
		while (near() != null) {
			Play("");
			biggest = Math.Max(biggest, ping.localScale.x);
		}
		// The ping peaks at a scale between 4.5 and 5 before it disappears.
		Assert.InRange(biggest, 4.5f, 5f);
		while (near() == null && Time.time < switched + 12)
			Play("");
		// The next ping comes ten seconds after the switch, to the nearest second.
		Assert.Equal(10f, Time.time - switched, 0);
	}

	[Fact]
	public void MissedAttackReloadsOnce () {
		EnterRound();
		Find("PlayerPrefab2").position = Find("PlayerPrefab1").position + new Vector3(10, 0, 0);
		Assert.Contains("sound fail", Play("RightBumper0"));
		Assert.Equal(true, Find("Player1RenderTexture").GetComponent<Animator>().values["Shake"]);
		// The frame after the miss, the cooldown counter shows 5.
		Assert.Contains("text Cooldown1: 5", Play(""));
		// At 4.7 seconds after the miss, a press gives no fail sound, the counter reads 1 and the
		// charge bar is almost empty, and at 4.9 seconds the cooldown sound plays.
		string shown = Play("wait 2", "RightBumper0", "wait 2.7");
		Assert.DoesNotContain("sound fail", shown);
		Assert.DoesNotContain("sound cooldown", shown);
		Assert.Contains("text Cooldown1: 1", shown);
		Assert.InRange(Find("PlayerPrefab1").Find("playerGUI").Find("ChargeBar1").localScale.y, 0.01f, 0.1f);
		Assert.Contains("sound cooldown", Play("wait 0.2"));
	}

	[Fact]
	public void HackShowsTheKillCamThenTheStats () {
		EnterRound();
		SideBySide();
		Transform victim = Find("PlayerPrefab2").Find("ai");
		// The hacked player sees the message, and the hacking player's camera is removed.
		string shown = Play("Red0", "RightBumper0");
		Assert.Contains("text ResultText2: You got Hacked!", shown);
		Assert.Null(Find("PlayerCamera1"));
		foreach (string name in new[] { "KillCam1", "KillCam2" })
			Assert.Equal(1 << 8, Find(name).GetComponent<Camera>().cullingMask & (7 << 8));
		Vector3 stopped = Find("PlayerPrefab1").position;
		shown = Play("Horizontal0=1", "wait 3.2");
		// During the kill cam, movement input is ignored.
		Assert.Equal(stopped, Find("PlayerPrefab1").position);
		Assert.Equal(5f, Vector3.Distance(Find("KillCam1").position, victim.position), 1);
		Assert.Contains("sound slomo", shown);
		Assert.Contains("sound zap", shown);
		// Slow motion runs at a quarter speed until the stat screen restores 1.
		Assert.Equal(0.25f, Time.timeScale);
		Assert.Equal(true, victim.GetComponent<Animator>().values["Death"]);
		shown = Play("wait 6");
		Assert.Contains("scene StatScreen", shown);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("text Player1Text1: Wins: 1", shown);
		Assert.Contains("text Player2Text2: Defeats: 1", shown);
	}

	[Fact]
	public void HitNeedsTheSameColour () {
		EnterRound();
		SideBySide();
		// Player one fails before any colour switch, and again after switching to red and then
		// blue, once the cooldown has passed.
		Assert.Contains("sound fail", Play("RightBumper0"));
		Play("Red0", "wait 0.6", "Blue0", "wait 5");
		Assert.Contains("sound fail", Play("RightBumper0"));
		Assert.False(GameObject.Find("HitBox").GetComponent<PlayerAttack>().HasKilled);
	}

	[Fact]
	public void StatsOutliveARestartAndAFasterWinSetsTheFastestTime () {
		Hack(0, 2);
		float slow = PlayerPrefs.GetFloat("PL1_FastestVictoryTime");
		string shown = Hack(0, 0);
		Assert.Contains("text Player1Text1: Wins: 2", shown);
		Assert.Contains("text Player2Text2: Defeats: 2", shown);
		// The second win came two seconds sooner, so it replaces the saved fastest time.
		Assert.Equal(slow - 2, PlayerPrefs.GetFloat("PL1_FastestVictoryTime"), 1);
	}

	[Fact]
	public void SecondPlayersSlowerWinKeepsTheFastestTime () {
		Hack(1, 0);
		float fast = PlayerPrefs.GetFloat("PL2_FastestVictoryTime");
		string shown = Hack(1, 2);
		Assert.Contains("text Player2Text1: Wins: 2", shown);
		Assert.Contains("text Player1Text2: Defeats: 2", shown);
		// A slower second win leaves the earlier fastest time, shown with two decimals.
		Assert.Contains("text Player2Text3: Fastest Win: " + fast.ToString("F2") + "s", shown);
	}

	[Fact]
	public void StatScreenShowsTheSavedStatsAndLeadsOn () {
		PlayerPrefs.SetInt("PL1_VictoryCounter", 3);
		PlayerPrefs.SetFloat("PL1_FastestVictoryTime", 35.5f);
		PlayerPrefs.SetInt("PL2_DefeatCounter", 3);
		Application.LoadLevel("StatScreen");
		// An empty line lets the stat screen draw once before Start leaves it.
		string shown = Play("", "Start");
		Assert.Contains("text Player1Text1: Wins: 3", shown);
		Assert.Contains("text Player1Text3: Fastest Win: 35.50s", shown);
		Assert.Contains("text Player2Text2: Defeats: 3", shown);
		Assert.Contains("scene game", shown);
		Application.LoadLevel("StatScreen");
		// From the stat screen, Red leads to the menu and Back leads to the credits.
		Assert.Contains("scene StartMenu", Play("", "Red"));
		Application.LoadLevel("StatScreen");
		Assert.Contains("scene Credits", Play("", "Back"));
	}

	[Fact]
	public void PlayerGuiFacesLookAtMe () {
		EnterRound();
		Transform gui = Find("PlayerPrefab1").Find("playerGUI");
		Vector3 toward = (Find("LookAtMe").position - gui.position).normalized;
		// The GUI's forward direction must be within 0.01 of the direction toward LookAtMe.
		Assert.True(Vector3.Distance(toward, gui.forward) < 0.01f);
	}
}
