/*
 * Drives the player ball. While enabled, it moves sideways at a constant m_speed and jumps on each
 * tap or click. When it hits a side border it reverses direction and reports the hit to the
 * GameController that Start finds by tag. Update only records a jump request, and FixedUpdate
 * turns it into an upward force. Touching a hurdle drops control and hands the ball to the
 * controller to end the game.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
	public AudioClip m_ballBounceAudioClip;
	public AudioClip m_ballHitAudioClip;

	/// <summary>
	/// m_upSpeed is the force added per jump, not a speed. m_speed is the horizontal velocity, and
	/// its sign gives the direction.
	/// </summary>
	public float 	m_upSpeed	= 200f;
	public float 	m_speed		= 10f;

	private bool	m_bEnabled = false;
	private bool 	m_bAddForce = false;

	private GameController m_gameController;

	void Start() 
	{
		m_gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

		// The ball stays kinematic and still until the controller enables it.
		SetEnabled(false);
	}

	public void SetEnabled(bool bEnabled)
	{
		m_bEnabled = bEnabled;

		// Enabling restores physics and queues one jump. Disabling zeroes velocity before going
		// kinematic, so the ball is held in place.
		if (m_bEnabled)
		{
			rigidbody2D.isKinematic = false;
			
			Jump();
		}
		else
		{
			rigidbody2D.velocity = Vector2.zero;
			
			rigidbody2D.isKinematic = true;
		}
	}

	void OnCollisionEnter2D(Collision2D coll) 
	{
		if (!m_bEnabled)
		{
			return;
		}

		if (coll.gameObject.tag == "LeftBorder")
		{
			if (SoundManager.IsSoundEnabled())
			{
				AudioSource.PlayClipAtPoint(m_ballHitAudioClip, new Vector3(0f, 0f, Camera.main.transform.position.z));
			}

			m_gameController.TouchedBorder(1, coll.contacts[0].point);

			// FixedUpdate writes m_speed into velocity.x every step, so negating it here is what
			// bounces the ball back, e.g. 10 becomes -10.
			m_speed *= -1f;
		}
		else if (coll.gameObject.tag == "RightBorder")
		{
			if (SoundManager.IsSoundEnabled())
			{
				AudioSource.PlayClipAtPoint(m_ballHitAudioClip, new Vector3(0f, 0f, Camera.main.transform.position.z));
			}
			
			m_gameController.TouchedBorder(2, coll.contacts[0].point);
			
			m_speed *= -1f;
		}
		else if (coll.gameObject.tag == "Hurdle")
		{
			if (SoundManager.IsSoundEnabled())
			{
				AudioSource.PlayClipAtPoint(m_ballBounceAudioClip, new Vector3(0f, 0f, Camera.main.transform.position.z));
			}

			rigidbody2D.fixedAngle 	= false;
			// Clearing m_bEnabled stops FixedUpdate from overriding velocity and makes further
			// collisions and taps be ignored. Type 1 is sent while moving toward positive x, 2
			// otherwise.
			m_bEnabled 				= false;

			m_gameController.CollidedWithHurdle(gameObject, m_speed > 0f ? 1 : 2);
		}
		else if (coll.gameObject.tag == "TopBorderHurdle")
		{
			if (SoundManager.IsSoundEnabled())
			{
				AudioSource.PlayClipAtPoint(m_ballBounceAudioClip, new Vector3(0f, 0f, Camera.main.transform.position.z));
			}

			rigidbody2D.AddForce(new Vector2(0f, -300f));
		}
		else if (coll.gameObject.tag == "BottomBorderHurdle")
		{
			if (SoundManager.IsSoundEnabled())
			{
				AudioSource.PlayClipAtPoint(m_ballBounceAudioClip, new Vector3(0f, 0f, Camera.main.transform.position.z));
			}

			rigidbody2D.AddForce(new Vector2(0f, 2000.2156f));
		}
	}

	void FixedUpdate()
	{
		if (!m_bEnabled)
		{
			return;
		}

		if (m_bAddForce)
		{
			m_bAddForce = false;
			
			rigidbody2D.AddForce(new Vector2(0f, m_upSpeed));
		}

		// Only upward velocity is capped: a y of 7.3 becomes 5, while -12 is kept.
		float fSpeed = rigidbody2D.velocity.y > 5f ? 5f : rigidbody2D.velocity.y;

		rigidbody2D.velocity = new Vector2(m_speed, fSpeed);
	}
	
	void Update ()
	{
		if (!m_bEnabled)
		{
			return;
		}

		HandleTouchActions();
	}

	void HandleTouchActions() 
	{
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
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				TouchDownAt(Input.mousePosition);
			}
		}
	}

	void TouchDownAt(Vector3 position)
	{
		Jump();
	}

	void Jump()
	{
		if (SoundManager.IsSoundEnabled())
		{
			AudioSource.PlayClipAtPoint(m_ballBounceAudioClip, new Vector3(0f, 0f, Camera.main.transform.position.z));
		}

		// The flag is consumed once by the next FixedUpdate, so the force is applied in the
		// physics step.
		m_bAddForce = true;
	}
}
