// Stand-in for the Everyplay SDK (gameplay video recording and sharing): calls are printed; recording is not
// supported here, so nothing is ever recorded.
using UnityEngine;

public static class Everyplay
{
	public delegate void ReadyForRecordingDelegate(bool enabled);
	public delegate void RecordingStartedDelegate();
	public delegate void RecordingStoppedDelegate();
	public static event ReadyForRecordingDelegate ReadyForRecording;
	public static event RecordingStartedDelegate RecordingStarted;
	public static event RecordingStoppedDelegate RecordingStopped;

	static void Print(string call) { StandIn.Engine.Print("Everyplay " + call); }
	public static void Initialize() { Print("Initialize"); }
	public static bool IsRecordingSupported() { return false; }
	public static bool IsRecording() { return false; }
	public static void StartRecording() { Print("StartRecording (not supported)"); }
	public static void StopRecording() { Print("StopRecording"); }
	public static void PlayLastRecording() { Print("PlayLastRecording"); }
	public static void ShowSharingModal() { Print("ShowSharingModal"); }
	public static void Show() { Print("Show"); }
	public static void SetMetadata(string key, object value) { Print("SetMetadata " + key + "=" + value); }
}
