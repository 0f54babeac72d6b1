/*
 * Info popup: Start caches the GUI manager by object name, and closing plays the button sound,
 * then has that manager close the previous popup.
 */
using UnityEngine;

public class UIGameInfo : MonoBehaviour
{
	private void Start()
	{
		this.GUIManagerScript = GameObject.Find("LinePangGUIManager").GetComponent<GameGUIManager>();
	}

	private void Update()
	{
	}

	public void OnPopupClose()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		this.GUIManagerScript.ClosePrevPopup(false);
	}

	private GameGUIManager GUIManagerScript;
}
