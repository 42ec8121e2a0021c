/*
 * Checks the game's jobs end to end by sending Game.Do the commands a player would type, then
 * reading labels, positions, PlayerPrefs and console lines. xUnit runs the constructor before each
 * test: it points Console at a fresh StringWriter and clears stored values and the social
 * platform, so a test stores what it needs and only then calls Launch. Play fails a test as soon
 * as a command is refused, and Count matches whole printed lines, so a repeated sound or ad shows
 * up as a count above one.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene and PlayerPrefs are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of the game, played through the commands on the example's scene "game".</summary>
public class JobTests
{
	/// <summary>
	/// Pixels map to units around the camera at y 1.8. (360, 300) lands at x 1.5, y 0.55, inside a
	/// character box at y 0.7. (240, 700) reaches y 5.55, above every collider at launch, so
	/// Nothing and Jump are the same tap used for two jobs.
	/// </summary>
	const string Right = "tap 360 300", Centre = "tap 240 300", Left = "tap 120 300", Nothing = "tap 240 700", Jump = "tap 240 700";
	const string Interstitial = "[ad] interstitial YOUR_ADMOB_INTERSTITIAL_ID shows";
	readonly StringWriter output = new StringWriter();

	public JobTests()
	{
		Console.SetOut(output);
		// DeleteAll also rewrites the file, so a value stored by an earlier test cannot leak in.
		PlayerPrefs.DeleteAll();
		// Both are static and outlive a test, so they are reset here.
		Social.Active = null;
		PlayGamesPlatform.signInFails = false;
	}

	/// <summary>
	/// Both values are stored before Game.Launch so the scene built there starts from them, as the
	/// coin label of 30 in the first test shows.
	/// </summary>
	static void Launch(int coins = 0, int characters = 0)
	{
		PlayerPrefs.SetInt("totalCoins", coins);
		PlayerPrefs.SetInt("character", characters);
		Game.Launch();
	}

	static void Play(params string[] commands)
	{
		foreach (string command in commands) Assert.Null(Game.Do(command));
	}

	/// <summary>
	/// TrimEnd drops a '\r' left by splitting on '\n', so whole lines match under either newline
	/// convention.
	/// </summary>
	int Count(string line) => output.ToString().Split('\n').Count(printed => printed.TrimEnd() == line);
	static GameObject Find(string name) => GameObject.Find(name);
	static string Label(string name) => Find(name).GetComponent<Text>().text;
	static GameObject[] Characters => GameObject.FindGameObjectsWithTag("jellyCube");
	static GameObject Cube => Game.waterObject.GetComponent<water>().jellyCube;

	[Fact]
	public void LaunchShowsTheMainMenuWithStoredCoinsThemeSignInAndAds()
	{
		Launch(coins: 30);
		Assert.NotNull(Find("mainMenu"));
		Assert.Null(Find("gameMenu"));
		Assert.Null(Find("gameOverMenu"));
		Assert.Equal("30", Label("coins"));
		Assert.Equal("100", Label("characterPrice"));
		Assert.Equal(gameManager.gameName, Label("logoText"));
		cameraFollow follow = Game.mainCamera.GetComponent<cameraFollow>();
		Assert.Equal(gameManager.cameraColor[follow.colorRandom], Camera.main.backgroundColor);
		Assert.Equal(gameManager.podsColor[follow.colorRandom], follow.podMaterial3.colors["_Color"]);
		Assert.IsType<PlayGamesPlatform>(Social.Active);
		Assert.Equal(1, Count("[ad] banner YOUR_ADMOB_BANNER_ID shows at the bottom"));
	}

	[Fact]
	public void SideTapsMoveTheCarouselAndTheCentredTapIsStored()
	{
		Launch(characters: 1);
		Play(Right);
		// Right hits the item at x 1.5 and the carousel shifts every item by -1.5, so 0, 1.5, 3
		// become -1.5, 0, 1.5.
		Assert.Equal(new[] { -1.5f, 0, 1.5f }, Characters.Select(c => c.transform.position.x));
		Play(Left, Centre);
		Assert.Equal(new[] { 0, 1.5f, 3 }, Characters.Select(c => c.transform.position.x));
		// Centre taps jelly0 at x 0, and that is what gets stored as the selection.
		Assert.Equal(0, PlayerPrefs.GetInt("selectedCharacter"));
		Play(Right, Right);
		Assert.Null(Find("tapToPlay"));
		Assert.NotNull(Find("unlockCharacter"));
	}

	[Fact]
	public void TheCentredPlaceholderIsBoughtOnlyWithEnoughCoins()
	{
		Launch(coins: 150);
		Play(Right, Centre);
		// The price label reads 100, so 150 coins leave 50 and the stored count of characters
		// rises to 1.
		Assert.Equal(50, PlayerPrefs.GetInt("totalCoins"));
		Assert.Equal("50", Label("coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("character"));
		Assert.Equal(0, Find("jelly1(Clone)").transform.position.x);
		Assert.Equal(1.5f, Find("questionMark(Clone)").transform.position.x);

		Play(Right, Centre);
		Assert.Equal(50, PlayerPrefs.GetInt("totalCoins"));
		Assert.Equal(1, PlayerPrefs.GetInt("character"));
		Assert.Equal(0, Find("questionMark(Clone)").transform.position.x);
	}

	[Fact]
	public void AfterTheThirdUnlockThePlaceholderGoesAndTheNextStartLaysAllOut()
	{
		Launch(coins: 100, characters: 2);
		// With two bought, items sit at 0, 1.5, 3 and 4.5. Three Right taps centre the
		// placeholder, and Centre buys the third.
		Play(Right, Right, Right, Centre);
		Assert.Null(Find("questionMark(Clone)"));
		Game.Launch();
		Assert.Equal(new[] { "jelly0", "jelly1(Clone)", "jelly2(Clone)", "jelly3(Clone)" }, Characters.Select(c => c.name));
	}

	[Fact]
	public void ATapOnNothingStartsARunWithTheCentredCharacter()
	{
		Launch(characters: 1);
		Play(Right, Nothing);
		Assert.Equal(new[] { "jelly1(Clone)" }, Characters.Select(c => c.name));
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "deadParticles(Clone)"));
		Assert.True(Cube.GetComponent<JellyCube>().enabled);
		Assert.True(Game.waterObject.GetComponent<water>().enabled);
		Assert.True(Find("pod").GetComponent<Animator>().enabled);
		Assert.Null(Find("mainMenu"));
		Assert.NotNull(Find("gameMenu"));
		Assert.Equal(gameManager.jellyCubeColor[Game.mainCamera.GetComponent<cameraFollow>().colorRandom], Find("score").GetComponent<Text>().color);
		Assert.Equal("jelly1(Clone)", PlayerPrefs.GetString("chosenCharacter"));
	}

	[Fact]
	public void NoRunStartsWhileThePlaceholderIsCentred()
	{
		Launch();
		Play(Right, Nothing);
		Assert.NotNull(Find("mainMenu"));
		Assert.Equal(2, Characters.Length);
	}

	[Fact]
	public void TheChosenCharacterIsCentredAgainAfterTheSceneLoads()
	{
		Launch(characters: 2);
		Play(Right, Right, Nothing, "drown", "click retry");
		Assert.Equal(0, Find("jelly2(Clone)").transform.position.x);
		// jelly2 is stored as chosen and centred after the reload, so jelly0 sits two steps of 1.5
		// to its left.
		Assert.Equal(-3, Find("jelly0").transform.position.x);
	}

	[Fact]
	public void ATapInARunJumpsOnceUntilALanding()
	{
		Launch();
		Play(Nothing, Jump);
		// Each spring gets an upward velocity of 17 from the tap.
		Assert.All(GameObject.FindGameObjectsWithTag("springs"), spring => Assert.Equal(17, spring.GetComponent<Rigidbody>().velocity.y));
		Assert.Equal(1, Count("[sound] jump"));
		Assert.Null(Find("jumpParticle(Clone)"));
		// "wait 0.2" is 6 frames. A second tap while airborne plays no second jump sound, though a
		// jumpParticle clone then appears.
		Play("wait 0.2", Jump);
		Assert.NotNull(Find("jumpParticle(Clone)"));
		Assert.Equal(1, Count("[sound] jump"));
	}

	[Fact]
	public void LandingOnANewPodScoresRaisesTheCameraAndSpawnsPodsAndWalls()
	{
		Launch();
		Play(Nothing, Jump, "land");
		Assert.Equal("1", Label("score"));
		Assert.Equal(1, PlayerPrefs.GetInt("score"));
		Assert.Equal("oldPodColl", Find("pod").tag);
		// 4.4 is the pod's 2.6 plus the camera's starting 1.8 above the start pod at 0. yPos holds
		// that target at once, and after 30 frames the camera itself has reached it.
		Assert.Equal(4.4f, Game.mainCamera.GetComponent<cameraFollow>().yPos, 3);
		Play("wait 1");
		Assert.True(Game.mainCamera.transform.position.y >= 4.4f);
		GameObject next = Game.mainCamera.GetComponent<spawnObjects>().lastPod;
		// The next pod stands 2.6 above the first, at 5.2.
		Assert.Equal(5.2f, next.transform.position.y, 3);
		Assert.Contains(next.GetComponent<Animator>().speed, gameManager.pod1AnimationSpeed.Concat(gameManager.pod2AnimationSpeed));
		Assert.Null(Find("walls(Clone)"));
		Play(Jump, "land", "wait 1", Jump, "land", "wait 1");
		Assert.Equal(15, Find("walls(Clone)").transform.position.y);
	}

	[Fact]
	public void LandingAgainOnTheStartPodOrAnOldPodScoresNothingButAllowsAJump()
	{
		Launch();
		// The first fall lands on StartPod and the second on the pod already scored. Neither adds
		// to the score, and the fourth jump sound afterwards shows each fall still allowed a jump.
		Play(Nothing, Jump, "fall", Jump, "land", "wait 1", Jump, "fall");
		Assert.Equal("1", Label("score"));
		Assert.Equal(4.4f, Game.mainCamera.GetComponent<cameraFollow>().yPos, 3);
		Play(Jump);
		Assert.Equal(4, Count("[sound] jump"));
	}

	[Fact]
	public void TouchingACoinAddsItsCoins()
	{
		Launch(coins: 5);
		Play(Nothing);
		// Coins appear at random, so landings go on, at most 300 of them, until one is in the
		// scene; "wait 0.8" is 24 frames.
		for (int i = 0; i < 300 && GameObject.FindGameObjectWithTag("coin") == null; i++) Play(Jump, "land", "wait 0.8");
		Play("coin");
		// One coin is worth 10, so 5 stored coins become 15.
		Assert.Equal(15, PlayerPrefs.GetInt("totalCoins"));
		Assert.Equal("15", Label("coins"));
		Assert.Null(GameObject.FindGameObjectWithTag("coin"));
		Assert.Equal(1, Count("[sound] coin"));
	}

	[Fact]
	public void TheRisingWaterEndsTheRunWithTheScoreAndTheBest()
	{
		Launch();
		Play(Nothing, "wait 1");
		Assert.Equal(-0.05f, Game.waterObject.transform.position.y, 1);
		Play(Jump, "land", "drown");
		Assert.False(EngineLoop.InScene(Cube));
		Assert.False(Game.mainCamera.GetComponent<cameraFollow>().cameraActive);
		Assert.Null(Find("gameMenu"));
		Assert.Equal("1", Label("gameOverScore"));
		Assert.Equal("1", Label("bestScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("highScore"));
		Assert.Equal(1, Count("[sound] death"));
	}

	[Fact]
	public void TheBestScoreIsStoredOnlyWhenBeaten()
	{
		PlayerPrefs.SetInt("highScore", 5);
		Launch();
		Play(Nothing, Jump, "land", "drown");
		Assert.Equal("1", Label("gameOverScore"));
		Assert.Equal("5", Label("bestScore"));
		Assert.Equal(5, PlayerPrefs.GetInt("highScore"));
	}

	[Fact]
	public void RetryLoadsTheSceneAgainAndTheFifthShowsTheInterstitial()
	{
		PlayerPrefs.SetInt("showAd", 3);
		Launch();
		Play(Nothing, "drown", "click retry");
		Assert.NotNull(Find("mainMenu"));
		// Each retry adds one to showAd: 3 becomes 4 with no ad, and at the next retry the
		// interstitial shows and the count restarts at 0.
		Assert.Equal(4, PlayerPrefs.GetInt("showAd"));
		Assert.Equal(0, Count(Interstitial));
		Play(Nothing, "drown", "click retry");
		Assert.Equal(1, Count(Interstitial));
		Assert.Equal(0, PlayerPrefs.GetInt("showAd"));
	}

	[Fact]
	public void SoundAndMusicTogglesMuteAndSwapTheirSprites()
	{
		Launch();
		UI ui = Game.mainCamera.GetComponent<UI>();
		Play("click sound");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.True(Game.waterObject.GetComponent<AudioSource>().mute);
		Assert.Same(ui.soundSprites[1], ui.soundBtn.GetComponent<Image>().sprite);
		Play("click music", "click sound");
		Assert.True(Game.mainCamera.GetComponent<AudioSource>().mute);
		Assert.Same(ui.musicSprites[1], ui.musicBtn.GetComponent<Image>().sprite);
		Assert.False(Game.waterObject.GetComponent<AudioSource>().mute);
		Assert.Same(ui.soundSprites[0], ui.soundBtn.GetComponent<Image>().sprite);
	}

	[Fact]
	public void RateOpensTheStorePage()
	{
		Launch();
		Play("click rate");
		Assert.Equal(1, Count("[browser] opens " + gameManager.rateUrl));
	}

	[Fact]
	public void TheLeaderboardGetsTheBestScoreWhenSignedIn()
	{
		PlayerPrefs.SetInt("highScore", 7);
		Launch();
		Play("click leader");
		Assert.Equal(1, Count("[play games] score 7 reported to YOUR_LEADERBOARD_ID"));
		Assert.Equal(1, Count("[play games] the leaderboard opens"));
	}

	[Fact]
	public void AfterAFailedSignInTheLeaderboardDoesNothingUntilAPause()
	{
		PlayGamesPlatform.signInFails = true;
		Launch();
		Play("click leader");
		Assert.DoesNotContain("[play games]", output.ToString());
		PlayGamesPlatform.signInFails = false;
		// The failing sign-in is switched off first; after the pause and a relaunch, leader opens
		// the board.
		Play("pause");
		Game.Launch();
		Play("click leader");
		Assert.Equal(1, Count("[play games] the leaderboard opens"));
	}
}
