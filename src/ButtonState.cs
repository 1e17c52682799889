using UnityEngine;

/// <summary>
/// Pressed state of a screen button. The renderer shows m_texture2 while pressed and m_texture1
/// otherwise.
/// </summary>
public class ButtonState : MonoBehaviour 
{
	public Texture m_texture1;
	public Texture m_texture2;

	public bool m_bPressed = false;

	public void TouchDown()
	{
		m_bPressed = true;
		renderer.material.mainTexture = m_texture2;
	}

	public void TouchUp()
	{
		m_bPressed = false;
		renderer.material.mainTexture = m_texture1;
	}
}
