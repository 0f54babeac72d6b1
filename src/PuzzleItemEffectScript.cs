/*
 * Drives one short-lived effect sprite in the puzzle scene: a gold item, a time item, a fever star
 * or a damage star. The spawner picks the mode before Start runs, by setting its flag through
 * SetTimePos, SetFeverStar(int, int, bool), SetDamageStar or the Inspector. Start finds the named
 * child sprites and label, then calls the matching Set method, which bobs the object and scales
 * its sprite up. When that scale tween ends, OnScaleEnd flies the object to vecLastPos and chains
 * to the mode's finisher, which may hit or slow the ship; each path ends in Destroy. The object
 * also destroys itself when MainRoot reports that the menu scene is starting.
 */
using UnityEngine;
using System;

public class PuzzleItemEffectScript : MonoBehaviour 
{
	private MainRoot MainRootScript;
	
	private ShipDataScript ShipScript;
	
	private GameObject PuzzleItemObject;
	
	private UISprite UIPuzzleItemEffect;
	private UISprite UIPuzzleParticleEffect;
	private UISprite UIPuzzleSubParticleEffect;
	private UILabel UIPuzzleDamageLabel;
	
	/// <summary>
	/// Target of the final flight. It keeps its previous value, zero by default, when no mode sets
	/// it, for example when a fever count outside 1 to 5 is given.
	/// </summary>
	private Vector3 vecLastPos = Vector3.zero;
	
	public bool SetGold = false;
	
	public bool SetTime = false;
	
	public bool SetFever = false;
	private bool bUpFever = false;
	private int nCurrentFeverType = 0;
	private int nCurrentFeverCount = 0;
	
	public bool SetDamage = false;
	private bool bFever = false;
	/// <summary>
	/// Index of the current burst frame, 0 to 29, which Update advances once the damage star has
	/// landed.
	/// </summary>
	private int nDrawTexture = 0;
	private float fEffectDelaySec = 0.0f;
	private bool bUpdateEffect = false;	
	private int LinkCount = 0;
	private float fStarDelay = 0.0f;
	private float StarDamage = 0.0f;
	/// <summary>
	/// Sets the damage sprite and multiplier. Only BubbleColor % 4 selects the sprite, while the
	/// full value scales the shown damage number.
	/// </summary>
	public int BubbleColor = 1;
	
	private enum PuzzleEffectTextureNameList
	{
		/// <summary>
		/// Member names become sprite names through ToString, and member order is the playback
		/// order, so renaming or reordering members changes the animation.
		/// </summary>
		neww_b_bubble0000,
		neww_b_bubble0001,
		neww_b_bubble0002,
		neww_b_bubble0003,
		neww_b_bubble0004,
		neww_b_bubble0005,
		neww_b_bubble0006,
		neww_b_bubble0007,
		neww_b_bubble0008,
		neww_b_bubble0009,
		neww_b_bubble0010,
		neww_b_bubble0011,
		neww_b_bubble0012,
		neww_b_bubble0013,
		neww_b_bubble0014,
		neww_b_bubble0015,
		neww_b_bubble0016,
		neww_b_bubble0017,
		neww_b_bubble0018,
		neww_b_bubble0019,
		neww_b_bubble0020,
		neww_b_bubble0021,
		neww_b_bubble0022,
		neww_b_bubble0023,
		neww_b_bubble0024,
		neww_b_bubble0025,
		neww_b_bubble0026,
		neww_b_bubble0027,
		neww_b_bubble0028,
		neww_b_bubble0029,
		
		/// <summary>
		/// Frame count, 30. Update wraps the index and ends the effect when it reaches this value.
		/// </summary>
		TotalCount
	}
	
	private enum PuzzleFeverEffectTextureNameList
	{
		fx_a_dd0000,
		fx_a_dd0001,
		fx_a_dd0002,
		fx_a_dd0003,
		fx_a_dd0004,
		fx_a_dd0005,
		fx_a_dd0006,
		fx_a_dd0007,
		fx_a_dd0008,
		fx_a_dd0009,
		fx_a_dd0010,
		fx_a_dd0011,
		fx_a_dd0012,
		fx_a_dd0013,
		fx_a_dd0014,
		fx_a_dd0015,
		
