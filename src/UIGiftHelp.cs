/*
 * Runs a gift popup that shows either a help panel or a five-box draw. SetGiftHelpPopupPage finds
 * the panels and box widgets, hides the reward sprites and labels, binds each box's click handler
 * by name and scales one panel in. Tapping a box records it in SelectGiftBox and starts a wobble
 * and a 1.5-second scale tween. When that ends, OnGiftBoxEnd opens the box, stores the drawn
 * reward in UIRewardScript and starts a 3-second timer. Update uses that timer to reveal rewards
 * on the other boxes after about a second and to open the DrawReward query when it runs out.
 */
using UnityEngine;

public class UIGiftHelp : MonoBehaviour
{
	private void Start()
	{
		this.MainRootScript = GameObject.Find("MainRoot").GetComponent<MainRoot>();
		this.GUIManagerScript = GameObject.Find("LinePangGUIManager").GetComponent<GameGUIManager>();
		this.DataManagerScript = GameObject.Find("GameDataManager").GetComponent<GameDataManager>();
		this.ItemDataScript = GameObject.Find("ItemDataSettings").GetComponent<GameItemDataSettings>();
		this.UIRewardScript = GameObject.Find("RewardGUI").GetComponent<UIReward>();
	}

	/// <summary>
	/// Timer trace: OnGiftBoxEnd sets 3. At about 2, roughly a second later, the other four boxes
	/// get their rewards, once only because of bReward. At 0 the value is pinned to 0, which stops
	/// this block and opens the DrawReward query a single time.
	/// </summary>
	private void Update()
	{
		if (this.fRewardTime > 0f)
		{
			this.fRewardTime -= Time.smoothDeltaTime;
			if (this.fRewardTime <= 2f && !this.bReward)
			{
				this.bReward = true;
				this.SetGiftBoxReward();
			}
			if (this.fRewardTime <= 0f)
			{
				this.fRewardTime = 0f;
				this.GUIManagerScript.OpenQueryPopup(UIConnect.ConnectFlag.DrawReward);
			}
		}
	}

