// Stand-in for the TGCustomAds cross-promotion ad service: no ad server here. Its full-screen ads
// are the app links set on it in turn, each with a blank image, and it tells its delegate when an
// ad is closed.
using UnityEngine;

public class TGCustomAds : MonoBehaviour
{
	public class App
	{
		public Texture2D m_fullScreenImageTexture2D;
		public string m_applink;
	}

	public string[] m_appLinks = new string[0];
	public int m_fullScreenIntervalCount = 3;

	public bool m_fullScreenAdsReady;
	public App m_appForFullScreenAd;

	private int m_nextApp;
	private GameObject m_delegate;

	void Start()
	{
		CacheNextFullScreenAds();
	}

	public void CacheNextFullScreenAds()
	{
		if (m_appLinks.Length == 0)
		{
			return;
		}
		string link = m_appLinks[m_nextApp++ % m_appLinks.Length];
		m_appForFullScreenAd = new App { m_applink = link, m_fullScreenImageTexture2D = new Texture2D(480, 800) { name = "Ad for " + link } };
		m_fullScreenAdsReady = true;
	}

	public void OnCustomFullScreenAdClose()
	{
		Debug.Log("TGCustomAds: full-screen ad closed");
		if (m_delegate != null)
		{
			m_delegate.SendMessage("OnCustomCustomFullScreenAdsClosedFromTGCustomAds");
		}
	}

	public void SetDelegate(GameObject target) { m_delegate = target; }

	public int GetFullScreenIntervalCount() { return m_fullScreenIntervalCount; }
}
