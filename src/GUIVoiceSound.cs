/*
 * Plays voice clips for game events through one shared AudioSource. Each method checks
 * GameDataManager's FX_Play first and returns silently when it is false; otherwise it assigns its
 * clip and calls Play, so a new voice line cuts off the current one. Two methods differ:
 * InGameComboSound picks a clip by index, partly at random, and InGameWaitSound will not restart
 * its own clip while it is still playing.
 */
using System;
using UnityEngine;

public class GUIVoiceSound : MonoBehaviour 
{
	private GameDataManager DataManagerScript;

	public	AudioSource				audioSource = null;
	
	public	AudioClip				ReadyClip = null;
	public	AudioClip				GoClip = null;
	public	AudioClip				TimeOverClip = null;
	public  AudioClip				OneMoreGameClip = null;

	/// <summary>
	/// Indexed 0 to 2 by InGameComboSound; slots 0 and 1 are the random picks and slot 2 the fixed
	/// one.
	/// </summary>
	public	AudioClip[]				ComboActionVoiceClip = new AudioClip[3];
	public	AudioClip				FeverClip = null;
	public	AudioClip				DoubleFeverClip = null;
	public	AudioClip				TripleFeverClip = null;
	public	AudioClip				LastsaveVoiceClip = null;
	public	AudioClip				CancelVoiceClip = null;
	public	AudioClip				LevelUpVoiceClip = null;
	public	AudioClip				BestScoreVoiceClip = null;
	
	public	AudioClip				WaitVoiceClip = null;
	
	void Start () 
	{
		GameObject	objMainROOT = GameObject.Find("MainRoot");
		GameObject	objDataManager = GameObject.Find("GameDataManager");
		
		// Found by name in Start, so no voice method may run before Start has run.
		DataManagerScript = objDataManager.GetComponent<GameDataManager>();		
	}
	
	public	void	InGameReadySound()
    {
		if( DataManagerScript.FX_Play == false )
			return;
			
		audioSource.clip = ReadyClip;
		        
		audioSource.Play();		
    }

	public	void	InGameGoSound()
    {
		if( DataManagerScript.FX_Play == false )
			return;
			
		audioSource.clip = GoClip;
		        
		audioSource.Play();		
    }
	
	public	void	InGameTimeOverSound()
    {
		if( DataManagerScript.FX_Play == false )
			return;
			
		audioSource.clip = TimeOverClip;
		        
		audioSource.Play();		
    }
	
	public	void	OneMoreGameSound()
    {
		if( DataManagerScript.FX_Play == false )
			return;
			
		audioSource.clip = OneMoreGameClip;
		        
		audioSource.Play();		
    }

	public	void	InGameComboSound( int nValue )

	{
			if( DataManagerScript.FX_Play == false )
					return;

            // The integer overload of Random.Range excludes its maximum, so this yields 0 or 1,
            // never 2.
            int nIndex = UnityEngine.Random.Range( 0,2 );

            // Example: nValue 2 always plays slot 2; nValue 0, 1, 5 or any other value plays slot
            // 0 or 1 at random.
            if( nValue == 2 )
                    nIndex = nValue;

			audioSource.clip = ComboActionVoiceClip[nIndex];
			        
			audioSource.Play();
	}

	public	void	InGameFeverSound()

	{
		if( DataManagerScript.FX_Play == false )
			return;
			
		audioSource.clip = FeverClip;
		        
		audioSource.Play();	
	}

	public	void	InGameDoubleFeverSound()

	{
		if( DataManagerScript.FX_Play == false )
			return;
			
		audioSource.clip = DoubleFeverClip;
		        
		audioSource.Play();		
	}

	public	void	InGameTripleFeverSound()

	{
		if( DataManagerScript.FX_Play == false )
			return;
			
		audioSource.clip = TripleFeverClip;
		        
		audioSource.Play();		
	}

	public	void	InGameLastSaveSound()
    {
		if( DataManagerScript.FX_Play == false )
			return;
			
		audioSource.clip = LastsaveVoiceClip;
		        
		audioSource.Play();		
    }
	
	public	void	InGameCancelSound()
    {
		if( DataManagerScript.FX_Play == false )
			return;
			
		audioSource.clip = CancelVoiceClip;
		        
		audioSource.Play();		
    }
	
	public	void	LevelUpSound()
    {
		if( DataManagerScript.FX_Play == false )
			return;
			
		audioSource.clip = LevelUpVoiceClip;
		        
		audioSource.Play();						
    }
	
	public	void	BestScoreVoiceSound()
    {
		if( DataManagerScript.FX_Play == false )
			return;
			
		audioSource.clip = BestScoreVoiceClip;
		        
		audioSource.Play();						
    }
	
	public	void	InGameWaitSound()
    {
		if( DataManagerScript.FX_Play == false )
			return;
			
		// Repeated calls while the wait clip is still sounding are ignored, so it plays through
		// instead of restarting; if any other clip is playing, it is cut off and the wait clip
		// starts.
		if( audioSource.isPlaying )
		{
			if( audioSource.clip == WaitVoiceClip )
				return;
		}
			
		audioSource.clip = WaitVoiceClip;
		        
		audioSource.Play();		
    }
}
