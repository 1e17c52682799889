/*
 * Shows a local top-ten table of names and scores kept in PreviewLabs prefs. Start loads the
 * stored entries and inserts a pending "CurrentScore" above the first lower score. It then opens
 * the on-screen keyboard to name that entry. Update reveals the rows one by one, pulses the new
 * row's alpha, and writes the typed name back once the keyboard is done. Escape pauses the screen,
 * hides the rows and spawns the rating screen; ContinueFromPausedState, which the help overlay
 * also calls, undoes that.
 */
using UnityEngine;
using System;
using System.Collections;

public class LeaderboardController : MonoBehaviour 
{
	public TextMesh [] m_names=new TextMesh[10];
	public TextMesh [] m_scores=new TextMesh[10];
	public TextMesh m_title;
	public AudioClip m_buttonAudioClip;
	public AudioClip m_gameOverSoundAudioClip;
	public GameObject m_ratingScreenPrefab;
	public GameObject m_ratingScreenWithoutAdsPrefab;
	public GameObject m_globalScoreButton;
	/// <summary>
	/// These are parallel lists: index i in one matches index i in the other. Insertion can grow
	/// them past ten, but only indices 0 to 9 are shown or saved.
	/// </summary>
	ArrayList m_listScores=new ArrayList();
	ArrayList m_listNames=new ArrayList();
	/// <summary>
	/// -1 means no new entry this visit. Otherwise it holds the row being named and highlighted.
	/// </summary>
	int m_currentlyInsertedIndex=-1;
	int m_enablingIndex=0;
	/// <summary>
	/// The wait starts at 0, so the first row appears on the first unpaused frame.
	/// </summary>
	float m_enablingWaitTime=0;
	string inputText="Your Name";
	private TouchScreenKeyboard keyboard;
	Color m_currentRowColor;
	bool m_bPause=false;
	// Use this for initialization
	void Start () 
	{
		if(m_globalScoreButton!=null)
		{
			m_globalScoreButton.SetActive(false);
		}
		m_currentRowColor=Color.white;
		for(int i=0;i<m_names.Length;i++)
		{
			m_names[i].renderer.enabled=false;
			m_scores[i].renderer.enabled=false;
		}
		for(int i=0; i<10; i++)
		{
			m_listNames.Add("Your Name");
			m_listScores.Add(0);
		}
		// Stored slots overwrite the placeholders. A slot without a stored name keeps "Your Name"
		// and 0.
		LoadScoresFromPrefs();
		int score=0;
		if(PreviewLabs.PlayerPrefs.GetString("CurrentScore")!=null)
		{
			if(SoundManager.IsSoundEnabled())
			AudioSource.PlayClipAtPoint(m_gameOverSoundAudioClip,new Vector3(0,0,Camera.main.transform.position.z));
			
			score = Convert.ToInt32(PreviewLabs.PlayerPrefs.GetString("CurrentScore"));
			if(score>0)
			{
				for(int i=0;i<m_listScores.Count;i++)
				{
					// The comparison is strict, so a tie lands below the equal entries. For
					// example, with stored 50, 40, 30, a score of 40 goes in at index 2. The 30
					// then shifts to index 3, and the old tenth entry moves to index 10, where it
					// is dropped.
					if(score>(int)m_listScores[i])
					{
						m_listNames.Insert(i,"Your Name");
						m_listScores.Insert(i,score);
						m_currentlyInsertedIndex=i;
						keyboard = TouchScreenKeyboard.Open(inputText,TouchScreenKeyboardType.Default);
						break;
					}
				}
				// Removed so reopening the screen neither inserts the same score again nor plays the
				// game-over sound.
				PreviewLabs.PlayerPrefs.DeleteKey("CurrentScore");
				// Saving happens before any name is typed, so the score persists under the
				// placeholder name.
				SaveScoresIntoPrefs();
			}
		}
		for(int i=0;i<m_names.Length;i++)
		{
			m_names[i].text=((string)m_listNames[i]);
			m_scores[i].text=""+m_listScores[i];
		}
		ShowHideButtons();
	}
	
