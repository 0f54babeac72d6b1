using UnityEngine;

/// <summary>
/// Holds the sound and vibration switches. They are hidden in the Inspector, so they are set only
/// from code.
/// </summary>
public class GameOptionManager : MonoBehaviour
{
	[HideInInspector] 
	public bool BGM_Play;
	[HideInInspector] 
	public bool FX_Play;
    [HideInInspector]
    public bool Vibration;

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
