/*
 * A click runs OnEvent, which switches on EveryEventType to replay the last recording, open the
 * sharing modal, or show the Everyplay view.
 */
using UnityEngine;

public class EveryplayEvent : MonoBehaviour 
{
	public 	eEveryEventType	EveryEventType;
			
	public enum eEveryEventType
	{
		OnPlay = 0,
		OnModal,
		OnEveryPlay,
	}
			
	void OnPlay(){
		Debug.Log("OnPlay");
		Everyplay.PlayLastRecording();
	}
	void OnModal(){
		Debug.Log("OnModal");
		
		GameObject ResultObject = GameObject.Find("ResultGUI");
		// Needs an object named ResultGUI with a UIResult component; its ResultScore is stored as
		// Score metadata before the modal opens.
		Everyplay.SetMetadata("Score", ResultObject.GetComponent<UIResult>().ResultScore);
		Everyplay.ShowSharingModal();
	}
	void OnEveryPlay(){
		Debug.Log("OnEveryPlay");
		Everyplay.Show();
	}
	
	void OnEvent()
	{
		switch( EveryEventType )
		{
			case eEveryEventType.OnPlay: 
			{
				OnPlay();
			}
			break;
			
			case eEveryEventType.OnModal: 
			{
				OnModal();
			}
			break;
			
			case eEveryEventType.OnEveryPlay:
			{
				OnEveryPlay();
			}
			break;
		}
	}
	
	void OnClick()
	{
		OnEvent();
	}
	
}