		TotalCount
	}
	
	void Start() 
	{
		MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();
		
		ShipScript = GameObject.Find("ShipDataSettings").GetComponent<ShipDataScript>();
		
		int iChildren = transform.childCount; 
		for(int iCount = 0; iCount < iChildren; iCount++)
		{
			Transform Child = transform.GetChild(iCount);
			
			if(Child.gameObject.name == "PuzzleItemEffectObject")
			{
				PuzzleItemObject = Child.gameObject;
				
				UISprite[] SpriteList = PuzzleItemObject.GetComponentsInChildren<UISprite>();
				for(int jCount = 0; jCount < SpriteList.Length; jCount++)
				{
					if(SpriteList[jCount].name == "UIPuzzleItemEffect")
					{
						UIPuzzleItemEffect = SpriteList[jCount];
					}
					else if(SpriteList[jCount].name == "UIPuzzleParticleEffect")
					{
						UIPuzzleParticleEffect = SpriteList[jCount];
						UIPuzzleParticleEffect.enabled = false;
					}
					else if(SpriteList[jCount].name == "UIPuzzleSubParticleEffect")
					{
						UIPuzzleSubParticleEffect = SpriteList[jCount];
						UIPuzzleSubParticleEffect.enabled = false;
					}
				}
				
				UILabel[] LabelList = PuzzleItemObject.GetComponentsInChildren<UILabel>();
				for(int jCount = 0; jCount < LabelList.Length; jCount++)
				{
					if(LabelList[jCount].name == "UIPuzzleDamageLabel")
					{
						UIPuzzleDamageLabel = LabelList[jCount];
						UIPuzzleDamageLabel.enabled = false;
					}
				}
			}
		}
		// The sprite starts at 0.6 scale so that the Set methods' tween grows it to 1.2.
		PuzzleItemObject.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
		
		// The flags are read here, so they must be set before this Start runs, for example right
		// after instantiation. If several flags are set, each matching method runs in this order.
		if(SetGold == true)
		{
			SetGoldItem();
		}
		if(SetTime == true)
		{
			SetTimeItem();
			
		}
		if(SetFever == true)
		{
			SetFeverStar();
		}
		if(SetDamage == true)
		{
			SetDamageEffect();
		}
		
		// Every path that destroys the object unsubscribes first, so MainRoot does not keep a
		// handler for a destroyed component.
		MainRootScript.ActiveSceneEventChanged += Instance_ActiveSceneEventChanged;
	}
	
	void Instance_ActiveSceneEventChanged(object sender, MainRoot.SceneEventChangeReason reason)
	{
		switch (reason)
		{
		// The start of a loading scene needs no action; only the menu scene removes the effect.
		case MainRoot.SceneEventChangeReason.StartLoadingScene:
				break;
		case MainRoot.SceneEventChangeReason.StartMenuScene:
				MainRootScript.ActiveSceneEventChanged -= Instance_ActiveSceneEventChanged;
				
				if(gameObject != null)
				{
					Destroy(gameObject);
				}
				break;
		}
	}
	
	void Update() 
	{
		if(bUpdateEffect == true)
		{
			fEffectDelaySec = fEffectDelaySec + Time.smoothDeltaTime;
			// At most one frame advances per Update, once 0.016 seconds have built up. The 30
			// frames therefore take about half a second at least, and longer at low frame rates.
			if(fEffectDelaySec >= 0.016f)
			{
				fEffectDelaySec = 0.0f;
				
				PuzzleEffectTextureNameList PuzzleTextureName = (PuzzleEffectTextureNameList)nDrawTexture;
				UIPuzzleParticleEffect.spriteName = PuzzleTextureName.ToString();
				UIPuzzleParticleEffect.MakePixelPerfect();
				
				nDrawTexture++;
				// After the last frame, index 29, the counter reaches 30, is reset, and the object
				// is destroyed.
				if(nDrawTexture >= (int)PuzzleEffectTextureNameList.TotalCount)
				{
					nDrawTexture = 0;
					
					OnPositionMovingDestroy();
				}
			}
		}
	}
	
