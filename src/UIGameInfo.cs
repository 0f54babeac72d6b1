using UnityEngine;

/// <summary>
/// Popup whose only action is closing itself through the GUI manager.
/// </summary>
public class UIGameInfo : MonoBehaviour
{
	private void Start()
	{
		GameObject gameObject = GameObject.Find("LinePangGUIManager");
		this.GUIManagerScript = gameObject.GetComponent<GameGUIManager>();
	}

	private void Update()
	{
	}

	/// <summary>
	/// Plays the button sound first, then closes the popup beneath via ClosePrevPopup(false).
	/// </summary>
	public void OnPopupClose()
	{
		GameObject gameObject = GameObject.Find("GUISound");
		GUISound component = gameObject.GetComponent<GUISound>();
		component.UIButtonSound();
		this.GUIManagerScript.ClosePrevPopup(false);
	}

	private GameGUIManager GUIManagerScript;
}
