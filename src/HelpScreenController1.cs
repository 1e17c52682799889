using UnityEngine;

/// <summary>
/// Empty behaviour; it adds nothing when attached.
/// </summary>
public class HelpScreenController1 : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
