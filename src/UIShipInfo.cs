/*
 * Drives one ship card, used either as a cell in the ship list or as a moving ship on the result
 * screen, as chosen by bResult. The creator sets the public fields before Start runs. Start then
 * finds the card's child sprites and label by name and fills them in through SetShipInfo. In
 * result mode the card slides left each frame. When it passes x = 0, it either tells UIResult to
 * stop, if it is the reached level's ship, or plays a rank sound and pops up its "out" marker
 * once.
 */
using UnityEngine;

public class UIShipInfo : MonoBehaviour {
	private GameGUIManager GUIManagerScript = null;
	private ShipDataScript ShipScript = null;
	private UIShipList UIShipListScript = null;
	private UIResult UIResultScript = null;
	
	private UISprite ShipSprite = null;
	private UISprite ShipSprite2 = null;
	private UISprite OutSprite = null;
	private UISprite TypeSprite = null;
	private UILabel  ShipNameLabel = null;
	
	/// <summary>
	/// ShipID indexes ShipDataList. ShipID2, when 0 or more, shows a second ship sprite. ShipNumber
	/// is the card's position in the result sequence.
	/// </summary>
	public int ShipID = 0;
	public int ShipID2 = -1;
	public int ShipNumber = 0;
	public bool bResult = false;
	public bool bMove = false;
	private bool bOut = false;
	public bool bClear = false;
	
	private float ShipSpeed = 0.0f;
	
	// Use this for initialization
	void Start () 
	{
		GameObject GUIManager = GameObject.Find("LinePangGUIManager"); 		
		GUIManagerScript = GUIManager.GetComponent<GameGUIManager>();
	
		GameObject SDataObject = GameObject.Find("ShipDataSettings"); 
		ShipScript = SDataObject.GetComponent<ShipDataScript>();
		
		GameObject ULObject = GameObject.Find("ShipListGUI"); 
		UIShipListScript = ULObject.GetComponent<UIShipList>();
	
		GameObject RObject = GameObject.Find("ResultGUI"); 
		UIResultScript = RObject.GetComponent<UIResult>();
		
		// In result mode the list-only child object named ListObject is hidden.
		for (int i=0;i<transform.childCount;i++)
        {
			Transform trans = transform.GetChild(i);
			if (trans.gameObject.name == "ListObject")
			{
				if (bResult == true)
					trans.gameObject.SetActive(false);
			}
		}
		
		UISprite []Sprite;
		Sprite = GetComponentsInChildren<UISprite>();
		for (int i=0; i<Sprite.Length;i++)
		{
			if (Sprite[i].name == "ShipSprite")
			{
				ShipSprite = Sprite[i];	
			}
			
			if (Sprite[i].name == "ShipSprite2")
			{
				ShipSprite2 = Sprite[i];
				ShipSprite2.enabled = false;
			}
			else if (Sprite[i].name == "OutSprite")
			{
				OutSprite = Sprite[i];	
				OutSprite.enabled = false;
			}
			else if (Sprite[i].name == "TypeSprite")
			{
				TypeSprite = Sprite[i];
				TypeSprite.enabled = false;
			}
		}		
		
		UILabel []Label;
		Label = GetComponentsInChildren<UILabel>();
		for (int i=0;i<Label.Length;i++)
		{
			if (Label[i].name == "ShipNameLabel")
			{
				ShipNameLabel = Label[i];
			}
		}
		
		SetShipInfo();
		
		// Result cards move left at 200 units per second.
		if (bResult == true)
		{
			bMove = true;
			ShipSpeed = 200.0f;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (bMove)
		{
			Vector3	Pos = transform.localPosition;
			Pos.x -= (ShipSpeed*Time.smoothDeltaTime);
			transform.localPosition = Pos;
			
			// bOut limits the sound and pop effect to one time per card. The stopping ship never
			// sets bOut, so it raises bShipStop on every frame while it keeps moving past 0.
			if (this.transform.localPosition.x < 0 && bOut == false)
			{
				// ResultShipLevel is one-based and ShipNumber is zero-based: ResultShipLevel 3
				// stops the card with ShipNumber 2.
				if (UIResultScript.ResultShipLevel-1 == ShipNumber)
				{
					UIResultScript.bShipStop = true;
				}
				else
				{
					GUISound UISound = GameObject.Find("GUISound").GetComponent<GUISound>();
					// The sounds cycle through three variants by position; ShipNumber 4 gives 4 %
					// 3 = 1, which plays GachaRankSound2.
					if (ShipNumber%3 == 0)
					{
						UISound.GachaRankSound1();	
					}
					else if (ShipNumber%3 == 1)
					{
						UISound.GachaRankSound2();	
					}
					else
					{
						UISound.GachaRankSound3();	
					}
					
					bOut = true;
					OutSprite.enabled = true;
					// The marker starts at 1.5 times its size and eases down to normal size over
					// 0.15 seconds.
					OutSprite.transform.localScale = Vector3.one*1.5f;
					TweenScale Tween = TweenScale.Begin(OutSprite.gameObject, 0.15f, Vector3.one);
					Tween.method = UITweener.Method.EaseOut;
				}
			}
		}
	}
	
	void SetShipInfo()
	{
		ShipSprite.spriteName = ShipScript.ShipDataList[ShipID].ShipSpriteName;
		if (ShipID2 >=0)
		{
			ShipSprite2.enabled = true;
			ShipSprite2.spriteName = ShipScript.ShipDataList[ShipID2].ShipSpriteName;
		}
		
		// List cards show uncleared ships as black silhouettes. A boss ship gets a red name and a
		// boss tag. An event ship gets a green name and an event tag; this check runs second, so
		// it wins when a ship is both.
		if (bResult == false)
		{
			if (bClear == true)
				ShipSprite.color = Color.white;
			else
				ShipSprite.color = Color.black;
				
			ShipNameLabel.text = ShipScript.ShipDataList[ShipID].ShipName;
			if (ShipScript.ShipDataList[ShipID].Boss == true)
			{
				ShipNameLabel.color = Color.red;
				TypeSprite.enabled = true;
				TypeSprite.spriteName = "list_boss";
				TypeSprite.MakePixelPerfect();
			}
			if (ShipScript.ShipDataList[ShipID].Event == true)
			{
				ShipNameLabel.color = new Color(90.0f/255.0f, 150.0f/255.0f, 0);
				TypeSprite.enabled = true;
				TypeSprite.spriteName = "list_event";
				TypeSprite.MakePixelPerfect();
			}
		}
	}
}
