using UnityEngine;

/// <summary>
/// Menu scene. It opens paused under the help overlay, which resumes it on close.
/// </summary>
public class MenuController : MonoBehaviour 
{
	public bool m_bPause = true;

	public void ContinueFromPausedState()
	{
		m_bPause = false;
	}
}
