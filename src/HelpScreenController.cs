/*
 * A help overlay that hands control back when it closes. Escape, or releasing on a pressed
 * "CloseButton", resumes each of the game, menu and leaderboard controllers that exists in the
 * scene, then destroys the overlay. Other frames route the first touch, or the left mouse button
 * off mobile platforms, through press and release handlers that track button state via ButtonState
 * components.
 */
using UnityEngine;

public class HelpScreenController : MonoBehaviour 
{
	public AudioClip m_buttonAudioClip;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Any of the controllers may be absent depending on which scene opened the overlay, so
			// each is looked up and resumed only if found.
			GameObject gameController=GameObject.FindGameObjectWithTag("GameController");
			if(gameController)
			{
				gameController.GetComponent <GameController>().ContinueFromPausedState();
			}
			
			GameObject menuController=GameObject.FindGameObjectWithTag("MenuController");
			if(menuController)
			{
				menuController.GetComponent <MenuController>().ContinueFromPausedState();
			}
			
			GameObject leaderboardController=GameObject.FindGameObjectWithTag("LeaderboardController");
			if(leaderboardController)
			{
				leaderboardController.GetComponent <LeaderboardController>().ContinueFromPausedState();
			}
			
			// Escape removes the overlay at once, while the close button path below delays
			// destruction by 0.1 seconds.
			DestroyObject(gameObject);
		}
		else
		{
			HandleTouchActions();
		}
	}
	/// <summary>
	/// Only touch index 0 is read. The three phase checks are independent, and a touch has a single
	/// phase per frame, so at most one handler runs. The mouse path has no cancel case.
	/// </summary>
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
		// The ray reaches 1000 world units. Only hits tagged "Button" react, and such objects are
		// expected to carry a ButtonState.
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
				// The action fires only if this button was marked pressed, so the press and the
				// release must both land on it.
				if(buttonState.m_bPressed)
				{
					if(hit.transform.name == "CloseButton")
					{
						GameObject gameController=GameObject.FindGameObjectWithTag("GameController");
						if(gameController)
						{
							gameController.GetComponent <GameController>().ContinueFromPausedState();
						}
						
						GameObject menuController=GameObject.FindGameObjectWithTag("MenuController");
						if(menuController)
						{
							menuController.GetComponent <MenuController>().ContinueFromPausedState();
						}
						
						GameObject leaderboardController=GameObject.FindGameObjectWithTag("LeaderboardController");
						if(leaderboardController)
						{
							leaderboardController.GetComponent <LeaderboardController>().ContinueFromPausedState();
						}
						
						DestroyObject(gameObject,0.1f);
						// Returning here skips the release loop below, so buttons stay pressed
						// until the overlay is gone.
						return;
					}
				}
			}
		}
		// Every tagged button is released whether or not the ray hit one. A press dragged off a
		// button is therefore cleared without firing any action.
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
	/// A cancelled touch releases all buttons without running any action.
	/// </summary>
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
}