	public void SetDamageEffect()
	{
		UIPuzzleItemEffect.enabled = true;
		// BubbleColor 1 gives attack_bubble2 and BubbleColor 4 gives attack_bubble1, since the
		// suffix is BubbleColor % 4 + 1, which ranges from 1 to 4 for non-negative colors.
		UIPuzzleItemEffect.spriteName = "attack_bubble" + (BubbleColor % 4 + 1).ToString();
		UIPuzzleItemEffect.MakePixelPerfect();
		UIPuzzleItemEffect.transform.localScale = Vector3.one * 0.6f;
		
		Vector3 vecPosition = transform.localPosition;
		vecPosition.y -= 48.0f;
		// Bobs 48 units down and back with PingPong. The delay from SetDamageStar staggers this
		// star against the others.
		TweenPosition PositionTween = TweenPosition.Begin(gameObject, 0.3f, vecPosition);
		PositionTween.style = UITweener.Style.PingPong;
		PositionTween.method = UITweener.Method.EaseInOut;
		PositionTween.delay = fStarDelay;
		
		TweenScale ScaleTween = TweenScale.Begin(PuzzleItemObject, 0.2f, new Vector3(1.2f, 1.2f, 1.0f));
		ScaleTween.method = UITweener.Method.EaseOut;
		ScaleTween.delay = fStarDelay;
		// When the scale-up ends, OnScaleEnd starts the flight to vecLastPos.
		ScaleTween.eventReceiver = gameObject;
		ScaleTween.callWhenFinished = "OnScaleEnd";
	}
	
	public void SetFeverStar()
	{
		UIPuzzleItemEffect.enabled = true;
		UIPuzzleItemEffect.spriteName = "level_star";
		UIPuzzleItemEffect.width = 36;
		UIPuzzleItemEffect.height = 36;
		
		Vector3 vecPosition = transform.localPosition;
		vecPosition.y -= 48.0f;
		TweenPosition PositionTween = TweenPosition.Begin(gameObject, 0.3f, vecPosition);
		PositionTween.style = UITweener.Style.PingPong;
		PositionTween.method = UITweener.Method.EaseInOut;
		
		TweenScale ScaleTween = TweenScale.Begin(PuzzleItemObject, 0.4f, new Vector3(1.2f, 1.2f, 1.0f));
		ScaleTween.method = UITweener.Method.EaseOut;
		ScaleTween.eventReceiver = gameObject;
		ScaleTween.callWhenFinished = "OnScaleEnd";
		
		// Slots 1 to 5 sit in one row, at x from -159.5 to 148.5. bUpFever picks the upper row at
		// y 374 or the lower row at y -340.
		if(bUpFever == true)
		{
			switch(nCurrentFeverCount)
			{
			case 1:	vecLastPos = new Vector3(-159.5f, 374.0f, -2.0f);	break;
			case 2:	vecLastPos = new Vector3(-82.5f, 374.0f, -2.0f);	break;
			case 3:	vecLastPos = new Vector3(-4.5f, 374.0f, -2.0f);		break;
			case 4:	vecLastPos = new Vector3(73.5f, 374.0f, -2.0f);		break;
			case 5:	vecLastPos = new Vector3(148.5f, 374.0f, -2.0f);	break;
			}
		}
		else
		{
			switch(nCurrentFeverCount)
			{
			case 1:	vecLastPos = new Vector3(-159.5f, -340.0f, -2.0f);	break;
			case 2:	vecLastPos = new Vector3(-82.5f, -340.0f, -2.0f);	break;
			case 3:	vecLastPos = new Vector3(-4.5f, -340.0f, -2.0f);	break;
			case 4:	vecLastPos = new Vector3(73.5f, -340.0f, -2.0f);	break;
			case 5:	vecLastPos = new Vector3(148.5f, -340.0f, -2.0f);	break;
			}
		}
	}
	
