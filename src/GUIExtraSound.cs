/*
 * Plays effect clips through one shared AudioSource. Every public method returns at once when
 * GameDataManager's FX_Play is false; otherwise it assigns its clip and calls Play, which restarts
 * the source, so a new sound cuts off whichever clip was playing.
 */
using UnityEngine;

public class GUIExtraSound : MonoBehaviour 
{
		private GameDataManager DataManagerScript;

		public	AudioSource				audioSource = null;
		
		public	AudioClip				PangDownClip = null;
		public	AudioClip				PangDownManyClip = null;
		
		public	AudioClip				StartWhaleClip = null;
		
		
		public	AudioClip				DieClip1 = null;
		public	AudioClip				DieClip2 = null;
		public	AudioClip				DieClip3 = null;
		
		public	AudioClip				BossDieClip = null;
		
		public	AudioClip				HahahaClip = null;
		
		void Start () 
		{
				GameObject	objDataManager = GameObject.Find("GameDataManager");
				// Found by name in Start, so the sound methods throw if called before this Start
				// has run or if no GameDataManager object exists.
				DataManagerScript = objDataManager.GetComponent<GameDataManager>();
		}
		
		public void	InGamePuzzlePangSound( bool bMany )
		{
				if( DataManagerScript.FX_Play == false )
						return;
				
				// The caller's bMany flag is the only thing choosing between the two clips; both
				// go through the same FX_Play check and source.
				if( bMany == true )
						audioSource.clip = PangDownManyClip;
				else
						audioSource.clip = PangDownClip;
						
				audioSource.Play();
		}
		
		public	void	StartWhaleSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = StartWhaleClip;		       
				audioSource.Play();		
	    }
		
		/// <summary>
		/// The three death sounds differ only in clip; the caller decides which one to play.
		/// </summary>
		public	void	DieSound1()
	    {
						
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = DieClip1;		        
				audioSource.Play();		
	    }
		
		public	void	DieSound2()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = DieClip2;		        
				audioSource.Play();
		}
		
		public	void	DieSound3()
	    {
						
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = DieClip3;
		        audioSource.Play();
	    }
		
		public	void	BossDieSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = BossDieClip;		        
				audioSource.Play();		
	    }
		
		public	void	HahahaSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
							
				audioSource.clip = HahahaClip;		        
				audioSource.Play();
		}
	}
