using UnityEngine;
using System;

public class GameOverScreenController : MonoBehaviour 
{
	private static int m_replayCount = 0;
	Vector3 m_topRightPosition;
	Vector3 m_topLeftPosition;
	public AudioClip m_FireworksAudioClip;
	public AudioClip m_buttonAudioClip;
	public TextMesh m_highScore;
	public TextMesh m_currentScore;
	public GameObject m_fireworksParticleEffectPrefab;
	static int m_adsShowCount=100;
	static int m_count;
	TGCustomAds m_customAds=null;
	int m_nextscreen=0;
	bool m_bPause=false;
	// Use this for initialization
	void Start () 
	{
		Utilities.EnablePlusOneButton(true,1,0,0,1);
		GameObject ob=GameObject.FindGameObjectWithTag("TGCustomAds");
		m_customAds=ob?ob.GetComponent <TGCustomAds>():null;
		if(m_customAds!=null)
		{
			m_customAds.SetDelegate(gameObject);
		}
		Invoke("ShowAds",1);
		m_currentScore.text ="Score: "+ PreviewLabs.PlayerPrefs.GetInt("Score",0);
		m_highScore.text ="Best: "+ PreviewLabs.PlayerPrefs.GetInt("HighScore",0);
		int score=0;
		if(PreviewLabs.PlayerPrefs.GetString("Score")!=null)
		{
			score = Convert.ToInt32(PreviewLabs.PlayerPrefs.GetString("Score"));
			if(score>0)
			{
				Utilities.PostScore(score,0);
			}
		}
		m_topRightPosition=Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth,Camera.main.pixelHeight,0));
		m_topLeftPosition=Camera.main.ScreenToWorldPoint(new Vector3(0,Camera.main.pixelHeight,0));
		if(PreviewLabs.PlayerPrefs.GetBool("ShowHighCelebration",false))
		{
			InvokeRepeating("CelebrateHighScore", 0f, 2f);
			PreviewLabs.PlayerPrefs.SetBool("ShowHighCelebration",false);
			PreviewLabs.PlayerPrefs.Flush();
		}
	}
	void CelebrateHighScore()
	{
		Vector3 randomLoc=new Vector3(TGUnityUtilities.RandomNumber((int)(m_topLeftPosition.x+1),(int)(m_topRightPosition.x-1)),TGUnityUtilities.RandomNumber(0,(int)(m_topLeftPosition.y-1)),m_fireworksParticleEffectPrefab.transform.position.z);
		GameObject fireworks=(GameObject)Instantiate(m_fireworksParticleEffectPrefab,randomLoc,m_fireworksParticleEffectPrefab.transform.rotation);
		if(SoundManager.IsSoundEnabled())
		audio.PlayOneShot(m_FireworksAudioClip);
		Destroy(fireworks,2);
	}
	void OnDisable()
	{
		if(m_customAds!=null)
		{
			m_customAds.SetDelegate(null);
		}
	}
	void ShowAds()
	{
		m_adsShowCount ++;
		if(m_customAds!=null && m_adsShowCount>=m_customAds.GetFullScreenIntervalCount())
		{
			m_adsShowCount = 0;
			#if UNITY_EDITOR
			#else
			HZInterstitialAd.show("default");
			#endif
		}
	}
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown (KeyCode.Menu))
		{
			ReplayAction();
		}
		else
		{
			HandleTouchActions();
		}
	}
	void ReplayAction()
	{
		PreviewLabs.PlayerPrefs.SetInt("replay",1);
		PreviewLabs.PlayerPrefs.Flush();
		#if UNITY_EDITOR
		#else
				Application.LoadLevel ("GamePlay");
		#endif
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
				ButtonState buttonState=hit.transform.gameObject.GetComponent<ButtonState>();
				buttonState.TouchDown();
				if(SoundManager.IsSoundEnabled())
				AudioSource.PlayClipAtPoint(m_buttonAudioClip,new Vector3(0,0,Camera.main.transform.position.z));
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
						ReplayAction();
					}
					else if(hit.transform.name == "TeamSelectionButton")
					{
						PreviewLabs.PlayerPrefs.SetInt("replay",0);
						PreviewLabs.PlayerPrefs.Flush();
						#if UNITY_EDITOR
						#else
						Application.LoadLevel ("GamePlay");
						#endif
						
					}
					else if(hit.transform.name == "MenuButton")
					{
						#if UNITY_EDITOR
						#else
						
						#if UNITY_ANDROID 
						AdsPlugin.Instance.ShowInterstitial();
						#endif
							
						#if UNITY_IPHONE 
						AdsPlugin.Instance.ShowInterstitial();
						#endif
						
						Application.LoadLevel ("MenuPlay");
						
						#endif
						
					}
					else if(hit.transform.name == "ShareButton")
					{
						Utilities.Share("Love Playing FootBall Bouncer: ");
					}
					else if(hit.transform.name == "RateButton")
					{
						Utilities.GotoRating();
					}
					else if(hit.transform.name == "GlobalScoreButton")
					{
						Utilities.ShowLeaderBoard(0);
					}
				}
			}
		}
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
	public void OnCustomFullScreenAdsAvailableFromTGCustomAds()
	{
	}
	public void OnCustomCustomFullScreenAdsStartedFromTGCustomAds()
	{
		m_bPause = true;
	}
	public void OnCustomCustomFullScreenAdsClosedFromTGCustomAds()
	{
		m_bPause = false;
	}
}