	public void SetGoldItem()
	{
		UIPuzzleItemEffect.enabled = true;
		UIPuzzleItemEffect.spriteName = "main_popup_gold";
		UIPuzzleItemEffect.width = 35;
		UIPuzzleItemEffect.height = 36;
		
		Vector3 vecPosition = transform.localPosition;
		vecPosition.y -= 48.0f;
		TweenPosition PositionTween = TweenPosition.Begin(gameObject, 0.3f, vecPosition);
		PositionTween.style = UITweener.Style.PingPong;
		PositionTween.method = UITweener.Method.EaseInOut;
		
		TweenScale ScaleTween = TweenScale.Begin(PuzzleItemObject, 0.4f, new Vector3(1.2f, 1.2f, 1.0f));
		ScaleTween.method = UITweener.Method.EaseOut;
		ScaleTween.eventReceiver = gameObject;
		ScaleTween.callWhenFinished = "OnScaleEnd";
		
		// Gold always flies to the same fixed point.
		vecLastPos = new Vector3(-215.0f, 350.0f, -2.0f);
	}
	
	public void SetTimeItem()
	{
		UIPuzzleItemEffect.enabled = true;
		UIPuzzleItemEffect.spriteName = "sand_clock";
		UIPuzzleItemEffect.MakePixelPerfect();
		
		Vector3 vecPosition = transform.localPosition;
		vecPosition.y -= 48.0f;
		TweenPosition PositionTween = TweenPosition.Begin(gameObject, 0.3f, vecPosition);
		PositionTween.style = UITweener.Style.PingPong;
		PositionTween.method = UITweener.Method.EaseInOut;
		
		TweenScale ScaleTween = TweenScale.Begin(PuzzleItemObject, 0.4f, new Vector3(1.2f, 1.2f, 1.0f));
		ScaleTween.method = UITweener.Method.EaseOut;
		ScaleTween.eventReceiver = gameObject;
		ScaleTween.callWhenFinished = "OnScaleEnd";
	}
	
	/// <summary>
	/// Called by the spawner before Start; sets the time flag and the landing point.
	/// </summary>
	public void SetTimePos(Vector3 vecPos)
	{
		SetTime = true;
		vecLastPos = vecPos;
	}
	
	/// <summary>
	/// nFeverCount picks the landing slot used by SetFeverStar().
	/// </summary>
	public void SetFeverStar(int nFeverType, int nFeverCount, bool bUpStar)
	{
		SetFever = true;
		nCurrentFeverType = nFeverType;
		nCurrentFeverCount = nFeverCount;
		bUpFever = bUpStar;
	}
	
	/// <summary>
	/// Stores the landing point shifted 20 left and 1 down with z set to 0, plus the delay and
	/// damage that SetDamageEffect and OnUpdateEffect use.
	/// </summary>
	public void SetDamageStar(Vector3 vecPos, int nLinkCount, float fDelay, float fDamage)
	{
		SetDamage = true;
		vecLastPos = vecPos;
		vecLastPos.x -= 20.0f;
		vecLastPos.y -= 1.0f;
		vecLastPos.z = 0.0f;
		LinkCount = nLinkCount;
		fStarDelay = fDelay;
		StarDamage = fDamage;
	}
	
	public void OnScaleEnd()
	{
		TweenPosition PositionTween = TweenPosition.Begin(gameObject, 0.4f, vecLastPos);
		// Once replaces PingPong, so this flight plays a single time and then fires the finisher
		// chosen below.
		PositionTween.style = UITweener.Style.Once;
		PositionTween.method = UITweener.Method.EaseInOut;
		// Damage takes priority over time. Everything else, gold and fever stars included, is
		// destroyed on landing.
		if(SetDamage == true)
		{
			PositionTween.AddOnFinished(new EventDelegate(OnUpdateEffect));
		}
		else if(SetTime == true)
		{
			PositionTween.AddOnFinished(new EventDelegate(OnUpdateTimeEffect));
		}
		else
		{
			PositionTween.AddOnFinished(new EventDelegate(OnPositionMovingDestroy));
		}
		
		// Gold keeps its enlarged scale in flight, damage and time stars return to full size, and
		// fever stars shrink back to 0.6.
		if(SetGold == true)
		{
		}
		else if(SetDamage == true || SetTime == true)
		{
			TweenScale.Begin(PuzzleItemObject, 0.4f, Vector3.one);
		}
		else
		{
			TweenScale.Begin(PuzzleItemObject, 0.4f, new Vector3(0.6f, 0.6f, 1.0f));
		}
	}
	
