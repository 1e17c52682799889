/*
 * Checks the rules under the feature tests by reaching into the game's scripts. Private methods
 * and fields are used through reflection, helper functions are called directly, and saved settings
 * go through the prefs store. Each test opens its own scene through Play, on a new settings
 * folder.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests
{
	[Fact]
	public void HurdleCountBandsFollowTheScoreAndKeepTheLastBandAbove15()
	{
		Play.StartPlay();
		GameController controller = Play.Get<GameController>("GameController");
		MethodInfo check = typeof(GameController).GetMethod("CheckMaxHurdlesOpen", BindingFlags.Instance | BindingFlags.NonPublic);
		// Each row gives a score, the expected minimum and the expected maximum of open hurdles,
		// applied in order on one controller. 0–3 gives 1–3, 4–6 gives 2–4, 7–9 gives 2–5, 10–12
		// gives 3–6, 13–16 gives 4–6, and then 2 and 40 both give 1–3.
		int[][] bands = { new[] { 0, 1, 3 }, new[] { 3, 1, 3 }, new[] { 4, 2, 4 }, new[] { 6, 2, 4 }, new[] { 7, 2, 5 }, new[] { 9, 2, 5 },
			new[] { 10, 3, 6 }, new[] { 12, 3, 6 }, new[] { 13, 4, 6 }, new[] { 15, 4, 6 }, new[] { 16, 4, 6 }, new[] { 2, 1, 3 }, new[] { 40, 1, 3 } };
		foreach (int[] band in bands)
		{
			Play.Field(controller, "m_score").SetValue(controller, band[0]);
			check.Invoke(controller, null);
			Assert.Equal(band[1], Play.Field(controller, "m_minimumHurdlesOpen").GetValue(controller));
			Assert.Equal(band[2], Play.Field(controller, "m_maximumHurdlesOpen").GetValue(controller));
		}
	}

	[Fact]
	public void RandomNumberStaysInsideItsInclusiveBounds()
	{
		// 400 draws from three values miss a given end with chance (2/3)^400, so seeing both ends
		// shows the upper bound is inclusive.
		int[] draws = Enumerable.Range(0, 400).Select(i => TGUnityUtilities.RandomNumber(2, 4)).ToArray();
		Assert.All(draws, d => Assert.InRange(d, 2, 4));
		Assert.Contains(2, draws);
		Assert.Contains(4, draws);
		Assert.Equal(3, TGUnityUtilities.RandomNumber(3, 3));
	}

	[Fact]
	public void TopTenInsertsAboveTheFirstLowerScoreOnlyOnce()
	{
		// Ten entries score 20 down to 11. Then 30 goes in at the top and pushes 11 off, so row 10
		// holds P8, and reading CurrentScore removes it.
		Play.Open("Leaderboard", () =>
		{
			for (int i = 0; i < 10; i++)
			{
				Prefs.SetString("TGHighScore" + i + "Name", "P" + i);
				Prefs.SetInt("TGHighScore" + i + "Score", 20 - i);
			}
			Prefs.SetInt("CurrentScore", 30);
		});
		Assert.Equal("30", Play.Text("Score1"));
		Assert.Equal("P8", Play.Text("Name10"));
		Assert.Null(Prefs.GetString("CurrentScore"));

		// If 30 had gone in again, row 10 would show 13; 12 shows it went in once. A 5, below
		// every entry, opens no name entry.
		Prefs.SetInt("CurrentScore", 5);
		Host.LoadScene("Leaderboard");
		Assert.Equal("12", Play.Text("Score10"));
		Assert.False(Host.Type("Ann"));
	}

	[Fact]
	public void CarouselSnapsToTheNearestTeamAndATieKeepsTheLowerIndex()
	{
		Play.Open("GamePlay");
		TeamSelectionController teams = Play.Get<TeamSelectionController>("TeamSelectionScreen");
		// The snap point lies between drags of -0.7 and -0.8: the first falls back to team 0, and
		// the second moves on to team 1.
		Host.Drag(Play.Named("TopScroller"), -0.7f);
		Assert.Equal(0f, teams.m_myTeams[0].transform.position.x, 3);
		Host.Drag(Play.Named("TopScroller"), -0.8f);
		Assert.Equal(0f, teams.m_myTeams[1].transform.position.x, 3);
		Assert.Equal("My Team : Blues", Play.Text("MyTeamName"));

		for (int i = 0; i < 3; i++)
		{
			// Teams at -0.75, 0.75 and 2.25 put teams 0 and 1 each 0.75 from centre, and
			// UpdateSelection keeps the lower index.
			teams.m_myTeams[i].transform.position = new Vector3(-0.75f + 1.5f * i, 2f, -2.2f);
		}
		typeof(TeamSelectionController).GetMethod("UpdateSelection", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(teams, null);
		Assert.Equal(0, teams.m_nearestMyTeamIndex);
		Assert.Equal("My Team : Reds", Play.Text("MyTeamName"));
	}

	[Fact]
	public void HighScoreIsKeptOnAnEqualScore()
	{
		// A score equal to HighScore is not a new best, so there is no celebration flag and no
		// fireworks.
		Play.StartPlay(() => Prefs.SetInt("HighScore", 3));
		Play.HitHurdle(3);
		Assert.Equal(3, Prefs.GetInt("HighScore"));
		Assert.False(Prefs.GetBool("ShowHighCelebration", false));
		Host.Wait(2.1f);
		Assert.Equal("Best: 3", Play.Text("GameOverBest"));
		Assert.Null(Play.Named("Fireworks"));
	}

	[Fact]
	public void ReplaySkipsTeamSelectionOnceAndTeamSelectionButtonShowsIt()
	{
		Play.StartPlay();
		Play.HitHurdle();
		Host.Wait(2.1f);
		// Replay restarts without the team screen, and play runs within 0.5 s. The next plain load
		// shows the screen again, so the flag acts once.
		Play.Tap("ReplayButton");
		Assert.Null(GameObject.Find("TeamSelectionScreen"));
		Host.Wait(0.5f);
		Assert.False(Play.Named("Ball").rigidbody2D.isKinematic);

		Host.LoadScene("GamePlay");
		Assert.NotNull(GameObject.Find("TeamSelectionScreen"));

		Play.StartPlay();
		Play.HitHurdle();
		Host.Wait(2.1f);
		Play.Tap("TeamSelectionButton");
		Assert.NotNull(GameObject.Find("TeamSelectionScreen"));
	}

	[Fact]
	public void AnimateOnceRangeNotStartingAtZeroPlaysOnePassAndHoldsItsLastFrame()
	{
		Play.Open("GamePlay");
		SpriteSheetAnimation animation = Play.Get<SpriteSheetAnimation>("Flag");
		Material flag = Play.Get<Renderer>("Flag").material;
		// Animation 1 starts on (0, 0), reaches (0.5, 0) by 0.3 s and stops there, switching
		// enableAnimation off.
		animation.SetAnimationIndex(1);
		animation.enableAnimation = true;
		Host.Wait(0.1f);
		Assert.Equal(new Vector2(0f, 0f), flag.mainTextureOffset);
		Host.Wait(0.2f);
		Assert.Equal(new Vector2(0.5f, 0f), flag.mainTextureOffset);
		Host.Wait(0.5f);
		Assert.Equal(new Vector2(0.5f, 0f), flag.mainTextureOffset);
		Assert.False(animation.enableAnimation);
	}

	[Fact]
	public void FullScreenAdStaysHiddenWithNoAdReadyAndEscapeClosesIt()
	{
		Play.Open("GamePlay");
		FullScreenAdController ad = Play.Get<FullScreenAdController>("FullScreenAd");
		TGCustomAds service = Play.Get<TGCustomAds>("TGCustomAds");
		// With no ad ready, ShowAds leaves the ad at -100 and not displaying. Once an ad is ready
		// it moves to 0, and Escape closes it through TGCustomAds.
		service.m_fullScreenAdsReady = false;
		ad.ShowAds(true);
		Assert.Equal(-100f, ad.transform.position.x);
		Assert.False(ad.m_bAdsDisplaying);

		service.m_fullScreenAdsReady = true;
		ad.ShowAds(true);
		Assert.Equal(0f, ad.transform.position.x);
		Host.Key(KeyCode.Escape);
		Assert.Equal(-100f, ad.transform.position.x);
		Assert.Contains("TGCustomAds: full-screen ad closed", Play.Log.ToString());
	}
}