	/// <summary>
	/// Shrinks whichever panel SetGiftHelpPopupPage opened to zero over 0.15 seconds. The tween
	/// then calls OnDestroyGiftHelpPopup on this object by name, so that method name must not
	/// change.
	/// </summary>
	public void OnHelpCloseClick()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().UIButtonSound();
		if (this.bHelpPage)
		{
			TweenScale tweenScale = TweenScale.Begin(this.GiftHelpPopupObject, 0.15f, new Vector3(0f, 0f, 1f));
			tweenScale.method = UITweener.Method.EaseOut;
			tweenScale.eventReceiver = base.gameObject;
			tweenScale.callWhenFinished = "OnDestroyGiftHelpPopup";
		}
		else
		{
			TweenScale tweenScale = TweenScale.Begin(this.GiftGachaPopupObject, 0.15f, new Vector3(0f, 0f, 1f));
			tweenScale.method = UITweener.Method.EaseOut;
			tweenScale.eventReceiver = base.gameObject;
			tweenScale.callWhenFinished = "OnDestroyGiftHelpPopup";
		}
	}

	/// <summary>
	/// Hands teardown to the GUI manager once the closing tween finishes.
	/// </summary>
	public void OnDestroyGiftHelpPopup()
	{
		this.GUIManagerScript.OnDestroyGiftHelpPopup();
	}

	/// <summary>
	/// GameObject.Find only sees active objects and returns null when nothing matches, so a missing
	/// or inactive name makes the GetComponent call throw.
	/// </summary>
	private UISprite GetSpriteObjectComponent(string ObjectName)
	{
		return GameObject.Find(ObjectName).GetComponent<UISprite>();
	}

	private UILabel GetLabelObjectComponent(string ObjectName)
	{
		return GameObject.Find(ObjectName).GetComponent<UILabel>();
	}

	/// <summary>
	/// Drops cached widget references. SelectGiftBox, the timer and bReward are reset only by the
	/// next SetGiftHelpPopupPage.
	/// </summary>
	public void DestroyGiftHelpPage()
	{
		this.GiftHelpPopupObject = null;
		this.GiftGachaPopupObject = null;
		this.GiftHelpPopCollider = null;
		this.GiftGachaCloseSprite = null;
		for (int i = 0; i < 5; i++)
		{
			this.GiftBoxSprite[i] = null;
			this.GiftBoxRewardSprite[i] = null;
			this.GiftBoxRewardLabel[i] = null;
		}
	}

	/// <summary>
	/// The five handlers are bound by name in SetGiftHelpPopupPage ("OnGiftBoxClick" plus 1 to 5),
	/// so renaming them breaks the binding. Only the first box tapped is drawn.
	/// </summary>
	public void OnGiftBoxClick1()
	{
		if (this.SelectGiftBox != -1) { return; }
		this.SelectGiftBox = 0;
		this.FadeOutGiftBox();
	}

	public void OnGiftBoxClick2()
	{
		if (this.SelectGiftBox != -1) { return; }
		this.SelectGiftBox = 1;
		this.FadeOutGiftBox();
	}

	public void OnGiftBoxClick3()
	{
		if (this.SelectGiftBox != -1) { return; }
		this.SelectGiftBox = 2;
		this.FadeOutGiftBox();
	}

	public void OnGiftBoxClick4()
	{
		if (this.SelectGiftBox != -1) { return; }
		this.SelectGiftBox = 3;
		this.FadeOutGiftBox();
	}

	public void OnGiftBoxClick5()
	{
		if (this.SelectGiftBox != -1) { return; }
		this.SelectGiftBox = 4;
		this.FadeOutGiftBox();
	}

	/// <summary>
	/// Expects SelectGiftBox to be 0 to 4. Disabling the close sprite's collider stops the popup
	/// from being closed mid-draw. The box rocks between -5 and 5 degrees every 0.2 seconds while a
	/// 1.5-second scale to 1.01 runs, and only the scale tween's finish calls OnGiftBoxEnd.
	/// </summary>
	public void FadeOutGiftBox()
	{
		this.GiftGachaCloseSprite.collider.enabled = false;
		TweenRotation tweenRotation = TweenRotation.Begin(this.GiftBoxSprite[this.SelectGiftBox].gameObject, 0.2f, Quaternion.Euler(0f, 0f, 5f));
		tweenRotation.from = Quaternion.Euler(0f, 0f, -5f).eulerAngles;
		tweenRotation.style = UITweener.Style.PingPong;
		TweenScale tweenScale = TweenScale.Begin(this.GiftBoxSprite[this.SelectGiftBox].gameObject, 1.5f, Vector3.one * 1.01f);
		tweenScale.method = UITweener.Method.EaseOut;
		tweenScale.AddOnFinished(new EventDelegate(new EventDelegate.Callback(this.OnGiftBoxEnd)));
	}

	/// <summary>
	/// Stops the wobble and detaches this callback from the scale tween so it does not fire again.
	/// The open-box sprite is the same name with "_open" appended, darkened to half-transparent
	/// black. Two GachaProbCount calls give the GachaDataList entry and the index into that entry's
	/// GachaQuantity2, and both are stored in UIRewardScript with any item index. Setting
	/// fRewardTime to 3 hands the rest to Update.
	/// </summary>
	public void OnGiftBoxEnd()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().GachaOpenSound();
		this.fRewardTime = 3f;
		this.GiftBoxSprite[this.SelectGiftBox].transform.localRotation = Quaternion.Euler(Vector3.zero);
		this.GiftBoxSprite[this.SelectGiftBox].GetComponent<TweenRotation>().enabled = false;
		this.GiftBoxSprite[this.SelectGiftBox].GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(new EventDelegate.Callback(this.OnGiftBoxEnd)));
		this.GiftBoxRewardSprite[this.SelectGiftBox].enabled = true;
		this.GiftBoxRewardLabel[this.SelectGiftBox].enabled = true;
		this.GiftBoxSprite[this.SelectGiftBox].spriteName += "_open";
		this.GiftBoxSprite[this.SelectGiftBox].MakePixelPerfect();
		TweenColor.Begin(this.GiftBoxSprite[this.SelectGiftBox].gameObject, 0.3f, new Color(0f, 0f, 0f, 0.5f));
		int rewardPos = this.ItemDataScript.GachaProbCount();
		int countPos = this.ItemDataScript.GachaProbCount();
		this.UIRewardScript.RewardPos = rewardPos;
		this.UIRewardScript.RewardCountPos = countPos;
		// Any other GachaType leaves the already enabled sprite and label unchanged.
		switch (this.ItemDataScript.GachaDataList[rewardPos].GachaType)
		{
		case GachaItemType.Item:
		{
			// Random.Range with ints excludes the upper bound, so the item index is 0 to 6; item
			// rewards always show a quantity of 1.
			int itemPos = Random.Range(0, 7);
			this.UIRewardScript.RewardItemPos = itemPos;
			this.GiftBoxRewardLabel[this.SelectGiftBox].text = "x 1";
			this.GiftBoxRewardSprite[this.SelectGiftBox].spriteName = this.ItemDataScript.ItemDataList[itemPos].ItemType.ToString();
			this.GiftBoxRewardSprite[this.SelectGiftBox].MakePixelPerfect();
			this.GiftBoxRewardSprite[this.SelectGiftBox].transform.localScale = Vector3.one * 0.8f;
			break;
		}
		case GachaItemType.Shell:
			this.GiftBoxRewardLabel[this.SelectGiftBox].text = "x " + this.ItemDataScript.GachaDataList[rewardPos].GachaQuantity2[countPos].ItemQuantity.ToString();
			this.GiftBoxRewardSprite[this.SelectGiftBox].spriteName = "shell";
			this.GiftBoxRewardSprite[this.SelectGiftBox].MakePixelPerfect();
			this.GiftBoxRewardSprite[this.SelectGiftBox].transform.localScale = Vector3.one * 1.2f;
			break;
		case GachaItemType.Gold:
			this.GiftBoxRewardLabel[this.SelectGiftBox].text = "x " + this.ItemDataScript.GachaDataList[rewardPos].GachaQuantity2[countPos].ItemQuantity.ToString();
			this.GiftBoxRewardSprite[this.SelectGiftBox].spriteName = "main_popup_gold";
			this.GiftBoxRewardSprite[this.SelectGiftBox].MakePixelPerfect();
			break;
		}
	}

	/// <summary>
	/// Fills the four unselected boxes with rewards drawn separately for display only. Nothing is
	/// written to UIRewardScript, so only the selected box's reward is recorded. Unlike Item and
	/// Shell, the Gold case keeps the pixel-perfect scale.
	/// </summary>
	public void SetGiftBoxReward()
	{
		for (int i = 0; i < 5; i++)
		{
			if (this.SelectGiftBox != i)
			{
				this.GiftBoxRewardSprite[i].enabled = true;
				this.GiftBoxRewardLabel[i].enabled = true;
				TweenColor.Begin(this.GiftBoxSprite[i].gameObject, 0.3f, new Color(0f, 0f, 0f, 0.5f));
				int rewardPos = this.ItemDataScript.GachaProbCount();
				int countPos = this.ItemDataScript.GachaProbCount();
				switch (this.ItemDataScript.GachaDataList[rewardPos].GachaType)
				{
				case GachaItemType.Item:
				{
					int itemPos = Random.Range(0, 7);
					this.GiftBoxRewardLabel[i].text = "x 1";
					this.GiftBoxRewardSprite[i].spriteName = this.ItemDataScript.ItemDataList[itemPos].ItemType.ToString();
					this.GiftBoxRewardSprite[i].MakePixelPerfect();
					this.GiftBoxRewardSprite[i].transform.localScale = Vector3.one * 0.8f;
					break;
				}
				case GachaItemType.Shell:
					this.GiftBoxRewardLabel[i].text = "x " + this.ItemDataScript.GachaDataList[rewardPos].GachaQuantity2[countPos].ItemQuantity.ToString();
					this.GiftBoxRewardSprite[i].spriteName = "shell";
					this.GiftBoxRewardSprite[i].MakePixelPerfect();
					this.GiftBoxRewardSprite[i].transform.localScale = Vector3.one * 1.2f;
					break;
				case GachaItemType.Gold:
					this.GiftBoxRewardLabel[i].text = "x " + this.ItemDataScript.GachaDataList[rewardPos].GachaQuantity2[countPos].ItemQuantity.ToString();
					this.GiftBoxRewardSprite[i].spriteName = "main_popup_gold";
					this.GiftBoxRewardSprite[i].MakePixelPerfect();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Resets the draw state first so a new page accepts one tap again. Both panels and their
	/// children are found before being deactivated, because GameObject.Find cannot see inactive
	/// objects. Both are then hidden, and only the requested one is shown and scaled from its
	/// current scale to 1 over 0.15 seconds. Reward sprites and labels stay hidden until a draw
	/// reveals them.
	/// </summary>
	public void SetGiftHelpPopupPage(bool bHelp)
	{
		this.bReward = false;
		this.fRewardTime = 0f;
		this.SelectGiftBox = -1;
		this.GiftHelpPopupObject = GameObject.Find("GiftHelpPopupObject");
		this.GiftGachaPopupObject = GameObject.Find("GiftGachaPopupObject");
		this.GiftHelpPopCollider = GameObject.Find("GiftHelpPopCollider");
		this.GiftGachaCloseSprite = this.GetSpriteObjectComponent("GiftGachaCloseSprite");
		for (int i = 0; i < 5; i++)
		{
			string objectName = "GiftBoxSprite" + (i + 1).ToString();
			this.GiftBoxSprite[i] = this.GetSpriteObjectComponent(objectName);
			objectName = "GiftBoxRewardSprite" + (i + 1).ToString();
			this.GiftBoxRewardSprite[i] = this.GetSpriteObjectComponent(objectName);
			this.GiftBoxRewardSprite[i].enabled = false;
			objectName = "GiftBoxRewardLabel" + (i + 1).ToString();
			this.GiftBoxRewardLabel[i] = this.GetLabelObjectComponent(objectName);
			this.GiftBoxRewardLabel[i].enabled = false;
			string handlerName = "OnGiftBoxClick" + (i + 1).ToString();
			// Box i gets handler i+1, so the handler tapped sets SelectGiftBox to the same index
			// i.
			this.GiftBoxSprite[i].GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(this, handlerName));
		}
		this.GiftHelpPopupObject.SetActive(false);
		this.GiftGachaPopupObject.SetActive(false);
		if (bHelp)
		{
			this.bHelpPage = true;
			this.GiftHelpPopupObject.SetActive(true);
			TweenScale tweenScale = TweenScale.Begin(this.GiftHelpPopupObject, 0.15f, new Vector3(1f, 1f, 1f));
			tweenScale.method = UITweener.Method.EaseOut;
		}
		else
		{
			this.bHelpPage = false;
			this.GiftGachaPopupObject.SetActive(true);
			TweenScale tweenScale = TweenScale.Begin(this.GiftGachaPopupObject, 0.15f, new Vector3(1f, 1f, 1f));
			tweenScale.method = UITweener.Method.EaseOut;
		}
	}

	private MainRoot MainRootScript;

	private GameDataManager DataManagerScript;

	private GameGUIManager GUIManagerScript;

	private GameItemDataSettings ItemDataScript;

	private UIReward UIRewardScript;

	private GameObject GiftHelpPopupObject;

	private GameObject GiftGachaPopupObject;

	private GameObject GiftHelpPopCollider;

	private UISprite GiftGachaCloseSprite;

	/// <summary>
	/// True when the help panel, not the draw panel, is shown; decides which panel the close
	/// handler shrinks.
	/// </summary>
	private bool bHelpPage;

	/// <summary>
	/// Seconds left until the DrawReward query opens; 0 means no draw countdown is running.
	/// </summary>
	private float fRewardTime;

	/// <summary>
	/// Set once the other boxes' rewards are shown, so that happens only once per draw.
	/// </summary>
	private bool bReward;

	private UISprite[] GiftBoxSprite = new UISprite[5];

	private UISprite[] GiftBoxRewardSprite = new UISprite[5];

	private UILabel[] GiftBoxRewardLabel = new UILabel[5];

	/// <summary>
	/// Index 0 to 4 of the tapped box, or -1 while none has been tapped.
	/// </summary>
	public int SelectGiftBox = -1;
}