	public void OnUpdateTimeEffect()
	{
		gameObject.GetComponent<UITweener>().RemoveOnFinished(new EventDelegate(OnUpdateTimeEffect));
		
		// The time item slows the ship only when it is marked slow; it is destroyed where it landed
		// either way.
		if(ShipScript.bShipSlow == true)
		{
			// The flag is cleared before SlowShip so that only one time item consumes it.
			ShipScript.bShipSlow = false;
			ShipScript.SlowShip(0.5f, true);
		}
		OnPositionMovingDestroy();
	}
	
	public void OnUpdateEffect()
	{
		gameObject.GetComponent<UITweener>().RemoveOnFinished(new EventDelegate(OnUpdateEffect));
		
		ShipScript.ShipHit(StarDamage);
		
		UIPuzzleItemEffect.enabled = false;
		UIPuzzleSubParticleEffect.enabled = true;
		UIPuzzleDamageLabel.enabled = true;
		// The shown damage is StarDamage × 100 × (BubbleColor + 1), truncated; for example, 0.5
		// damage with BubbleColor 1 shows 100.
		UIPuzzleDamageLabel.text = ((int)(StarDamage * 100 * (BubbleColor + 1))).ToString();
		
		Vector3 vecPos = UIPuzzleDamageLabel.transform.localPosition;
		vecPos.y = 250.0f;
		// The label rises to y 250 while fading out over one second.
		TweenPosition.Begin(UIPuzzleDamageLabel.gameObject, 1.0f, vecPos);
		TweenAlpha.Begin(UIPuzzleDamageLabel.gameObject, 1.0f, 0.0f);
		// When BubbleColor % 4 equals 1, the hit sprite is larger: it shrinks from 0.75 to 0.65
		// instead of from 0.5 to 0.4.
		if(BubbleColor % 4 == 1)
		{
			UIPuzzleSubParticleEffect.transform.localScale = Vector3.one * 0.75f;
			TweenScale ScaleTween = TweenScale.Begin(UIPuzzleSubParticleEffect.gameObject, 0.3f, new Vector3(0.65f, 0.65f, 1.0f));
			ScaleTween.method = UITweener.Method.EaseOut;
			ScaleTween.AddOnFinished(new EventDelegate(OnEffectDisable));
		}
		else
		{
			UIPuzzleSubParticleEffect.transform.localScale = Vector3.one * 0.5f;
			TweenScale ScaleTween = TweenScale.Begin(UIPuzzleSubParticleEffect.gameObject, 0.3f, new Vector3(0.4f, 0.4f, 1.0f));
			ScaleTween.method = UITweener.Method.EaseOut;
			ScaleTween.AddOnFinished(new EventDelegate(OnEffectDisable));
		}
		
		// The integer overload of Random.Range excludes its maximum, so the hit sprite lands from
		// -50 to 49 on each axis and tilts from -45 to 44 degrees.
		UIPuzzleSubParticleEffect.transform.localPosition = new Vector3(UnityEngine.Random.Range(-50, 50), UnityEngine.Random.Range(-50, 50), 0.0f);
		UIPuzzleSubParticleEffect.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, UnityEngine.Random.Range(-45, 45)));
		
		// The burst sprite is shown only when the ship reports a hit, and clearing the flag means
		// a single star shows it. Update still steps through the frames and destroys the object
		// either way.
		if(ShipScript.bShipHit == true)
		{
			ShipScript.bShipHit = false;
			UIPuzzleParticleEffect.enabled = true;
		}
		
		bUpdateEffect = true;
	}
	public void OnEffectDisable()
	{
		gameObject.GetComponent<UITweener>().RemoveOnFinished(new EventDelegate(OnEffectDisable));
		
		// Only hides the hit sprite; the object itself is removed later by Update.
		UIPuzzleSubParticleEffect.enabled = false;
	}
	
	public void OnPositionMovingDestroy()
	{
		gameObject.GetComponent<UITweener>().RemoveOnFinished(new EventDelegate(OnPositionMovingDestroy));
		
		MainRootScript.ActiveSceneEventChanged -= Instance_ActiveSceneEventChanged;
		
		Destroy(gameObject);
	}
}
