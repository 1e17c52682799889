/*
 * Builds a scene by name: Build picks a builder, and each builder creates objects through Make and
 * the helpers layered on it (Sprite, Box, Text, Button), then fills the scripts' public fields
 * with those objects, clips and textures. Every object joins the open scene as it is constructed,
 * so a tree meant only for copying is passed to Prefab, which takes it and its children out of the
 * scene and returns it for a prefab field. Each scene builder calls Camera first. The camera sits
 * at z -10, so a smaller z is nearer the viewer.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds each scene's objects in code, as the engine would load them from the scene files: names,
/// tags, colliders and the scripts' fields. Art is blank placeholders named after what they show.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Menu and MenuPlay share one layout. Any other unknown name builds nothing and returns false.
	/// </summary>
	public static bool Build(string name)
	{
		switch (name)
		{
		case "GamePlay":
			GamePlay();
			return true;
		case "Leaderboard":
			Leaderboard();
			return true;
		case "Menu":
		case "MenuPlay":
			Camera();
			GameObject menu = Make("Menu", 0f, 0f, 0f, null, "MenuController");
			menu.AddComponent<Renderer>().material.mainTexture = Texture("Menu");
			menu.AddComponent<MenuController>();
			// The overlay is built live here rather than as a prefab, so it shows at once over the
			// menu at z 0.
			HelpOverlay();
			return true;
		}
		return false;
	}

	static void GamePlay()
	{
		Camera();

		GameObject controllerGO = Make("GameController", 0f, 0f, 0f, null, "GameController");
		controllerGO.AddComponent<AudioSource>().clip = Clip("Music");
		GameController controller = controllerGO.AddComponent<GameController>();
		controller.m_buttonAudioClip = Clip("Button");
		controller.m_explosionAudioClip = Clip("Explosion");
		// A single overlay tree serves as both the rating and the pause prefab, so instantiating
		// either field copies the same help screen.
		controller.m_ratingScreenPrefab = Prefab(HelpOverlay());
		controller.m_pauseScreenPrefab = controller.m_ratingScreenPrefab;
		controller.m_gameOverScreenPrefab = Prefab(GameOverScreen());

		controller.m_topBorder = Box("TopBorder", 0f, 0f, null, "TopBorderHurdle", 8f, 0.5f);
		controller.m_bottomBorder = Box("BottomBorder", 0f, 0f, null, "BottomBorderHurdle", 8f, 1f);
		controller.m_leftBorder = Box("LeftBorder", 0f, 0f, null, "LeftBorder", 0.5f, 12f);
		controller.m_rightBorder = Box("RightBorder", 0f, 0f, null, "RightBorder", 0.5f, 12f);
		// Six hurdles per side, spaced 1.5 apart: y = -3.75 + 1.5i gives -3.75 for i = 0 and 3.75
		// for i = 5.
		controller.m_leftBorderHurdles = Enumerable.Range(0, 6).Select(i => Box("LeftHurdle" + (i + 1), 0f, -3.75f + 1.5f * i, null, "Hurdle", 0.2f, 0.8f)).ToArray();
		controller.m_rightBorderHurdles = Enumerable.Range(0, 6).Select(i => Box("RightHurdle" + (i + 1), 0f, -3.75f + 1.5f * i, null, "Hurdle", 0.2f, 0.8f)).ToArray();

		GameObject ball = Box("Ball", 0f, 0f, null, "Player", 0.3f, 0.3f);
		// The Rigidbody2D makes the ball a body that the physics step moves and tests against
		// other boxes.
		ball.AddComponent<Rigidbody2D>();
		Character character = ball.AddComponent<Character>();
		character.m_ballBounceAudioClip = Clip("Bounce");
		character.m_ballHitAudioClip = Clip("Hit");
		character.m_speed = 3f;
		controller.m_player = ball;

		controller.m_scoreTM = Text("Score", 0f, 4.5f, -1f, null, "");
		controller.m_bestScoreTM = Text("BestScore", 0f, 1f, -1f, null, "");
		// These buttons are not stored in any field, so they are reached by name. Their 3D box
		// colliders are what tap raycasts hit.
		Button("PlayButton", 0f, -2.3f, -1f, null);
		Button("PauseButton", 2.5f, 4.5f, -1f, null);

		GameObject pieces = Make("Pieces", 0f, 0f, 0f, null);
		// The four pieces get bodies but no BoxCollider2D, since Sprite adds none. They move under
		// physics but never report overlaps.
		controller.m_smallPieces = Enumerable.Range(1, 4).Select(i => Sprite("Piece" + i, 0f, 0f, 0f, pieces, "Piece")).ToArray();
		foreach (GameObject piece in controller.m_smallPieces)
		{
			piece.AddComponent<Rigidbody2D>();
		}

		string[] teams = { "Reds", "Blues", "Greens" };
		// The shirt sprites belong to no object. Their order, Reds, Blues, Greens, follows the
		// teams array, which also orders the team-selection sprites below.
		controller.m_teamTShirts = teams.Select(t => new Sprite { name = "Shirt " + t }).ToArray();
		controller.m_myTeamPlayers = new[] { Sprite("MyPlayer1", -2f, -4.4f, 1f, null, ""), Sprite("MyPlayer2", -1f, -4.4f, 1f, null, "") };
		controller.m_opponentTeamPlayers = new[] { Sprite("OpponentPlayer1", 1f, -4.4f, 1f, null, ""), Sprite("OpponentPlayer2", 2f, -4.4f, 1f, null, "") };

		GameObject teamScreen = Make("TeamSelectionScreen", 0f, 0f, -2f, null);
		TeamSelectionController teamSelection = teamScreen.AddComponent<TeamSelectionController>();
		teamSelection.m_buttonAudioClip = Clip("Button");
		// All three team sprites in a row share one point and carry the same object names in both
		// rows. A lookup by name alone finds the later-built row.
		teamSelection.m_myTeams = teams.Select(t => Sprite(t, 0f, 2f, -2.2f, teamScreen, "Team " + t)).ToArray();
		teamSelection.m_opponentTeams = teams.Select(t => Sprite(t, 0f, -1f, -2.2f, teamScreen, "Team " + t)).ToArray();
		teamSelection.m_myTeamName = Text("MyTeamName", 0f, 3.2f, -2.2f, teamScreen, "");
		teamSelection.m_opponentTeamName = Text("OpponentTeamName", 0f, 0.2f, -2.2f, teamScreen, "");
		// The scroller boxes are 6 by 1.2, centred on the two team rows at y 2 and -1. They sit at
		// z -2.5, in front of the team sprites at -2.2, which have no colliders.
		Make("TopScroller", 0f, 2f, -2.5f, teamScreen, "TopScroller").AddComponent<BoxCollider>().size = new Vector3(6f, 1.2f, 0.1f);
		Make("BottomScroller", 0f, -1f, -2.5f, teamScreen, "BottomScroller").AddComponent<BoxCollider>().size = new Vector3(6f, 1.2f, 0.1f);
		Button("NextButton", 0f, -3.2f, -2.5f, teamScreen);
		controller.m_TeamSelectionScreen = teamScreen;

		Make("TGCustomAds", 0f, 0f, 0f, null, "TGCustomAds").AddComponent<TGCustomAds>().m_appLinks = new[] { "https://example.com/apps/1", "https://example.com/apps/2" };
		GameObject ad = Make("FullScreenAd", 0f, 0f, -8f, null);
		// The ad image is a 5 by 7 button, much larger than the 1.2 by 0.6 default.
		ad.AddComponent<FullScreenAdController>().m_imageGO = Button("FullScreenAdImageButton", 0f, 0f, -8.2f, ad, 5f, 7f);
		Button("CloseButton", 2.5f, 4.5f, -8.5f, ad);

		Make("BackWork", 0f, 0f, 0f, null).AddComponent<BackWork>();
		GameObject flag = Make("Flag", -2f, 3.5f, 0.5f, null);
		flag.AddComponent<Renderer>();
		SpriteSheetAnimation animation = flag.AddComponent<SpriteSheetAnimation>();
		animation.material = new Material { name = "Atlas", mainTexture = new Texture2D(256, 128) { name = "Atlas" } };
		// BackWork resolves this path against the program's base directory.
		animation.atlasFilePath = "Atlas.txt";
		animation.imageFileName = new[] { "flag_0", "flag_1", "flag_2", "flag_3", "star_0", "star_1" };
		// The x and y of the two ranges, 0 to 3 and 4 to 5, line up with the four flag names and
		// the two star names.
		animation.m_animationIndexRanges = new[] { new Vector3(0f, 3f, 8f), new Vector3(4f, 5f, 4f) };
		animation.enableAnimation = true;
		animation.m_bAnimateOnce = true;
	}

	/// <summary>
	/// The screen is built in the scene; the caller makes it a prefab, which also takes every child
	/// listed here out of the scene.
	/// </summary>
	static GameObject GameOverScreen()
	{
		GameObject screen = Make("GameOverScreen", 0f, 0f, -4f, null);
		screen.AddComponent<Renderer>().material.mainTexture = Texture("GameOver");
		screen.AddComponent<AudioSource>();
		GameOverScreenController gameOver = screen.AddComponent<GameOverScreenController>();
		gameOver.m_FireworksAudioClip = Clip("Fireworks");
		gameOver.m_buttonAudioClip = Clip("Button");
		gameOver.m_currentScore = Text("GameOverScore", 0f, 2f, -4.5f, screen, "");
		gameOver.m_highScore = Text("GameOverBest", 0f, 1.2f, -4.5f, screen, "");
		// The fireworks sprite has no parent, so it becomes its own prefab rather than part of the
		// game-over tree.
		gameOver.m_fireworksParticleEffectPrefab = Prefab(Sprite("Fireworks", 0f, 0f, -4.8f, null, "Fireworks"));
		Button("ReplayButton", 0f, -0.2f, -4.5f, screen);
		Button("TeamSelectionButton", 0f, -1f, -4.5f, screen);
		Button("MenuButton", 0f, -1.8f, -4.5f, screen);
		Button("ShareButton", -1.5f, -3f, -4.5f, screen);
		Button("RateButton", 0f, -3f, -4.5f, screen);
		Button("GlobalScoreButton", 1.5f, -3f, -4.5f, screen);
		return screen;
	}

	static void Leaderboard()
	{
		Camera();
		GameObject board = Make("Leaderboard", 0f, 0f, 0f, null, "LeaderboardController");
		LeaderboardController leaderboard = board.AddComponent<LeaderboardController>();
		// Ten rows at y = 4.1 - 0.6i: row 1 sits at 3.5 and row 10 at -1.9. Names are at x -1 and
		// scores at x 2.
		leaderboard.m_names = Enumerable.Range(1, 10).Select(i => Text("Name" + i, -1f, 4.1f - 0.6f * i, -1f, board, "")).ToArray();
		leaderboard.m_scores = Enumerable.Range(1, 10).Select(i => Text("Score" + i, 2f, 4.1f - 0.6f * i, -1f, board, "")).ToArray();
		leaderboard.m_title = Text("Title", 0f, 4.4f, -1f, board, "Top Ten");
		leaderboard.m_buttonAudioClip = Clip("Button");
		leaderboard.m_gameOverSoundAudioClip = Clip("GameOver");
		leaderboard.m_ratingScreenPrefab = Prefab(HelpOverlay());
		Button("ReplayButton", -1.5f, -3.5f, -1f, board);
		Button("MenuButton", 0f, -3.5f, -1f, board);
		Button("ShareButton", 1.2f, -4.3f, -1f, board);
		Button("RateButton", -1.2f, -4.3f, -1f, board);
		leaderboard.m_globalScoreButton = Button("GlobalScoresButton", 0f, -4.3f, -1f, board);
	}

	// The help overlay, which also serves as the rating and pause screens.
	static GameObject HelpOverlay()
	{
		GameObject help = Make("HelpScreen", 0f, 0f, -6f, null);
		help.AddComponent<Renderer>().material.mainTexture = Texture("Help");
		help.AddComponent<HelpScreenController>().m_buttonAudioClip = Clip("Button");
		// At z -6.5 the close button is in front of the overlay at -6, so a tap on it reaches the
		// button first.
		Button("CloseButton", 2.4f, 4.4f, -6.5f, help);
		return help;
	}

	static void Camera()
	{
		// The MainCamera tag is how Camera.main finds this camera, and taps are mapped to the
		// screen through it.
		Make("Main Camera", 0f, 0f, -10f, null, "MainCamera").AddComponent<Camera>();
	}

	static GameObject Prefab(GameObject go)
	{
		// This removes the object and all its children from the scene. It returns the same object
		// so the call can sit inside an assignment.
		Host.MakePrefab(go);
		return go;
	}

	static GameObject Make(string name, float x, float y, float z, GameObject parent, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		// The parent is set before the position, so x, y, z are world coordinates. A child given z
		// -2.2 under a parent at -2 ends with local z -0.2.
		go.transform.parent = parent == null ? null : parent.transform;
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	static GameObject Sprite(string name, float x, float y, float z, GameObject parent, string sprite)
	{
		GameObject go = Make(name, x, y, z, parent);
		// The sprite takes the last argument as its name, which can differ from the object's name.
		go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
		return go;
	}

	static GameObject Box(string name, float x, float y, GameObject parent, string tag, float width, float height)
	{
		// A box always sits at z 0 with a sprite named after the object. The given tag replaces
		// the Untagged default that Sprite applied.
		GameObject go = Sprite(name, x, y, 0f, parent, name);
		go.tag = tag;
		go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return go;
	}

	static TextMesh Text(string name, float x, float y, float z, GameObject parent, string text)
	{
		GameObject go = Make(name, x, y, z, parent);
		// Without a renderer the text would not be listed by the screen command, which prints only
		// objects with an enabled renderer.
		go.AddComponent<Renderer>();
		TextMesh textMesh = go.AddComponent<TextMesh>();
		textMesh.text = text;
		return textMesh;
	}

	static GameObject Button(string name, float x, float y, float z, GameObject parent, float width = 1.2f, float height = 0.6f)
	{
		GameObject go = Make(name, x, y, z, parent, "Button");
		go.AddComponent<Renderer>().material.mainTexture = Texture(name);
		ButtonState state = go.AddComponent<ButtonState>();
		// The normal texture is read back from the renderer just set. The pressed one is a second
		// texture named with " pressed" appended.
		state.m_texture1 = go.renderer.material.mainTexture;
		state.m_texture2 = Texture(name + " pressed");
		// The collider is only 0.1 deep, so a tap hits it at the face nearest the camera.
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 0.1f);
		return go;
	}

	static Texture Texture(string name)
	{
		return new Texture2D(1, 1) { name = name };
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}
}
