/*
 * Runs one round of the game. Start fits the borders and hurdles to the camera's edges and either
 * shows the team screen or, when the saved replay flag is set, starts play directly. Each border
 * touch from Character raises the score, closes the open hurdles on the touched side and opens a
 * random set on the opposite side. The two open lists are shared between TouchedBorder, which
 * fills them, and the animation coroutines, which move and later clear them. A hurdle hit ends the
 * game, saves the scores and shows the game-over screen. Button taps pause or start play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour, LevelInfo 
{
	public AudioClip 	m_buttonAudioClip;
	public AudioClip	m_explosionAudioClip;

	public GameObject 	m_ratingScreenPrefab;
	public GameObject	m_ratingScreenWithoutAdsPrefab;
	public GameObject	m_pauseScreenPrefab;

	public GameObject 	m_topBorder;
	public GameObject 	m_bottomBorder;
	public GameObject 	m_leftBorder;
	public GameObject 	m_rightBorder;

	public GameObject 	m_player;
	public GameObject[]	m_leftBorderHurdles;
	public GameObject[]	m_rightBorderHurdles;

	public TextMesh		m_scoreTM;
	public TextMesh		m_bestScoreTM;

	public GameObject 	m_gameOverScreenPrefab;
	
	public GameObject[]	m_smallPieces;

	public GameObject[]	m_myTeamPlayers;
	public GameObject[]	m_opponentTeamPlayers;

	public Sprite[]		m_teamTShirts;
	
	public GameObject	m_TeamSelectionScreen;

	/// <summary>
	/// Input is ignored while either m_bPause or m_bGameOver is set. Start sets m_bPause, and only
	/// resuming or starting playback clears it.
	/// </summary>
	private bool		m_bPause		= false;
	private bool		m_bGameOver		= false;
	private int			m_score			= 0;

	/// <summary>
	/// These lists hold the hurdles currently opened on each side. The matching close coroutine
	/// clears a list once its hurdles are back outside.
	/// </summary>
	private List<GameObject>	m_leftBorderHurdlesOpen		= new List<GameObject>();
	private List<GameObject>	m_rightBorderHurdlesOpen	= new List<GameObject>();

	private List<int>			m_selectedIndexes		= new List<int>();
	private List<int>			m_availableIndexes		= new List<int>();

	private float				m_leftHurdleOpenPos;
	private float				m_leftHurdleClosePos;

	private float				m_rightHurdleOpenPos;
	private float				m_rightHurdleClosePos;

	/// <summary>
	/// These are the bounds passed to TGUnityUtilities.RandomNumber for how many hurdles open per
	/// border touch. CheckMaxHurdlesOpen widens them as the score grows.
	/// </summary>
	private int 				m_minimumHurdlesOpen = 1;
	private int			 		m_maximumHurdlesOpen = 3;

	private GameObject			m_smallPiecesParent;

	private int					m_myTeamIndex;
	private int					m_opponentTeamIndex;
	
	/// <summary>
	/// This stays true until DelayedStartPlayBack runs, so resuming from a pause cannot launch the
	/// ball before play has started.
	/// </summary>
	private bool				m_TeamScreen = true;

	// Use this for initialization
	void Start () 
	{
		Application.targetFrameRate = 60;

		// These are the world positions of the screen's top corners at z 0. Every border and
		// hurdle position below is an offset from them.
		Vector3 upperRight 	= Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, 0f));
		Vector3 upperLeft 	= Camera.main.ScreenToWorldPoint(new Vector3(0f, Camera.main.pixelHeight, 0f));

		m_topBorder.transform.position		= new Vector3(0f, upperRight.y + 0.05f, -0.1f);
		// The bottom border mirrors the top y, which places it correctly only while the camera is
		// centered on y 0.
		m_bottomBorder.transform.position	= new Vector3(0f, -upperRight.y - 0.35f, -0.1f);

		m_leftBorder.transform.position		= new Vector3(upperLeft.x - 0.25f, 0f, -0.1f);
		m_rightBorder.transform.position	= new Vector3(upperRight.x + 0.25f, 0f, -0.1f);

		m_scoreTM.transform.position		= new Vector3(upperLeft.x + 0.23f, m_scoreTM.transform.position.y, m_scoreTM.transform.position.z);

		m_scoreTM.text = "Score: " + m_score;

		// Open hurdles sit 0.20 inside the screen edge, and closed ones sit 0.45 outside it. Every
		// hurdle starts closed.
		m_leftHurdleOpenPos	= (upperLeft.x + 0.20f);
		m_rightHurdleOpenPos = (upperRight.x - 0.20f);

		m_leftHurdleClosePos = (upperLeft.x - 0.45f);
		m_rightHurdleClosePos = (upperRight.x + 0.45f);

		for (int i=0; i < m_leftBorderHurdles.Length; i++)
		{
			GameObject hurdle = m_leftBorderHurdles[i];

			hurdle.transform.position = new Vector3(m_leftHurdleClosePos, hurdle.transform.position.y, 0f);
		}

		for (int i=0; i < m_rightBorderHurdles.Length; i++)
		{
			GameObject hurdle = m_rightBorderHurdles[i];
			
			hurdle.transform.position = new Vector3(m_rightHurdleClosePos, hurdle.transform.position.y, 0f);
		}

		// The pieces share one parent, which stays hidden until CollidedWithHurdle moves it to the
		// ball.
		m_smallPiecesParent = m_smallPieces[0].transform.parent.gameObject;
		m_smallPiecesParent.SetActive(false);

		m_myTeamIndex = PreviewLabs.PlayerPrefs.GetInt("MyTeamIndex", 0);
		m_opponentTeamIndex = PreviewLabs.PlayerPrefs.GetInt("OpponentTeamIndex", 0);

		for (int i=0; i < m_myTeamPlayers.Length; i++)
		{
			// The saved team indexes must be valid positions in m_teamTShirts.
			m_myTeamPlayers[i].GetComponent<SpriteRenderer>().sprite = m_teamTShirts[m_myTeamIndex];
		}
		for (int i=0; i < m_opponentTeamPlayers.Length; i++)
		{
			m_opponentTeamPlayers[i].GetComponent<SpriteRenderer>().sprite = m_teamTShirts[m_opponentTeamIndex];
		}

		m_bestScoreTM.text = "Best: " + PreviewLabs.PlayerPrefs.GetInt("HighScore", 0);

		m_bPause = true;

		int iReplay = PreviewLabs.PlayerPrefs.GetInt("replay", 0);

		// The replay flag is reset and flushed at once, so it only affects this one load.
		PreviewLabs.PlayerPrefs.SetInt("replay", 0);
		PreviewLabs.PlayerPrefs.Flush();

		if (iReplay == 1)
		{
			m_TeamSelectionScreen.SetActive(false);

			m_bPause = false;

			// Together with StartPlayBack's own 0.2 s delay, the ball is enabled about 0.4 s after
			// Start.
			Invoke ("StartPlayBack", 0.2f);
		}
		else
		{
			m_TeamSelectionScreen.SetActive(true);

		}
	}

	void CheckMaxHurdlesOpen()
	{
		// Scores only rise, so above 15 no branch matches and the 4 to 6 range set at 13 to 15
		// stays. A score of 7, for example, gives 2 to 5.
		if (m_score <= 3)
		{
			m_minimumHurdlesOpen = 1;
			m_maximumHurdlesOpen = 3;
		}
		else if (m_score > 3 && m_score <= 6)
		{
			m_minimumHurdlesOpen = 2;
			m_maximumHurdlesOpen = 4;
		}
		else if (m_score > 6 && m_score <= 9)
		{
			m_minimumHurdlesOpen = 2;
			m_maximumHurdlesOpen = 5;
		}
		else if (m_score > 9 && m_score <= 12) 
		{
			m_minimumHurdlesOpen = 3;
			m_maximumHurdlesOpen = 6;
		}
		else if (m_score > 12 && m_score <= 15)
		{
			m_minimumHurdlesOpen = 4;
			m_maximumHurdlesOpen = 6;
		}
	}

	public void TouchedBorder(int borderType, Vector2 position)
	{
		m_score++;

		m_scoreTM.text = "Score: " + m_score;

		CheckMaxHurdlesOpen();

		// Indexes are counted from the left array but also index the right one, so both arrays
		// need at least that many hurdles. The drawn count must not exceed this number of indexes.
		m_availableIndexes.Clear();

		for (int i=0; i < m_leftBorderHurdles.Length; i++)
		{
			m_availableIndexes.Add(i);
		}

		if (borderType == 1)
		{
			// Touching the left border closes the left hurdles, opened by the previous right
			// touch, and opens new ones on the right, where the ball is now heading.
			StartCoroutine("AnimateLeftBorderHurdlesClose");

			m_rightBorderHurdlesOpen.Clear();

			int iNumberOfHurdles = TGUnityUtilities.RandomNumber(m_minimumHurdlesOpen, m_maximumHurdlesOpen);

			while (iNumberOfHurdles > 0)
			{
				// Each picked index is removed from the pool, so no hurdle is chosen twice in one
				// touch.
				int iRandomIndex = TGUnityUtilities.RandomNumber(0, m_availableIndexes.Count - 1);

				int iIndex = m_availableIndexes[iRandomIndex];

				m_availableIndexes.RemoveAt(iRandomIndex);

				GameObject hurdle = m_rightBorderHurdles[iIndex];

				m_rightBorderHurdlesOpen.Add(hurdle);

				iNumberOfHurdles--;
			}

			StartCoroutine("AnimateRightBorderHurdlesOpen");
		}
		else
		{
			StartCoroutine("AnimateRightBorderHurdlesClose");

			m_leftBorderHurdlesOpen.Clear();

			int iNumberOfHurdles = TGUnityUtilities.RandomNumber(m_minimumHurdlesOpen, m_maximumHurdlesOpen);
			
			while (iNumberOfHurdles > 0)
			{
				int iRandomIndex = TGUnityUtilities.RandomNumber(0, m_availableIndexes.Count - 1);
				
				int iIndex = m_availableIndexes[iRandomIndex];
				
				m_availableIndexes.RemoveAt(iRandomIndex);
				
				GameObject hurdle = m_leftBorderHurdles[iIndex];
				
				m_leftBorderHurdlesOpen.Add(hurdle);
				
				iNumberOfHurdles--;
			}
			
			StartCoroutine("AnimateLeftBorderHurdlesOpen");
		}
	}

	IEnumerator AnimateRightBorderHurdlesClose()
	{
		// The close waits 0.3 s before reading the list and moving anything, while the open
		// coroutine starts at once.
		yield return new WaitForSeconds(0.3f);

		if (m_rightBorderHurdlesOpen.Count > 0)
		{

			// The start x comes from the first hurdle only, and each hurdle keeps its own y.
			Vector3 sourcePos = m_rightBorderHurdlesOpen[0].transform.position;
			Vector3 targetPos = new Vector3(m_rightHurdleClosePos, sourcePos.y, sourcePos.z);
			
			float startTime = Time.time;
			float totalTime = 0.3f;
			
			while(true)
			{
				// Step is elapsed time over 0.3 s, so at 0.15 s each hurdle is halfway to
				// targetPos. Ticks come every 0.05 s.
				float step = (Time.time - startTime) / totalTime;
				
				if (step > 1f)
				{
					break;
				}
				
				for (int i=0; i < m_rightBorderHurdlesOpen.Count; i++)
				{
					GameObject hurdle = m_rightBorderHurdlesOpen[i];
					
					sourcePos.y = hurdle.transform.position.y;
					targetPos.y = hurdle.transform.position.y;
					
					hurdle.transform.position = Vector3.Lerp(sourcePos, targetPos, step);
				}
				
				yield return new WaitForSeconds(0.05f);
			}
			
			// The loop exits once step passes 1, so this snaps every hurdle exactly onto the
			// target x.
			for (int i=0; i < m_rightBorderHurdlesOpen.Count; i++)
			{
				GameObject hurdle = m_rightBorderHurdlesOpen[i];
				
				targetPos.y = hurdle.transform.position.y;
				
				hurdle.transform.position = targetPos;
			}
		}

		m_rightBorderHurdlesOpen.Clear();
	}

	/// <summary>
	/// Mirrors the close coroutine without the delay, and keeps the list afterwards so the next
	/// opposite-side touch can close these hurdles.
	/// </summary>
	IEnumerator AnimateRightBorderHurdlesOpen()
	{
		if (m_rightBorderHurdlesOpen.Count > 0)
		{
			
			Vector3 sourcePos = m_rightBorderHurdlesOpen[0].transform.position;
			Vector3 targetPos = new Vector3(m_rightHurdleOpenPos, sourcePos.y, sourcePos.z);
			
			float startTime = Time.time;
			float totalTime = 0.3f;
			
			while(true)
			{
				float step = (Time.time - startTime) / totalTime;
				
				if (step > 1f)
				{
					break;
				}
				
				for (int i=0; i < m_rightBorderHurdlesOpen.Count; i++)
				{
					GameObject hurdle = m_rightBorderHurdlesOpen[i];

					sourcePos.y = hurdle.transform.position.y;
					targetPos.y = hurdle.transform.position.y;
					
					hurdle.transform.position = Vector3.Lerp(sourcePos, targetPos, step);
				}
				
				yield return new WaitForSeconds(0.05f);
			}
			
			for (int i=0; i < m_rightBorderHurdlesOpen.Count; i++)
			{
				GameObject hurdle = m_rightBorderHurdlesOpen[i];
				
				targetPos.y = hurdle.transform.position.y;
				
				hurdle.transform.position = targetPos;
			}
		}
	}

	IEnumerator AnimateLeftBorderHurdlesClose()
	{
		yield return new WaitForSeconds(0.3f);

		if (m_leftBorderHurdlesOpen.Count > 0)
		{
			
			Vector3 sourcePos = m_leftBorderHurdlesOpen[0].transform.position;
			Vector3 targetPos = new Vector3(m_leftHurdleClosePos, sourcePos.y, sourcePos.z);
			
			float startTime = Time.time;
			float totalTime = 0.3f;
			
			while(true)
			{
				float step = (Time.time - startTime) / totalTime;
				
				if (step > 1f)
				{
					break;
				}
				
				for (int i=0; i < m_leftBorderHurdlesOpen.Count; i++)
				{
					GameObject hurdle = m_leftBorderHurdlesOpen[i];
					
					sourcePos.y = hurdle.transform.position.y;
					targetPos.y = hurdle.transform.position.y;
					
					hurdle.transform.position = Vector3.Lerp(sourcePos, targetPos, step);
				}
				
				yield return new WaitForSeconds(0.05f);
			}
			
			for (int i=0; i < m_leftBorderHurdlesOpen.Count; i++)
			{
				GameObject hurdle = m_leftBorderHurdlesOpen[i];
				
				targetPos.y = hurdle.transform.position.y;
				
				hurdle.transform.position = targetPos;
			}
		}

		m_leftBorderHurdlesOpen.Clear();
	}

	IEnumerator AnimateLeftBorderHurdlesOpen()
	{
		if (m_leftBorderHurdlesOpen.Count > 0)
		{
			
			Vector3 sourcePos = m_leftBorderHurdlesOpen[0].transform.position;
			Vector3 targetPos = new Vector3(m_leftHurdleOpenPos, sourcePos.y, sourcePos.z);
			
			float startTime = Time.time;
			float totalTime = 0.3f;
			
			while(true)
			{
				float step = (Time.time - startTime) / totalTime;
				
				if (step > 1f)
				{
					break;
				}
				
				for (int i=0; i < m_leftBorderHurdlesOpen.Count; i++)
				{
					GameObject hurdle = m_leftBorderHurdlesOpen[i];
					
					sourcePos.y = hurdle.transform.position.y;
					targetPos.y = hurdle.transform.position.y;
					
					hurdle.transform.position = Vector3.Lerp(sourcePos, targetPos, step);
				}
				
				yield return new WaitForSeconds(0.05f);
			}
			
			for (int i=0; i < m_leftBorderHurdlesOpen.Count; i++)
			{
				GameObject hurdle = m_leftBorderHurdlesOpen[i];
				
				targetPos.y = hurdle.transform.position.y;
				
				hurdle.transform.position = targetPos;
			}
		}
	}

	public void CollidedWithHurdle(GameObject character, int type)
	{
		// Only the first hurdle hit counts, since the ball can still touch other hurdles before it
		// is hidden.
		if (m_bGameOver)
		{
			return;
		}

		m_bGameOver = true;
		character.SetActive(false);

		m_smallPiecesParent.transform.position = character.transform.position;

		m_smallPiecesParent.SetActive(true);

		// 1. left top, 2. right top, 3. left bottom, 4. right bottom

		Vector2 force = Vector2.zero;

		// Character only sends 1 or 2. Type 1 comes when the ball moves toward positive x, and its
		// forces throw the pieces back toward negative x.
		switch(type)
		{
		case 1:
			force.x = -200f;force.y = 500f;m_smallPieces[0].rigidbody2D.AddForce(force);
			force.x = -300f;force.y = 200f;m_smallPieces[1].rigidbody2D.AddForce(force);
			force.x = -300f;force.y = 400f;m_smallPieces[2].rigidbody2D.AddForce(force);
			force.x = -200f;force.y = 250f;m_smallPieces[3].rigidbody2D.AddForce(force);
			break;
		case 2:
			force.x = 200f;force.y = 500f;m_smallPieces[0].rigidbody2D.AddForce(force);
			force.x = 300f;force.y = 200f;m_smallPieces[1].rigidbody2D.AddForce(force);
			force.x = 300f;force.y = 400f;m_smallPieces[2].rigidbody2D.AddForce(force);
			force.x = 200f;force.y = 250f;m_smallPieces[3].rigidbody2D.AddForce(force);
			break;
		case 3:
			force.x = -200f;m_smallPieces[0].rigidbody2D.AddForce(force);
			force.x = -400f;m_smallPieces[1].rigidbody2D.AddForce(force);
			force.x = 200f;m_smallPieces[2].rigidbody2D.AddForce(force);
			force.x = 400f;m_smallPieces[3].rigidbody2D.AddForce(force);
			break;
		case 4:
			force.x = -200f;force.y = 500f;m_smallPieces[0].rigidbody2D.AddForce(force);
			force.x = -400f;force.y = 500f;m_smallPieces[1].rigidbody2D.AddForce(force);
			force.x = 200f;force.y = 500f;m_smallPieces[2].rigidbody2D.AddForce(force);
			force.x = 400f;force.y = 500f;m_smallPieces[3].rigidbody2D.AddForce(force);
			break;
		}

		if (SoundManager.IsSoundEnabled())
		{
			AudioSource.PlayClipAtPoint(m_explosionAudioClip, new Vector3(0f, 0f, Camera.main.transform.position.z));
		}

		audio.Stop();

		// The score is stored under two keys. The high score and its celebration flag change only
		// when the best is beaten, and everything is flushed before the game-over screen appears 2
		// s later.
		PreviewLabs.PlayerPrefs.SetInt("Score", m_score);
		PreviewLabs.PlayerPrefs.SetInt("CurrentScore", m_score);

		int iHighScore = PreviewLabs.PlayerPrefs.GetInt("HighScore", 0);

		if (m_score > iHighScore)
		{
			PreviewLabs.PlayerPrefs.SetInt("HighScore", m_score);

			PreviewLabs.PlayerPrefs.SetBool("ShowHighCelebration", true);
		}
		PreviewLabs.PlayerPrefs.Flush();

		Invoke("ShowGameOver", 2f);
	}

	void ShowGameOver()
	{
		GameObject.Instantiate(m_gameOverScreenPrefab, m_gameOverScreenPrefab.transform.position, m_gameOverScreenPrefab.transform.rotation);
	}

	// Update is called once per frame
	void Update () 
	{
		if (m_bPause || m_bGameOver)
		{
			return;
		}

		// Escape, or the menu key, pauses like the pause button but shows the rating screen
		// instead.
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
		{
			m_bPause = true;

			m_player.GetComponent<Character>().SetEnabled(false);


			GameObject.Instantiate(m_ratingScreenPrefab, m_ratingScreenPrefab.transform.position, m_ratingScreenPrefab.transform.rotation);
		}
		else
		{
			HandleTouchActions();
		}
	}

	void HandleTouchActions() 
	{
		// Only the first touch is read. Begin, end and cancel are checked separately, so one frame
		// handles whichever phase it has.
		if (Application.platform == RuntimePlatform.Android ||
		    Application.platform == RuntimePlatform.IPhonePlayer ||
		    Application.platform == RuntimePlatform.WP8Player)
		{
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					TouchDownAt(Input.GetTouch(0).position);
				}
			}
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					TouchUpAt(Input.GetTouch(0).position);
				}
			}
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Canceled)
				{
					TouchCanceled(Input.GetTouch(0).position);
				}
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				TouchDownAt(Input.mousePosition);
			}
			if (Input.GetMouseButtonUp(0))
			{
				TouchUpAt(Input.mousePosition);
			}
		}
	}

	void TouchDownAt(Vector3 position)
	{
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		
		// This is a 3D raycast out to 1000 units, so buttons need 3D colliders and the "Button"
		// tag.
		if (Physics.Raycast(ray, out hit, 1000f))
		{
			if (hit.transform.tag == "Button")
			{
				ButtonState bs = hit.transform.GetComponent<ButtonState>();
				
				bs.TouchDown();
				
				if (SoundManager.IsSoundEnabled())
				{
					AudioSource.PlayClipAtPoint(m_buttonAudioClip, new Vector3(0f, 0f, Camera.main.transform.position.z));
				}
			}
		}
	}

	void TouchUpAt(Vector3 position)
	{
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit, 1000f))
		{
			if (hit.transform.tag == "Button")
			{
				ButtonState bs = hit.transform.GetComponent<ButtonState>();
				
				// Acting only if the button is still pressed means a press must start on it. The
				// buttons are told apart by object name.
				if (bs.m_bPressed)
				{
					if (hit.transform.name == "PauseButton")
					{
						m_bPause = true;

						m_player.GetComponent<Character>().SetEnabled(false);
						
						GameObject.Instantiate(m_pauseScreenPrefab, m_pauseScreenPrefab.transform.position, m_pauseScreenPrefab.transform.rotation);

					}
					else if (hit.transform.name == "PlayButton")
					{
						hit.transform.gameObject.SetActive(false);

						m_player.GetComponent<Character>().SetEnabled(true);

						m_bestScoreTM.gameObject.SetActive(false);

					}
				}
			}
		}

		// Every tagged button is released afterwards, even when the finger lifts elsewhere, so
		// none stays pressed.
		GameObject[] buttons = GameObject.FindGameObjectsWithTag("Button");
		
		for (int i=0; i < buttons.Length; i++)
		{
			ButtonState bs = buttons[i].GetComponent<ButtonState>();
			
			if (bs != null)
			{
				bs.TouchUp();
			}
		}
	}

	void TouchCanceled(Vector3 position)
	{
		GameObject[] buttons = GameObject.FindGameObjectsWithTag("Button");
		
		for (int i=0; i < buttons.Length; i++)
		{
			ButtonState bs = buttons[i].GetComponent<ButtonState>();
			
			if (bs != null)
			{
				bs.TouchUp();
			}
		}
	}

	public string GetAsString()
	{
		return string.Empty;
	}

	public void ContinueFromPausedState()
	{
		m_bPause = false;

		// Resuming before the game has started leaves the ball disabled.
		if (!m_TeamScreen)
		{
			m_player.GetComponent<Character>().SetEnabled(true);
		}
	}

	public void WorkOnBackgroundSounds()
	{
		if (SoundManager.IsSoundEnabled())
		{
			audio.Play();
		}
		else
		{
			audio.Stop();
		}
	}
	
	public void OnApplicationQuit()
	{
		Utilities.EndSessionLog();
	}
	
	public void StartPlayBack()
	{
		Invoke ("DelayedStartPlayBack", 0.2f);
	}

	void DelayedStartPlayBack()
	{
		m_bPause = false;


		// The team indexes are read again, since the team screen may have saved new ones after
		// Start.
		m_myTeamIndex = PreviewLabs.PlayerPrefs.GetInt("MyTeamIndex", 0);
		m_opponentTeamIndex = PreviewLabs.PlayerPrefs.GetInt("OpponentTeamIndex", 0);
		
		for (int i=0; i < m_myTeamPlayers.Length; i++)
		{
			m_myTeamPlayers[i].GetComponent<SpriteRenderer>().sprite = m_teamTShirts[m_myTeamIndex];
		}
		for (int i=0; i < m_opponentTeamPlayers.Length; i++)
		{
			m_opponentTeamPlayers[i].GetComponent<SpriteRenderer>().sprite = m_teamTShirts[m_opponentTeamIndex];
		}

		m_player.GetComponent<Character>().SetEnabled(true);

		m_bestScoreTM.gameObject.SetActive(false);

		m_TeamScreen = false;
	}
}
