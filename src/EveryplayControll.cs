using System;
using System.Collections;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Wraps the Everyplay SDK behind static calls; mThis is the instance those calls use, so exactly
/// one must be live in the scene.
/// </summary>
public class EveryplayControll : MonoBehaviour 
{
	public static EveryplayControll	mThis;
	
	void Awake() 
	{
		// Register callbacks
		Everyplay.ReadyForRecording += OnReadyForRecording;
		Everyplay.RecordingStarted += RecordingStarted;
		Everyplay.RecordingStopped += RecordingStopped;
		Everyplay.ReadyForRecording += ReadyForRecording;
		
		// Check if Everyplay recording is available
		 if (!Everyplay.IsRecordingSupported()) {
			// Recording not supported on this device or by the user
		 }
	}
	
	void Start ()
	{
		// Assigned in Start, so the static calls throw a null reference if made before this
		// object's Start has run.
		mThis = this;
		Everyplay.Initialize();
	}
	
	void OnDestroy() 
	{
		// Unregister callbacks
		Everyplay.RecordingStarted -= RecordingStarted;
		Everyplay.RecordingStopped -= RecordingStopped;
		Everyplay.ReadyForRecording -= ReadyForRecording;
		Everyplay.ReadyForRecording -= OnReadyForRecording;
	}

#region User Action
	public static void StartRecording()
	{
		Everyplay.StartRecording();
	}
	
	public static void StopRecording()
	{
		// Stopping is delayed by the coroutine so the last three seconds after the call still end
		// up in the clip.
		mThis.StartCoroutine( mThis.iStopRecording() );
	}
	
	public static void NowStopRecording()
	{
		if( Everyplay.IsRecording() )
		{
			// Cancels a pending delayed stop so it cannot fire against a later recording.
			mThis.StopAllCoroutines();
			Everyplay.StopRecording();
		}
	}
	
	public static void Sharing()
	{
		Everyplay.ShowSharingModal();
	}
#endregion
	
#region System CallBack
	IEnumerator iStopRecording()
	{
		// Three seconds of extra footage are captured before the recording ends.
		yield return new WaitForSeconds(3.0f);
		
		Everyplay.StopRecording ();
	}
	
	void RecordingStarted() {
		
	}
	
	void RecordingStopped() {
		
	}
	
	void ReadyForRecording( bool enabled ) {
		// required, called to enable capturing or notify that capturer is not properly initialized
		// parameters:
		//   enabled - true if we can start capturing, false otherwise
	}
#endregion

	void OnReadyForRecording(bool enabled) 
	{
        

	}
}
