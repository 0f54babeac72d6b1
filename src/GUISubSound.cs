/*
 * Plays five in-game event clips through one shared AudioSource. Each method returns early when
 * GameDataManager's FX_Play is false; otherwise it swaps in its clip and restarts the source,
 * cutting off any clip still playing.
 */
using UnityEngine;

public class GUISubSound : MonoBehaviour 
{
		private GameDataManager DataManagerScript;

		public	AudioSource				audioSource = null;

		public	AudioClip				LeftTimeClip = null;
		public	AudioClip				ShipDestoryClip = null;
		public	AudioClip				BossLaughClip = null;
		public	AudioClip				BossDieClip = null;
		public	AudioClip				ShootingStarClip = null;

		void Start () 
		{
				GameObject	objDataManager = GameObject.Find("GameDataManager");
				// Looked up by name in Start; a sound requested before Start, or with no
				// GameDataManager object in the scene, throws on the FX_Play read.
				DataManagerScript = objDataManager.GetComponent<GameDataManager>();
		}
		
		public	void	InGameLeftTimeSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
						
				audioSource.clip = LeftTimeClip;
						
				audioSource.Play();		
	    }
		
		public	void	ShipDestroySound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
						
				audioSource.clip = ShipDestoryClip;
						
				audioSource.Play();
		}
		
		public	void	BossLaughSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
						
				audioSource.clip = BossLaughClip;
						
				audioSource.Play();		
	    }
		
		public	void	BossDieSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
						
				audioSource.clip = BossDieClip;
						
				audioSource.Play();
		}
		
		public	void	ShootingStarSound()
	    {
				if( DataManagerScript.FX_Play == false )
						return;
						
				audioSource.clip = ShootingStarClip;
						
				audioSource.Play();
		}
		
} 
