/*
 * Shows a full-screen custom ad by moving this object on screen to x = 0, and parks it off screen
 * at x = -100 while hidden. ShowAds(true) takes the ready ad's texture and app link from the
 * object tagged TGCustomAds, clears its ready flag and asks it to cache the next ad. While an ad
 * is showing, Update closes it on Escape and otherwise raycasts touches or mouse clicks onto
 * objects tagged Button. Releasing on any pressed button hides the ad; the close and image buttons
 * also notify TGCustomAds, and the image button first opens the app link.
 */
using UnityEngine;

public class FullScreenAdController : MonoBehaviour {

	/// <summary>
	/// Gets the ad texture on its renderer and on both of its ButtonState textures, so the ad image
	/// stays the same whether or not it is pressed.
	/// </summary>
	public GameObject m_imageGO;

	public string m_imageRemoteLink;

	public string m_appRemoteLink;

	/// <summary>
	/// Set to true the first time an ad actually appears; nothing in this class sets it back to
	/// false.
	/// </summary>
	public bool m_bAdsDisplayed = false;

	/// <summary>
	/// Gates all input handling in Update; it is true only while an ad is on screen.
	/// </summary>
	public bool m_bAdsDisplaying = false;

	private TGCustomAds m_customAds;

	// Use this for initialization
	void Start () {

		// Looked up by tag once; it may be null, and every later use checks for that.
		GameObject _customAds = GameObject.FindGameObjectWithTag ("TGCustomAds");
		m_customAds = (_customAds == null) ? null : _customAds.GetComponent<TGCustomAds> ();
		// Starts parked off screen, at x = -100.
		gameObject.transform.position = new Vector3 (-100, gameObject.transform.position.y, gameObject.transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {

		if (!m_bAdsDisplaying) {
			return;
		}

		// Escape closes the ad the same way as the close button.
		if (Input.GetKeyDown (KeyCode.Escape)) {

			ShowAds(false);
			if(m_customAds != null)
			{
				m_customAds.OnCustomFullScreenAdClose();
			}
			return;
		}

		HandleTouchActions ();	
	}

	void HandleTouchActions() {
		
		// Mobile players read only the first touch; every other platform uses the left mouse
		// button.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player) {
			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					TouchDownAt (Input.GetTouch (0).position);
				}
			}

			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Ended) {
					TouchUpAt (Input.GetTouch (0).position);
				}
			}

			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Canceled) {
					TouchCanceled (Input.GetTouch (0).position);
				}
			}
		} else {
			if (Input.GetMouseButtonDown (0)) {
				TouchDownAt (Input.mousePosition);
			}
			
			if (Input.GetMouseButtonUp (0)) {
				TouchUpAt (Input.mousePosition);
			}
		}
	}
	
	void TouchDownAt (Vector3 position) {

		Ray ray = Camera.main.ScreenPointToRay (position);
		RaycastHit hit;
		// Only hits within 1000 units count, and only objects tagged Button get a press; such an
		// object is assumed to carry a ButtonState.
		if (Physics.Raycast (ray, out hit, 1000)) {
			if (hit.transform.tag == "Button") {
				ButtonState b = hit.transform.GetComponent<ButtonState> ();
				b.TouchDown ();
			} 
		} 
	}
	
	void TouchUpAt (Vector3 position) {

		Ray ray = Camera.main.ScreenPointToRay (position);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 1000)) {
			if (hit.transform.tag == "Button") {
				ButtonState b = hit.transform.GetComponent<ButtonState> ();
				// Only a button that was pressed down reacts on release, and any such button hides
				// the ad before its name is checked.
				if (b.m_bPressed) {
					ShowAds(false);
					
					if (hit.transform.name == "CloseButton") {
						if(m_customAds != null)
						{
							m_customAds.OnCustomFullScreenAdClose();
						}
					}
					else if(hit.transform.name == "FullScreenAdImageButton") {
						Utilities.OpenURL(m_appRemoteLink);

						if(m_customAds != null)
						{
							m_customAds.OnCustomFullScreenAdClose();
						}
					}
				}	
			}	
		}

		// Every Button is released after each touch-up, hit or not, so a press dragged off a
		// button doesn't stay pressed.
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
	/// A cancelled touch only releases the buttons; it never closes the ad.
	/// </summary>
	void TouchCanceled(Vector3 position) {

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


	public void ShowAds(bool bShow)
	{
		// Set before the ad is checked; it is turned back off at the end if no ad could be shown.
		m_bAdsDisplaying = bShow;

		if (bShow) {
			bool bSwitchContentForFullScreen = false;
			GameObject goTGCustomAds = GameObject.FindGameObjectWithTag ("TGCustomAds");
			if (goTGCustomAds != null) {
				TGCustomAds customAds = goTGCustomAds.GetComponent<TGCustomAds> ();
				// Both the ready flag and a non-null ad are needed before anything changes.
				if (customAds.m_fullScreenAdsReady && customAds.m_appForFullScreenAd != null) {
					bSwitchContentForFullScreen = true;

					m_bAdsDisplayed = true;
					m_imageGO.renderer.material.mainTexture = customAds.m_appForFullScreenAd.m_fullScreenImageTexture2D;
				 	m_imageGO.GetComponent<ButtonState>().m_texture1 = customAds.m_appForFullScreenAd.m_fullScreenImageTexture2D;
					m_imageGO.GetComponent<ButtonState>().m_texture2 = customAds.m_appForFullScreenAd.m_fullScreenImageTexture2D;
					m_appRemoteLink = customAds.m_appForFullScreenAd.m_applink;

					// Clearing the flag makes a later ShowAds(true) fail the check above until it
					// is set to true again.
					customAds.m_fullScreenAdsReady = false;
					
					customAds.CacheNextFullScreenAds();

					gameObject.transform.position = new Vector3 (0, gameObject.transform.position.y, gameObject.transform.position.z);
				}
			}
			
			// No ad was ready, so the controller stays hidden and ignores input.
			if (!bSwitchContentForFullScreen) {
				m_bAdsDisplaying = false;
				gameObject.transform.position = new Vector3 (-100, gameObject.transform.position.y, gameObject.transform.position.z);
			}
		} else {
			gameObject.transform.position = new Vector3(-100, gameObject.transform.position.y, gameObject.transform.position.z);
		}
	}
}
