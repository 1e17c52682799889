/*
 * Drives each player-facing feature end to end. Every test starts a scene through Play, which
 * gives it a new settings folder and runs the prefs callback before the load. Frames are then
 * advanced through Host, and the test checks positions, texts, saved settings and the console
 * lines of the stub services captured in Play.Log. Scene objects are found only by name, so
 * renaming one in the scenes breaks these tests.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// One test for each job the game offers, each through the example's scenes.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Counts how many of the six hurdles on one side sit within 0.01 of openX. For example, with
	/// LeftHurdle2 and LeftHurdle5 at x -2.8, Open("Left", -2.8f) is 2.
	/// </summary>
	static int Open(string side, float openX)
	{
		return Enumerable.Range(1, 6).Count(i => Math.Abs(Play.Named(side + "Hurdle" + i).transform.position.x - openX) < 0.01f);
	}

	/// <summary>
	/// Steps frames until the condition holds, giving up after 300. The final assert makes a
	/// timeout fail the test rather than pass unnoticed.
	/// </summary>
	static void WaitFor(Func<bool> condition)
	{
		for (int i = 0; i < 300 && !condition(); i++)
		{
			Host.Frame();
		}
		Assert.True(condition());
	}

	[Fact]
	public void RoundOfPlay()
	{
		// With MyTeamIndex 2 saved, my players wear Greens. No OpponentTeamIndex is saved, and the
		// opponent shows Reds. HighScore 7 is above any score reached here, so the best must stay
		// 7.
		Play.StartPlay(() => { Prefs.SetInt("HighScore", 7); Prefs.SetInt("MyTeamIndex", 2); });
		Assert.Equal(-3.25f, Play.Named("LeftBorder").transform.position.x, 2);
		// At the start no hurdle on either side is at its open x.
		Assert.Equal(0, Open("Left", -2.8f) + Open("Right", 2.8f));
		Assert.Equal("Shirt Greens", Play.Get<SpriteRenderer>("MyPlayer1").sprite.name);
		Assert.Equal("Shirt Reds", Play.Get<SpriteRenderer>("OpponentPlayer1").sprite.name);
		GameObject ball = Play.Named("Ball");
		GameController controller = Play.Get<GameController>("GameController");
		controller.WorkOnBackgroundSounds();

		// The ball runs right into the right wall; hurdles slide in on the left.
		WaitFor(() => Play.Text("Score") == "Score: 1");
		// 0.4 s after the first point, one to three left hurdles have come in and none on the
		// right.
		Host.Wait(0.4f);
		Assert.InRange(Open("Left", -2.8f), 1, 3);
		Assert.Equal(0, Open("Right", 2.8f));

		// Touching the left wall between hurdles opens the right side and closes the left 0.3 s later.
		int leftOpen = Open("Left", -2.8f);
		// The ball is moved beside the left wall and stopped, so the next point comes from that
		// side.
		ball.transform.position = new Vector3(-2.75f, -3f, 0f);
		ball.rigidbody2D.velocity = Vector2.zero;
		WaitFor(() => Play.Text("Score") == "Score: 2");
		Host.Wait(0.1f);
		// 0.1 s is still within the 0.3 s delay, so the left count is unchanged. By 0.7 s after
		// the point the left has closed.
		Assert.Equal(leftOpen, Open("Left", -2.8f));
		Host.Wait(0.6f);
		Assert.Equal(0, Open("Left", -2.8f));
		Assert.InRange(Open("Right", 2.8f), 1, 3);

		// The ball runs into an open hurdle.
		GameObject hurdle = Enumerable.Range(1, 6).Select(i => Play.Named("RightHurdle" + i)).First(h => h.transform.position.x < 3f);
		// Set 0.3 to the hurdle's left and at rest, the ball meets it within the 0.1 s wait.
		ball.transform.position = hurdle.transform.position - new Vector3(0.3f, 0f, 0f);
		ball.rigidbody2D.velocity = Vector2.zero;
		Host.Wait(0.1f);
		Assert.False(ball.activeInHierarchy);
		Assert.True(Play.Named("Piece1").activeInHierarchy);
		Assert.False(controller.audio.isPlaying);
		// The score of 2 is saved, but HighScore keeps 7 because 2 does not beat it.
		Assert.Equal(2, Prefs.GetInt("Score"));
		Assert.Equal(7, Prefs.GetInt("HighScore"));
		// The game-over screen appears between 0.1 and 2.1 s after the hit.
		Assert.Null(Play.Named("GameOverScreen"));
		Host.Wait(2f);
		Assert.NotNull(Play.Named("GameOverScreen"));
	}

	[Fact]
	public void TeamSelection()
	{
		Play.Open("GamePlay");
		// Drags of -1.4 and -3.1 on the two carousels land on Blues and Greens. Across the tests,
		// index 0 pairs with Reds, 1 with Blues and 2 with Greens.
		Host.Drag(Play.Named("TopScroller"), -1.4f);
		Host.Drag(Play.Named("BottomScroller"), -3.1f);
		Assert.Equal("My Team : Blues", Play.Text("MyTeamName"));
		Assert.Equal("Opponent : Greens", Play.Text("OpponentTeamName"));
		TeamSelectionController teams = Play.Get<TeamSelectionController>("TeamSelectionScreen");
		// The chosen team is centred at x 0 and drawn white, and the others are grey.
		Assert.Equal(0f, teams.m_myTeams[1].transform.position.x, 3);
		Assert.Equal(Color.white, teams.m_myTeams[1].GetComponent<SpriteRenderer>().color);
		Assert.Equal(Color.grey, teams.m_myTeams[0].GetComponent<SpriteRenderer>().color);

		Play.Tap("NextButton");
		Assert.Null(Play.Named("TeamSelectionScreen"));
		Assert.Equal(1, Prefs.GetInt("MyTeamIndex"));
		Assert.Equal(2, Prefs.GetInt("OpponentTeamIndex"));
		// Right after Next the shirts still show Reds. They change to the chosen team within 0.4
		// s.
		Assert.Equal("Shirt Reds", Play.Get<SpriteRenderer>("MyPlayer1").sprite.name);
		Host.Wait(0.4f);
		Assert.Equal("Shirt Blues", Play.Get<SpriteRenderer>("MyPlayer1").sprite.name);
		Assert.Equal("Shirt Greens", Play.Get<SpriteRenderer>("OpponentPlayer2").sprite.name);
		// A non-kinematic ball means play has started.
		Assert.False(Play.Named("Ball").rigidbody2D.isKinematic);
	}

	[Fact]
	public void Pause()
	{
		Play.StartPlay();
		Rigidbody2D ball = Play.Named("Ball").rigidbody2D;
		// The Menu key pauses by making the ball kinematic and shows help, and Escape resumes.
		Host.Key(KeyCode.Menu);
		Assert.True(ball.isKinematic);
		Assert.NotNull(Play.Named("HelpScreen"));
		Host.Key(KeyCode.Escape);
		Assert.False(ball.isKinematic);

		Play.Tap("PauseButton");
		Vector3 paused = ball.transform.position;
		// While paused, the ball's y stays fixed over 0.5 s. After CloseButton it moves again
		// within 0.2 s.
		Host.Wait(0.5f);
		Assert.True(ball.isKinematic);
		Assert.Equal(paused.y, ball.transform.position.y);
		Play.Tap("CloseButton");
		Host.Wait(0.2f);
		Assert.Null(Play.Named("HelpScreen"));
		Assert.NotEqual(paused.y, ball.transform.position.y);
	}

	[Fact]
	public void GameOver()
	{
		// With HighScore 0, a game over at 4 is a new best, so Best shows 4 and fireworks appear
		// by 3.1 s.
		Play.StartPlay(() => Prefs.SetInt("HighScore", 0));
		Play.HitHurdle(4);
		Host.Wait(3.1f);
		Assert.Equal("Score: 4", Play.Text("GameOverScore"));
		Assert.Equal("Best: 4", Play.Text("GameOverBest"));
		// These lines come from the Utilities stub. Its PostScore keeps the best per board, which
		// ShowLeaderBoard later reports as best 4.
		Assert.Contains("post score 4 to leaderboard 0", Play.Log.ToString());
		Assert.Contains("HZInterstitialAd: interstitial", Play.Log.ToString());
		Assert.NotNull(Play.Named("Fireworks"));

		Play.Tap("ShareButton");
		Play.Tap("RateButton");
		Play.Tap("GlobalScoreButton");
		Assert.Contains("Utilities: share", Play.Log.ToString());
		Assert.Contains("rating page", Play.Log.ToString());
		Assert.Contains("show leaderboard 0, best 4", Play.Log.ToString());
		Play.Tap("MenuButton");
		Assert.NotNull(GameObject.FindGameObjectWithTag("MenuController"));
	}

	[Fact]
	public void LocalTopTen()
	{
		// Two entries are saved, scoring 9 and 5. The new 5 from the hit ties Cy's and goes below
		// it, leaving 0 in the fourth row.
		Play.StartPlay(() =>
		{
			Prefs.SetString("TGHighScore0Name", "Bo");
			Prefs.SetInt("TGHighScore0Score", 9);
			Prefs.SetString("TGHighScore1Name", "Cy");
			Prefs.SetInt("TGHighScore1Score", 5);
		});
		Play.HitHurdle(5);
		// Rows appear one at a time: only row 1 after one frame, and all ten after 1.5 s.
		Host.LoadScene("Leaderboard");
		Host.Frame();
		Assert.True(Play.Get<Renderer>("Name1").enabled);
		Assert.False(Play.Get<Renderer>("Name2").enabled);
		Host.Wait(1.5f);
		Assert.True(Play.Get<Renderer>("Name10").enabled);
		Assert.Equal(new[] { "9", "5", "5", "0" }, Enumerable.Range(1, 4).Select(i => Play.Text("Score" + i)));

		// Type returns true when a name entry is open. The typed name fills row 3 and is saved
		// with its score in slot 2, since slots count from 0.
		Assert.True(Host.Type("Ann"));
		Assert.Equal("Ann", Play.Text("Name3"));
		Assert.Equal("Ann", Prefs.GetString("TGHighScore2Name"));
		Assert.Equal(5, Prefs.GetInt("TGHighScore2Score"));
		// The new row's alpha changes from frame to frame.
		float alpha = Play.Get<Renderer>("Name3").material.color.a;
		Host.Frame();
		Assert.NotEqual(alpha, Play.Get<Renderer>("Name3").material.color.a);

		// Escape hides the rows, and CloseButton brings them back.
		Host.Key(KeyCode.Escape);
		Assert.False(Play.Get<Renderer>("Name1").enabled);
		Play.Tap("CloseButton");
		Assert.True(Play.Get<Renderer>("Name1").enabled);
		Host.Wait(0.2f);
		Play.Tap("ShareButton");
		// The share text carries 9, the top score on the board.
		Assert.Contains("I Scored :9 points", Play.Log.ToString());
		Play.Tap("MenuButton");
		Assert.NotNull(GameObject.FindGameObjectWithTag("MenuController"));
	}

	[Fact]
	public void HelpOverlay()
	{
		// In the Menu scene, CloseButton shows help without pausing and removes it within 0.1 s.
		// In MenuPlay, Escape neither pauses nor shows help.
		Play.Open("Menu");
		MenuController menu = Play.Get<MenuController>("Menu");
		Play.Tap("CloseButton");
		Assert.False(menu.m_bPause);
		Assert.NotNull(Play.Named("HelpScreen"));
		Host.Wait(0.1f);
		Assert.Null(Play.Named("HelpScreen"));

		Play.Open("MenuPlay");
		menu = Play.Get<MenuController>("Menu");
		Host.Key(KeyCode.Escape);
		Assert.False(menu.m_bPause);
		Assert.Null(Play.Named("HelpScreen"));
	}

	[Fact]
	public void FullScreenAd()
	{
		Play.StartPlay();
		Play.HitHurdle();
		Host.Wait(2.1f);
		FullScreenAdController ad = Play.Get<FullScreenAdController>("FullScreenAd");
		// Showing the ad uses the first cached link while the service already holds the second, so
		// each ad shown caches the next one in turn. At x 0 the ad is in view, and at -100 it is
		// hidden.
		ad.ShowAds(true);
		Assert.Equal(0f, ad.transform.position.x);
		Assert.Equal("Ad for https://example.com/apps/1", Play.Get<Renderer>("FullScreenAdImageButton").material.mainTexture.name);
		Assert.Equal("https://example.com/apps/2", Play.Get<TGCustomAds>("TGCustomAds").m_appForFullScreenAd.m_applink);

		// Tapping the image opens its link, tells TGCustomAds it closed and moves the ad back to
		// -100, leaving the game-over screen.
		Play.Tap("FullScreenAdImageButton");
		Assert.Equal(-100f, ad.transform.position.x);
		Assert.Contains("Utilities: open https://example.com/apps/1", Play.Log.ToString());
		Assert.Contains("TGCustomAds: full-screen ad closed", Play.Log.ToString());
		Assert.NotNull(Play.Named("GameOverScreen"));
	}

	[Fact]
	public void SpriteSheetAnimation()
	{
		Play.Open("GamePlay");
		Material flag = Play.Get<Renderer>("Flag").material;
		// The flag starts at offset (0, 0.5) with cells a quarter wide and half high. Stepping
		// once every 0.2 s moves x to 0.25 at 0.2 s and to 0.75 at 0.6 s, where it then stays.
		Assert.Equal(new Vector2(0f, 0.5f), flag.mainTextureOffset);
		Assert.Equal(new Vector2(0.25f, 0.5f), flag.mainTextureScale);
		Host.Wait(0.2f);
		Assert.Equal(0.25f, flag.mainTextureOffset.x);
		Host.Wait(0.4f);
		Assert.Equal(0.75f, flag.mainTextureOffset.x);
		Host.Wait(1f);
		Assert.Equal(0.75f, flag.mainTextureOffset.x);

		// ChangeToImageIndex(5) sets both the offset and the cell size, here (0.5, 0) and half by
		// half.
		Play.Get<SpriteSheetAnimation>("Flag").ChangeToImageIndex(5);
		Assert.Equal(new Vector2(0.5f, 0f), flag.mainTextureOffset);
		Assert.Equal(new Vector2(0.5f, 0.5f), flag.mainTextureScale);
	}

	[Fact]
	public void SoundSetting()
	{
		// SoundEnabled is read on each WorkOnBackgroundSounds call, so a change made mid-scene
		// takes effect on the next call. With it off nothing plays and no "Sound:" line is logged.
		Play.StartPlay(() => Prefs.SetBool("SoundEnabled", false));
		GameController controller = Play.Get<GameController>("GameController");
		controller.WorkOnBackgroundSounds();
		Play.Tap("PauseButton");
		Assert.False(controller.audio.isPlaying);
		Assert.DoesNotContain("Sound:", Play.Log.ToString());

		Prefs.SetBool("SoundEnabled", true);
		controller.WorkOnBackgroundSounds();
		Assert.True(controller.audio.isPlaying);
		Assert.Contains("Sound: Music", Play.Log.ToString());
		Prefs.SetBool("SoundEnabled", false);
		controller.WorkOnBackgroundSounds();
		Assert.False(controller.audio.isPlaying);
	}
}
