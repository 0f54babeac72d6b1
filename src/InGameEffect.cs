/*
 * Animates a UI effect object that falls down the screen in one of two modes, chosen by bTreasure
 * before Start runs. In normal mode, Start drops the object 100 units, halves its scale and tweens
 * it up and to the right. OnTweenPosEnd then chains a tween downward, and OnScaleEnd sets bMove so
 * Update moves it down at fMoveSpeed. Treasure mode skips the position tweens: it swaps the sprite
 * to "treasure", shows a spinning EffectSprite and starts moving once a scale tween ends. Update
 * acts only in the defense scene or at game start. It turns particles on near the top, sets
 * nGameVictory to 0 when a normal effect passes y -320, and destroys a treasure past y -500.
 */
using UnityEngine;

public class InGameEffect : MonoBehaviour 
{
	private MainRoot MainRootScript;
	private PuzzleManager PuzzleManagerScript;
	private UISprite EffectObjectSprite;
	private UISprite EffectSprite;

	public bool bTreasure = false;
	public bool bRotTreasure = false;
	public bool bMove = false;
	public bool bRight = false;

	private Vector3 vcDir = Vector3.zero;
	private Vector3 vcTweenPos = Vector3.zero;
	public float fMoveSpeed = 0.0f;
	public float fRotSpeed = 0.0f;
	private float fRotValue = 0.0f;
	public GameObject ParticleObject;

	private enum EffectBoomTextureNameList
	{
		boom_effect01,
		boom_effect02,
		boom_effect03,
		boom_effect04,
		boom_effect05,
		boom_effect06,
		TotalCount,
	}

	// Use this for initialization
	void Start () 
	{
		// Child sprites are matched by exact GameObject name; if two children share a name, the
		// last one wins.
		UISprite[] ChildSprite = GetComponentsInChildren<UISprite>();
		for(int i = 0; i < ChildSprite.Length; ++i)
		{
			if(ChildSprite[i].name == "EffectObjectSprite")
			{
				EffectObjectSprite = ChildSprite[i];
			}
			else if(ChildSprite[i].name == "EffectSprite")
			{
				EffectSprite = ChildSprite[i];
			}
		}

		bMove = false;
		Vector3 pos = transform.localPosition;
		pos.y -= 100.0f;
		transform.localPosition = pos;
		transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		vcDir = Vector3.down;
		EffectSprite.enabled = false;

		// Worked example: an object starting at (0,300) drops to (0,200) and tweens to (10,250);
		// OnTweenPosEnd then targets (20,150).
		vcTweenPos = transform.localPosition;
		vcTweenPos.x += 10.0f;
		vcTweenPos.y += 50.0f;

		if(bTreasure == true)		SetTreasure();
		else
		{
			EffectObjectSprite.transform.localRotation = Quaternion.Euler(0, 0, 330f);

			// Only the position tween names a finish callback, so OnTweenPosEnd, not the longer
			// scale tween, drives the chain.
			TweenPosition TweenPos = TweenPosition.Begin(transform.gameObject, 0.3f, vcTweenPos);
			TweenPos.method = UITweener.Method.EaseOut;
			TweenPos.eventReceiver = transform.gameObject;
			TweenPos.callWhenFinished = "OnTweenPosEnd";
			TweenScale TweenScale = TweenScale.Begin(transform.gameObject, 0.6f, Vector3.one);
			TweenScale.method = UITweener.Method.EaseOut;
			TweenScale.eventReceiver = transform.gameObject;
		}
	}

	void Awake () 
	{
		// Awake runs before Start and Update, so both lookups are ready in time; objects named
		// MainRoot and PuzzleManager must exist in the scene.
		MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();	
		PuzzleManagerScript = GameObject.Find("PuzzleManager").GetComponent<PuzzleManager>();
	}

	public void Release()
	{
		Destroy(transform.gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Update continues when either the scene reason is DefenseGameScene or the game reason is
		// StartGame.
		if(MainRootScript.MainSceneEventReason != MainRoot.SceneEventChangeReason.DefenseGameScene &&
			MainRootScript.MainGameEventReason != MainRoot.MainGameEventChangeReason.StartGame)
			return;

		if(bTreasure == false)
		{
			// Fires only once, because after activation ParticleObject.activeSelf is true and the
			// check fails.
			if(transform.localPosition.y <= 200 && ParticleObject.activeSelf == false)
			{
				EffectObjectSprite.GetComponent<TweenRotation>().enabled = true;
				ParticleObject.SetActive(true);
			}

			if(transform.localPosition.y <= -320)	
			{
				PuzzleManagerScript.nGameVictory = 0;
			}
		}
		else
		{
			if(bRotTreasure == true)
			{
				if(transform.localPosition.y <= 200 && ParticleObject.activeSelf == false)
				{
					ParticleObject.SetActive(true);
				}

				float fDeltaTime = Time.smoothDeltaTime;
				// fRotValue falls by fRotSpeed degrees per second and jumps back to 360 once it
				// goes below zero; at 90 it takes about four seconds per turn.
				fRotValue -= fRotSpeed * fDeltaTime;
				if(fRotValue >= 360.0f)		fRotValue = 360.0f;
				else if(fRotValue < 0.0f)	fRotValue = 360.0f;
				EffectSprite.transform.localRotation = Quaternion.Euler(0, 0, fRotValue);
			}

			if(transform.localPosition.y <= -500)	Release();
		}

		// Both modes move only after bMove is set: normal effects get it after the second position
		// tween, treasure effects after the scale tween.
		if(bMove == true)	transform.localPosition += vcDir * Time.smoothDeltaTime * fMoveSpeed;
	}

	public void OnTweenPosEnd()
	{
		Vector3 GoalPos = vcTweenPos;
		GoalPos.x += 10.0f;
		GoalPos.y -= 100.0f;
		TweenPosition TweenPos = TweenPosition.Begin(transform.gameObject, 0.3f, GoalPos);
		TweenPos.method = UITweener.Method.EaseOut;
		TweenPos.eventReceiver = transform.gameObject;
		TweenPos.callWhenFinished = "OnScaleEnd";
	}

	public void OnScaleEnd()
	{
		bMove = true;
	}

	private void SetTreasure()
	{
		TweenScale TweenScale = TweenScale.Begin(transform.gameObject, 0.7f, Vector3.one);
		TweenScale.method = UITweener.Method.EaseOut;
		TweenScale.eventReceiver = transform.gameObject;
		TweenScale.callWhenFinished = "OnScaleEnd";
		// A treasure always falls at 80 units per second, overriding any value set in the
		// inspector.
		fMoveSpeed = 80.0f;
		EffectObjectSprite.spriteName = "treasure";
		EffectSprite.enabled = true;
		bRotTreasure = true;
	}
}