	public void ShowHideButtons()
	{
		// When "ShowReplay" is 0, the menu button moves to x 2.5 and the replay button to x 10.0.
		// Their y and z stay the same.
		if(PreviewLabs.PlayerPrefs.GetInt("ShowReplay",0)==0)
		{
			GameObject[] gameObjects=GameObject.FindGameObjectsWithTag("Button");
			for(int i=0;i<gameObjects.Length;i++)
			{
				if(gameObjects[i].name=="MenuButton")
				{
					gameObjects[i].transform.position=new Vector3(2.5f,gameObjects[i].transform.position.y,gameObjects[i].transform.position.z);
				}
				if(gameObjects[i].name=="ReplayButton")
				{
					gameObjects[i].transform.position=new Vector3(10.0f,gameObjects[i].transform.position.y,gameObjects[i].transform.position.z);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update() 
	{
		// While paused, input, row reveal and keyboard polling all stop.
		if(m_bPause)
			return;
		
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown (KeyCode.Menu))
		{
			m_bPause = true;
			EnableScoreLines(false);
			Instantiate (m_ratingScreenPrefab,m_ratingScreenPrefab.transform.position,m_ratingScreenPrefab.transform.rotation);
			return;
		}
		else
		{
			HandleTouchActions();
		}
		// One row appears every 0.1 seconds, so all ten take about a second.
		if(m_enablingIndex<m_names.Length)
		{
			m_enablingWaitTime-=Time.deltaTime;
			if(m_enablingWaitTime<0)
			{
				m_names[m_enablingIndex].renderer.enabled=true;
				m_scores[m_enablingIndex].renderer.enabled=true;
				m_enablingIndex++;
				m_enablingWaitTime=0.1f;
			}
		}
		if(m_currentlyInsertedIndex >=0)
		{
			if (keyboard != null)
			{
				inputText = keyboard.text;
 
				// Clearing the keyboard makes the name get written and saved only once. The
				// highlight keeps pulsing afterwards.
				if (keyboard.done == true)
				{
					m_listNames[m_currentlyInsertedIndex]=inputText;
					SaveScoresIntoPrefs();
					for(int i=0;i<m_names.Length;i++)
					{
						m_names[i].text=((string)m_listNames[i]);
						m_scores[i].text=""+m_listScores[i];
					}
					keyboard=null;
				}
			}
			// Alpha rises by 0.01 per frame and wraps to 0 once above 1, a cycle of about 100
			// frames.
			m_currentRowColor.a+=0.01f;
			if(m_currentRowColor.a>1)
			{
				m_currentRowColor.a=0;
			}
			m_names[m_currentlyInsertedIndex].renderer.material.color=m_currentRowColor;
			m_scores[m_currentlyInsertedIndex].renderer.material.color=m_currentRowColor;
		}
	}
	
	
	void SaveScoresChangesFromUI()
	{
		for(int i=0;i<10;i++)
		{
			m_listNames[i]=m_names[i].text;
			// Convert.ToInt32 throws if a score label holds non-numeric text.
			m_listScores[i]=Convert.ToInt32(m_scores[i].text);
		}
		SaveScoresIntoPrefs();
	}
	
	void LoadScoresFromPrefs()
	{
		for(int i=0; i<10; i++)
		{
			if(PreviewLabs.PlayerPrefs.GetString("TGHighScore"+i+"Name")!=null)
			{
				m_listNames[i]=PreviewLabs.PlayerPrefs.GetString("TGHighScore"+i+"Name");
				m_listScores[i]=PreviewLabs.PlayerPrefs.GetInt("TGHighScore"+i+"Score");
			}
		}
	}
	
	void SaveScoresIntoPrefs()
	{
		for(int i=0; i<10; i++)
		{
			PreviewLabs.PlayerPrefs.SetString("TGHighScore"+i+"Name",((string)m_listNames[i]));
			// Only slots 0 to 9 are written. Flush then persists them.
			PreviewLabs.PlayerPrefs.SetInt("TGHighScore"+i+"Score",((int)m_listScores[i]));
		}
		PreviewLabs.PlayerPrefs.Flush();
	}
	
	void HandleTouchActions()
	{
		if(Application.platform==RuntimePlatform.Android ||  
		   Application.platform==RuntimePlatform.IPhonePlayer || 
		   Application.platform==RuntimePlatform.WP8Player)          
		{
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					TouchDownAt(Input.GetTouch(0).position);
				}
			}
			
			if(Input.touchCount>0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					TouchUpAt(Input.GetTouch(0).position);
				}
			}
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Canceled)
				{
					TouchCanceled(Input.GetTouch(0).position);
				}
			}
		}
		else
		{
			if(Input.GetMouseButtonDown(0))
			{
				TouchDownAt(Input.mousePosition);
			}
			if(Input.GetMouseButtonUp(0))
			{
				TouchUpAt(Input.mousePosition);
			}
		}
	}
	
	void TouchDownAt(Vector3 position)
	{
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit, 1000))
		{
			if(hit.transform.tag == "Button")
			{
				if(SoundManager.IsSoundEnabled())
				AudioSource.PlayClipAtPoint(m_buttonAudioClip,new Vector3(0,0,Camera.main.transform.position.z));
				
				ButtonState buttonState=hit.transform.gameObject.GetComponent<ButtonState>();
				buttonState.TouchDown();
			}
		}
	}
	
	void TouchUpAt(Vector3 position)
	{
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		if(Physics.Raycast(ray,out hit, 1000))
		{
			if(hit.transform.tag == "Button")
			{
				ButtonState buttonState=hit.transform.gameObject.GetComponent<ButtonState>();
				if(buttonState.m_bPressed)
				{
					if(hit.transform.name == "ReplayButton")
					{
						AdsPlugin.Instance.ShowInterstitial();
						Application.LoadLevel ("GamePlay");
					}
					else if(hit.transform.name == "MenuButton")
					{
						AdsPlugin.Instance.ShowInterstitial();
						Application.LoadLevel ("Menu");						
					}
					else if(hit.transform.name == "ShareButton")
					{
						// The shared score is slot 0 of the stored table, which is the highest
						// entry.
						Utilities.Share("I Scored :"+PreviewLabs.PlayerPrefs.GetInt("TGHighScore"+0+"Score")+" points in Bouncy Foot Ball");
					}
					else if(hit.transform.name == "RateButton")
					{
						Utilities.GotoRating();
					}
					else if(hit.transform.name == "GlobalScoresButton")
					{
						Utilities.ShowLeaderBoard(0);
					}
				}
			}
		}
		// All buttons are released after any release, whether or not an action fired.
		GameObject[] gameObjects=GameObject.FindGameObjectsWithTag("Button");
		for(int i=0;i<gameObjects.Length;i++)
		{
			ButtonState buttonState=gameObjects[i].GetComponent<ButtonState>();
				if(buttonState!=null)
				{
					buttonState.TouchUp();
				}
		}
	}
	
	void TouchCanceled(Vector3 position)
	{
		GameObject[] gameObjects=GameObject.FindGameObjectsWithTag("Button");
		for(int i=0;i<gameObjects.Length;i++)
		{
			ButtonState buttonState=gameObjects[i].GetComponent<ButtonState>();
				if(buttonState!=null)
				{
					buttonState.TouchUp();
				}
		}
	}
	/// <summary>
	/// Every row and the title become visible at once, including rows the timed reveal had not
	/// reached yet.
	/// </summary>
	public void ContinueFromPausedState()
	{
		m_bPause = false;
		EnableScoreLines(true);
	}
	void EnableScoreLines(bool bEnable)
	{
		m_title.renderer.enabled=bEnable;
		for(int i=0;i<m_names.Length;i++)
		{
			m_names[i].renderer.enabled=bEnable;
			m_scores[i].renderer.enabled=bEnable;
		}
	}
	
	public void OnApplicationQuit()
	{
		Utilities.EndSessionLog();
	}
}
