/// <summary>
/// The sound setting, kept in the saved settings. Sound is on until it has been turned off.
/// </summary>
public class SoundManager
{
	public static bool IsSoundEnabled()
	{
		return PreviewLabs.PlayerPrefs.GetBool("SoundEnabled", true);
	}
}
