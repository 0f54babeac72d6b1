/*
 * Plays interface and puzzle effect clips through one shared AudioSource, each method gated on
 * GameDataManager's FX_Play and each clip assignment restarting the source, so a new sound cuts
 * off the previous one. PuzzleSelectedSound adds a throttle: Update counts fSelectedPuzzleDealySec
 * down to zero, and while it is above zero a repeat call that would interrupt one of the three
 * selection clips is dropped. Its nCount chooses among those three clips.
 */
using UnityEngine;

public class GUISound : MonoBehaviour 
{
		private GameDataManager DataManagerScript;

		public	AudioSource				audioSource = null;

		public	AudioClip				BubbleDownClip = null;
		public	AudioClip				BubbleDownManyClip = null;
		public	AudioClip				BubbleCancelClip = null;
		
		public	AudioClip				UIButtonClip = null;
		public	AudioClip				UIPurchaseClip = null;
		public	AudioClip				UIItemSelectClip = null;
		public	AudioClip				UIStartButtonClip = null;
		
		public	AudioClip				UrchinBoomClip = null;
		public	AudioClip				UrchinStartClip = null;
		
		public	AudioClip				WhistleClip = null;
		public	AudioClip				WhistleAlignClip = null;
		public	AudioClip				BoosterClip = null;

		public	AudioClip				ResultPopupClip = null;
		public	AudioClip				ScoreVoiceClip = null;
		
		public	AudioClip				GachaClip = null;
		public	AudioClip				GachaOpenClip = null;
		public	AudioClip				GachaRankClip1 = null;
		public	AudioClip				GachaRankClip2 = null;
		public	AudioClip				GachaRankClip3 = null;

		public	AudioClip[]				FeverStarClip = new AudioClip[10];	
		
		public	AudioClip				SelectedPuzzleClip1 = null;
		public	AudioClip				SelectedPuzzleClip2 = null;
		public	AudioClip				SelectedPuzzleClip3 = null;
		
		/// <summary>
		/// Seconds left before a playing selection clip may be interrupted by another selection
		/// sound; set to 0.05 on each play and held at zero once expired.
		/// </summary>
		float								fSelectedPuzzleDealySec;
		
		void Start () 
		{
				GameObject	objMainROOT = GameObject.Find("MainRoot");
				GameObject	objDataManager = GameObject.Find("GameDataManager");
				
				// Found by name in Start; every sound method reads FX_Play from it, so none may be
				// called before Start has run.
				DataManagerScript = objDataManager.GetComponent<GameDataManager>();
		}
		
		void Update () 
		{
				// smoothDeltaTime is used, so the countdown follows the smoothed frame time rather
				// than the exact last frame.
				fSelectedPuzzleDealySec -= Time.smoothDeltaTime;
				
				// Clamping keeps the value from drifting negative, so the greater-than-zero test
				// in PuzzleSelectedSound only sees real remaining time.
				if( fSelectedPuzzleDealySec <= 0.0f )
				{
						fSelectedPuzzleDealySec = 0.0f;
				}
		}
		
		public		void	PuzzleSelectedSound( int nCount )
		{
				if( DataManagerScript.FX_Play == false )
						return;
						
				// The throttle applies only while the source is still playing a selection clip; if
				// it is silent or playing any other clip, the new selection sound always starts.
				if( audioSource.isPlaying )
				{
						if( audioSource.clip == SelectedPuzzleClip3 ||
							audioSource.clip == SelectedPuzzleClip2 ||
							audioSource.clip == SelectedPuzzleClip1 )
						{
								// Example: a call at 0.00 s sets the timer to 0.05; a call at 0.02
								// s finds about 0.03 left and is dropped; a call at 0.06 s finds
								// the timer at 0 and restarts the clip.
								if( fSelectedPuzzleDealySec > 0.0f )
								{
										return;
								}
						}
				}
				
				fSelectedPuzzleDealySec = 0.05f;
				
				// Example: nCount 6 or more plays SelectedPuzzleClip3, 4 or 5 plays
				// SelectedPuzzleClip2, and 3 or anything lower, including zero or negative, plays
				// SelectedPuzzleClip1.
				if( nCount >= 6 )
						audioSource.clip = SelectedPuzzleClip3;
				else if( nCount >= 4 )
						audioSource.clip = SelectedPuzzleClip2;
				else
						audioSource.clip = SelectedPuzzleClip1;
						
				audioSource.Play();
		}
		
		public	void	ResultPopupSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = ResultPopupClip;		
				audioSource.Play();	
	    }
		
		public	void	ScoreVoiceSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = ScoreVoiceClip;		
				audioSource.Play();	
	    }		
		
		public	void	UIButtonSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = UIButtonClip;		
				audioSource.Play();	
	    }
		
		public	void	UIPurchaseSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = UIPurchaseClip;		
				audioSource.Play();	
	    }
		
		public	void	UIItemSelectSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = UIItemSelectClip;		
				audioSource.Play();		
	    }
		
		public	void	UIStartButtonSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = UIStartButtonClip;		
				audioSource.Play();		
	    }
		
		public	void	InGameBubbleDownSound( bool bMany )
	    {
	    }
		
		public	void	InGameBubbleCancelSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
						

				audioSource.clip = BubbleCancelClip;
						
				audioSource.Play();		
	    }
		
		public	void	UrchinBoomSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = UrchinBoomClip;		        
				audioSource.Play();		
	    }
		
		public	void	UrchinStartSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = UrchinStartClip;		        
				audioSource.Play();		
	    }
		
		public	void	WhistleSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = WhistleClip;		        
				audioSource.Play();		
	    }
		
		public	void	WhistleAlignSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = WhistleAlignClip;		        
				audioSource.Play();		
	    }
		
		public	void	BoosterSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = BoosterClip;		        
				audioSource.Play();		
	    }
		
		public	void	GachaSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = GachaClip;		        
				audioSource.Play();		
	    }
		
		public	void	GachaOpenSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = GachaOpenClip;		        
				audioSource.Play();		
	    }
		
		public	void	GachaRankSound1()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = GachaRankClip1;		        
				audioSource.Play();		
	    }
		
		public	void	GachaRankSound2()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = GachaRankClip2;		        
				audioSource.Play();		
	    }
		
		public	void	GachaRankSound3()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = GachaRankClip3;		        
				audioSource.Play();		
	    }
		
		public	void	FeverStarSound( int nFeverType, int nCount )
	    {
	    }	
}
