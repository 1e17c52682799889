/*
 * Lets the player choose their own team and an opponent from two rows of team sprites spaced 1.5
 * units apart. Dragging the TopScroller or BottomScroller collider slides that row. On release,
 * the row snaps so that the team nearest x = 0 sits exactly at x = 0, and that team is highlighted
 * and named. The choices are loaded from PreviewLabs.PlayerPrefs. Escape, Menu or the NextButton
 * saves them, calls GameController.StartPlayBack and destroys this object.
 */
using UnityEngine;

public class TeamSelectionController : MonoBehaviour {

	/// <summary>
	/// Gap between neighbouring teams in a row, in world units.
	/// </summary>
	float m_xDistance = 1.5f;

	public AudioClip m_buttonAudioClip;

	public GameObject [] m_myTeams;
	public GameObject [] m_opponentTeams;

	public TextMesh m_myTeamName;
	public TextMesh m_opponentTeamName;

	/// <summary>
	/// 0 means no drag, 1 the top row (my teams), 2 the bottom row (opponents); it is set on
	/// touch-down and cleared on release or cancel.
	/// </summary>
	private int m_scrollerSelection;

	/// <summary>
	/// Last hit point of the current drag; each move shifts the row by the change from it and then
	/// replaces it.
	/// </summary>
	private Vector3 m_startTouchPoint = Vector3.zero;

	/// <summary>
	/// Mouse only: stays true from button-down to button-up, so the frames in between are sent as
	/// moves.
	/// </summary>
	private bool m_bMouseTracking;

	public int m_nearestMyTeamIndex;
	private int m_nearestOpponentTeamIndex;

	void Start () 
	{
		// The saved index is used directly as an array index, so it must still be within the
		// array's bounds.
		m_nearestMyTeamIndex = PreviewLabs.PlayerPrefs.GetInt ("MyTeamIndex", 0);
		m_nearestOpponentTeamIndex = PreviewLabs.PlayerPrefs.GetInt ("OpponentTeamIndex", 0);
		m_myTeamName.text = "My Team : " + m_myTeams[m_nearestMyTeamIndex].name;
		m_opponentTeamName.text = "opponent : " + m_opponentTeams[m_nearestOpponentTeamIndex].name;

		for(int i = 0; i < m_myTeams.Length; i++)
		{
			// Puts the saved team at x = 0; with index 2 saved, team 0 sits at -3 and team 3 at
			// 1.5.
			m_myTeams[i].transform.position = new Vector3((i - m_nearestMyTeamIndex) * m_xDistance, m_myTeams[i].transform.position.y, m_myTeams[i].transform.position.z);
		}

		for(int i = 0; i < m_opponentTeams.Length; i++)
		{
			m_opponentTeams[i].transform.position = new Vector3((i - m_nearestOpponentTeamIndex) * m_xDistance, m_opponentTeams[i].transform.position.y, m_opponentTeams[i].transform.position.z);
		}

		// Recomputes both indices from the new positions and applies the highlight colours.
		UpdateSelection ();
	}

