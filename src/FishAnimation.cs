/*
 * Loops a background fish while the start menu is shown. MainRoot's scene-change event hides the
 * object in the main and defense game scenes and, on entering the start menu, shows it and calls
 * SetAni. SetAni sets a random height from a band picked by the tag and a random start delay;
 * Update counts that delay down, plays MovingClip at a random speed, and when the clip stops calls
 * SetAni again. Update does nothing unless MainRoot reports the start menu scene.
 */
using System;
using UnityEngine;

public class FishAnimation : MonoBehaviour 
{
	private MainRoot MainRootScript;
	
	public Animation					AniObject = null;
	public AnimationClip 				MovingClip	= null;
	
	private bool					bMoving = false;
	private bool					bPlayAni = false;
	private float					fStartDealy;
	
	private int						nType;
	
	void Start () 
	{
		// Tags other than these three leave nType at its default 0, so such a fish uses the first
		// height band.
		if (tag == "BGfish04")
		{
			nType = 0;
		}
		else if (tag == "BGfish05")
		{
			nType = 1;	
		}
		else if (tag == "BGfish06")
		{
			nType = 2;	
		}
	}
	
	void Awake()
	{
		// Throws if no MainRoot object with a MainRoot component exists, since the lookup result
		// is used without a check.
		MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();
		
		MainRootScript.ActiveSceneEventChanged += new MainRoot.SceneEventHandler (Instance_ActiveSceneEventChanged);
	}

	void Instance_ActiveSceneEventChanged (object sender, MainRoot.SceneEventChangeReason reason)
	{
		switch( reason )
		{
			case MainRoot.SceneEventChangeReason.MainGameScene:
			case MainRoot.SceneEventChangeReason.DefenseGameScene:
			{
				gameObject.SetActive(false);
			}
			break;
			
			case MainRoot.SceneEventChangeReason.StartLoadingScene:
			{
			}
			break;
			
			case MainRoot.SceneEventChangeReason.StartMenuScene:
			{
				gameObject.SetActive(true);
				
				SetAni();
			}
			break;
		}
	}
	

	void Update () 
	{
		if( MainRootScript.MainSceneEventReason == MainRoot.SceneEventChangeReason.StartMenuScene )
		{
			if( bPlayAni )
			{
				// Once the clip has finished, SetAni starts a fresh wait-then-swim cycle from a
				// new height.
				if( !AniObject.IsPlaying( MovingClip.name ) )
				{
					SetAni();
				}
			}
			else
			{
				if( bMoving )
				{
					fStartDealy -= Time.smoothDeltaTime;
					
					if( fStartDealy <= 0.0f )
					{					
						bPlayAni = true;
						fStartDealy = 0.0f;
						
						AniObject.clip = MovingClip;						
						// Example: a speed of 1.5 plays the clip in two thirds of its length, 0.8
						// in 1.25 times its length.
						float	fRandomSpeed = UnityEngine.Random.Range( 0.8f,1.5f );
						AniObject[MovingClip.name].speed = fRandomSpeed;
						AniObject.Play();
					}
				}
			}
		}	
	}
	
	void SetAni()
	{
		bMoving = true;
		bPlayAni = false;
		// Clearing bPlayAni while bMoving is set sends Update into the countdown branch; a delay
		// of 2.0 means about two seconds before the fish starts swimming.
		fStartDealy = UnityEngine.Random.Range(0.0f,3.5f);
		
		switch( nType )
		{
			case 0:
			{
				Vector3 vPos = transform.localPosition;
				float	fRandomResult = UnityEngine.Random.Range( 1277.0f,1406.0f );
				vPos.y = fRandomResult;
				this.transform.localPosition = vPos;
			}
			break;
			
			case 1:
			{
				Vector3 vPos = transform.localPosition;
				float	fRandomResult = UnityEngine.Random.Range( 1448.0f,1566.0f );
				vPos.y = fRandomResult;
				this.transform.localPosition = vPos;
			}
			break;
			
			case 2:
			{
				Vector3 vPos = transform.localPosition;
				float	fRandomResult = UnityEngine.Random.Range( 1200.0f,1375.0f );
				vPos.y = fRandomResult;
				this.transform.localPosition = vPos;
			}
			break;
		}
		
	}
	
}