	void Update ()
	{ 
		if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Menu)) {
				CallStartPlay ();
				return;
		}

		HandleTouchActions();
	}

	void CallStartPlay ()
	{
		// Save team choices ....
		PreviewLabs.PlayerPrefs.SetInt ("MyTeamIndex", m_nearestMyTeamIndex);
		PreviewLabs.PlayerPrefs.SetInt ("OpponentTeamIndex", m_nearestOpponentTeamIndex);
		// Flushed before play starts so the choices are stored.
		PreviewLabs.PlayerPrefs.Flush ();
		
		GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ().StartPlayBack ();
		// Removing this object stops it from handling any more input.
		Destroy (gameObject);
	}

	void HandleTouchActions()
	{	
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player) 
		{
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					TouchDownAt(Input.GetTouch(0).position);
				}
				else if (Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					TouchMovedAt(Input.GetTouch(0).position);
				}
				else if (Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					TouchUpAt(Input.GetTouch(0).position);
				}
				else if (Input.GetTouch(0).phase == TouchPhase.Canceled)
				{
					TouchCanceled(Input.GetTouch(0).position);
				}
			}
		}
		else {
			// A down event while already tracking is ignored, and moves are sent only on frames
			// with neither a down nor an up event.
			if(Input.GetMouseButtonDown(0) && !m_bMouseTracking)
			{
				TouchDownAt(Input.mousePosition);
				m_bMouseTracking = true;
			}
			else if(Input.GetMouseButtonUp(0))
			{
				TouchUpAt(Input.mousePosition);
				m_bMouseTracking = false;
			}
			else if(m_bMouseTracking)
			{
				TouchMovedAt(Input.mousePosition);
			}
		}
	}

	void TouchDownAt(Vector3 position) 
	{
		Ray ray = Camera.main.ScreenPointToRay (position);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 1000)) 
		{
			if(hit.transform.tag == "Button")
			{
				ButtonState b = hit.transform.GetComponent<ButtonState>();
				b.TouchDown();

				// The click sound plays at the camera's depth, on the x = 0, y = 0 line.
				if(SoundManager.IsSoundEnabled())
					AudioSource.PlayClipAtPoint(m_buttonAudioClip, new Vector3(0f, 0f, Camera.main.transform.position.z));
			}
			else if(hit.transform.tag == "TopScroller")
			{
				m_scrollerSelection = 1;
				// The drag starts from the world point where the ray hit the scroller.
				m_startTouchPoint = hit.point;
			}
			else if(hit.transform.tag == "BottomScroller")
			{
				m_scrollerSelection = 2;
				m_startTouchPoint = hit.point;
			}
		} 
	}

	void TouchMovedAt(Vector3 position) 
	{


		Ray ray = Camera.main.ScreenPointToRay (position);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 1000)) 
		{
			if(m_scrollerSelection == 1)
			{
				// For example, with the start at 0.2 and the hit now at 0.5, every team in the row
				// moves +0.3.
				float xDelta = hit.point.x - m_startTouchPoint.x;
				Vector3 deltaTranslation = new Vector3(xDelta, 0f, 0f);
				for(int i = 0; i < m_myTeams.Length; i++)
				{
					m_myTeams[i].transform.Translate(deltaTranslation);	
				}
				m_startTouchPoint = hit.point;
				// Called during the drag so the highlight and name follow the team nearest the
				// centre.
				UpdateSelection();
			}
			else if(m_scrollerSelection == 2)
			{
				float xDelta = hit.point.x - m_startTouchPoint.x;
				Vector3 deltaTranslation = new Vector3(xDelta, 0f, 0f);
				for(int i = 0; i < m_opponentTeams.Length; i++)
				{
					m_opponentTeams[i].transform.Translate(deltaTranslation);	
				}
				m_startTouchPoint = hit.point;
				UpdateSelection();
			}
		} 
	}
	
	void TouchUpAt(Vector3 position) 
	{ 
		Ray ray = Camera.main.ScreenPointToRay (position);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 1000)) 
		{
			if(hit.transform.tag == "Button")
			{ 
				Debug.Log ("Button name : " + hit.transform.name);
				ButtonState b = hit.transform.GetComponent<ButtonState>();
				// Play starts only if the NextButton was pressed and then released over itself.
				if(b.m_bPressed && hit.transform.name == "NextButton")
				{
					CallStartPlay ();
				}
			}	
		}

		// Snap: for positions -0.4 and 1.1, the team at -0.4 is nearest, so the row moves +0.4. If
		// two teams are equally near, the lower index wins because the test uses a strict <.
		if(m_scrollerSelection == 1)
		{
			// move close to the slot....
			GameObject nearestTeamGO = m_myTeams[0];
			for(int i = 1; i < m_myTeams.Length; i++)
			{
				if(Mathf.Abs(m_myTeams[i].transform.position.x) < Mathf.Abs(nearestTeamGO.transform.position.x))
				{
					nearestTeamGO = m_myTeams[i];
				}
			}
			float xDelta = -nearestTeamGO.transform.position.x;
			Vector3 deltaTranslation = new Vector3(xDelta, 0f, 0f);
			for(int i = 0; i < m_myTeams.Length; i++)
			{
				m_myTeams[i].transform.Translate(deltaTranslation);	
			}
		}
		else if(m_scrollerSelection == 2)
		{
			// move close to the slot....
			GameObject nearestTeamGO = m_opponentTeams[0];
			for(int i = 1; i < m_opponentTeams.Length; i++)
			{
				if(Mathf.Abs(m_opponentTeams[i].transform.position.x) < Mathf.Abs(nearestTeamGO.transform.position.x))
				{
					nearestTeamGO = m_opponentTeams[i];
				}
			}
			float xDelta = -nearestTeamGO.transform.position.x;
			Vector3 deltaTranslation = new Vector3(xDelta, 0f, 0f);
			for(int i = 0; i < m_opponentTeams.Length; i++)
			{
				m_opponentTeams[i].transform.Translate(deltaTranslation);	
			}
		}

		// The selection is recomputed after the snap, then the drag state is cleared.
		UpdateSelection();
		m_scrollerSelection = 0;

		GameObject [] buttonsGO = GameObject.FindGameObjectsWithTag("Button");
		for(int i = 0; i < buttonsGO.Length; i++)
		{
			ButtonState b = buttonsGO[i].GetComponent<ButtonState>();
			if(b != null)
			{
				b.TouchUp();
			}
		}
	}

	void TouchCanceled(Vector3 position) 
	{ 
		// A cancelled drag doesn't snap, so the row can stay between slots; the selection is still
		// recomputed from where it stopped.
		UpdateSelection();
		m_scrollerSelection = 0;

		GameObject [] buttonsGO = GameObject.FindGameObjectsWithTag("Button");
		for(int i = 0; i < buttonsGO.Length; i++)
		{
			ButtonState b = buttonsGO[i].GetComponent<ButtonState>();
			if(b != null)
			{
				b.TouchUp();
			}
		}
	}

	/// <summary>
	/// Picks the team nearest x = 0 in each row, colours it white and the others grey. Both arrays
	/// must be non-empty, and every team needs a SpriteRenderer.
	/// </summary>
	void UpdateSelection()
	{
		Color activeColor = Color.white;
		Color inactiveColor = Color.grey;
		
		GameObject nearestTeamGO = m_myTeams[0];
		m_nearestMyTeamIndex = 0;
		for(int i = 1; i < m_myTeams.Length; i++)
		{
			if(Mathf.Abs(m_myTeams[i].transform.position.x) < Mathf.Abs(nearestTeamGO.transform.position.x))
			{
				nearestTeamGO = m_myTeams[i];
				m_nearestMyTeamIndex = i;
			}
		}

		for(int i = 0; i < m_myTeams.Length; i++)
		{
			if(m_nearestMyTeamIndex == i)
			{
				m_myTeams[i].GetComponent<SpriteRenderer>().color = activeColor;
			}
			else{
				m_myTeams[i].GetComponent<SpriteRenderer>().color = inactiveColor;
			}
		}
		m_myTeamName.text = "My Team : " + nearestTeamGO.name;

		nearestTeamGO = m_opponentTeams[0];
		m_nearestOpponentTeamIndex = 0;
		for(int i = 1; i < m_opponentTeams.Length; i++)
		{
			if(Mathf.Abs(m_opponentTeams[i].transform.position.x) < Mathf.Abs(nearestTeamGO.transform.position.x))
			{
				nearestTeamGO = m_opponentTeams[i];
				m_nearestOpponentTeamIndex = i;
			}
		}
		
		for(int i = 0; i < m_opponentTeams.Length; i++)
		{
			if(m_nearestOpponentTeamIndex == i)
			{
				m_opponentTeams[i].GetComponent<SpriteRenderer>().color = activeColor;
			}
			else{
				m_opponentTeams[i].GetComponent<SpriteRenderer>().color = inactiveColor;
			}
		}
		m_opponentTeamName.text = "Opponent : " + nearestTeamGO.name;
	}
}
