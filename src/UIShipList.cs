/*
 * Builds the scrollable ship list popup. SetShipListPopupPage finds the popup, scales it in from
 * zero and calls SetShipList. SetShipList clears any earlier cards, lays out one grid position per
 * ShipDataList entry, and has SetGUIShipListList create a UIShipInfo card at each position. The
 * cards are kept by index in CurrentShipObjectList so DestroyShipList can remove them. Closing
 * scales the popup to zero and then hands off to the GUI manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIShipList : MonoBehaviour {
	private MainRoot MainRootScript = null;
	private GameDataManager DataManagerScript = null;
	private GameGUIManager GUIManagerScript = null;
	private SqlTableEditor SqlTableScript = null;
	private ShipDataScript ShipScript = null;
	
	public GameObject ShipInfoObject = null;
	private GameObject ShipListPopupObject = null;
	private GameObject ShipListObject = null;
	
	private bool isCalculating = false;
	
	/// <summary>
	/// TotalShipList holds the grid layout, and CurrentShipObjectList holds the created card
	/// objects keyed by list index; the two are filled and cleared together.
	/// </summary>
	public List<ShipObjectData> TotalShipList = new List<ShipObjectData>();
	public Dictionary<int, GameObject> CurrentShipObjectList = new Dictionary<int, GameObject>();
	
	// Use this for initialization
	void Start ()
	{
		GameObject MRManager  = GameObject.Find("MainRoot"); 
		MainRootScript   = MRManager.GetComponent<MainRoot>();
	    SqlTableScript   = MRManager.GetComponent<SqlTableEditor>();
		
		GameObject GUIManager = GameObject.Find("LinePangGUIManager"); 		
		GUIManagerScript = GUIManager.GetComponent<GameGUIManager>();
		
		GameObject DataManager = GameObject.Find("GameDataManager"); 
		DataManagerScript = DataManager.GetComponent<GameDataManager>();
		
		GameObject ShipDataManager = GameObject.Find("ShipDataSettings"); 
		ShipScript = ShipDataManager.GetComponent<ShipDataScript>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void OnPopupClose()
	{
		GameObject.Find("GUISound").GetComponent<GUISound>().InGameBubbleCancelSound();
		
		TweenScale ScaleTween = TweenScale.Begin(ShipListPopupObject, 0.15f, Vector3.zero);
		ScaleTween.method = UITweener.Method.EaseOut;
		// When the shrink tween finishes, it calls OnDestroyShipListPopup on this object by name.
		ScaleTween.eventReceiver = this.transform.gameObject;
		ScaleTween.callWhenFinished = "OnDestroyShipListPopup";
	}
	
	public void OnDestroyShipListPopup()
	{	
		GUIManagerScript.OnDestroyShipListPopup();
	}
	
	UISprite GetSpriteObjectComponent(string ObjectName)
	{
		return GameObject.Find(ObjectName).GetComponent<UISprite>();
	}
	
	UILabel GetLabelObjectComponent(string ObjectName)
	{
		return GameObject.Find(ObjectName).GetComponent<UILabel>();
	}

	public void DestroyShipListPopupPage()
	{
		ShipListPopupObject = null;
		ShipListObject = null;
		
		DestroyShipList();
	}
	
	/// <summary>
	/// Destroys every created card and empties both collections. SetShipList relies on this step,
	/// because Dictionary.Add throws on a key that is already present.
	/// </summary>
	public void DestroyShipList()
	{
		TotalShipList.Clear();
		
		foreach (KeyValuePair <int, GameObject> entry in CurrentShipObjectList)
		{
			GameObject Obj = entry.Value;
			Destroy (Obj);
			Obj = null;
		}
		
		CurrentShipObjectList.Clear();
	}
	
	/// <summary>
	/// Expects TotalShipList to already hold one entry per ship, as SetShipList prepares it.
	/// </summary>
	public void SetGUIShipListList()
	{

		for(int i = 0; i < ShipScript.ShipDataList.Length; i++)
		{
			GameObject ObjectCreate;
			ObjectCreate = Instantiate(ShipInfoObject) as GameObject;
			ObjectCreate.transform.parent = ShipListObject.transform;
			ObjectCreate.transform.localScale = Vector3.one;
			ObjectCreate.transform.localPosition = TotalShipList[i].ListPos;
			
			UIShipInfo shipInfo = ObjectCreate.GetComponent<UIShipInfo>();
			// These fields are set right after instantiation and before the card's Start runs, so
			// the card's SetShipInfo sees them.
			shipInfo.ShipID = TotalShipList[i].nListID;
			
			// ClearShipLevel counts cleared ships from the start of the list: with 5, cards 0 to 4
			// are shown as cleared.
			if (i < MainRootScript.ClearShipLevel)
			{
				shipInfo.bClear = true;
			}
			
			CurrentShipObjectList.Add(i, ObjectCreate);
		}
	}
	
	public void SetShipList()
	{
		DestroyShipList();

		// Lays the ships out in three columns at x -136, 0 and 136, starting at y 172 and moving
		// down 136 per row. For example, i = 4 falls at (0, 36).
		float XPos = -136.0f;
		float YPos = 172.0f;		
		for (int i=0;i<ShipScript.ShipDataList.Length;i++)
		{
			Vector3 Pos = new Vector3(XPos, YPos, 0.0f);
			
			ShipObjectData Temp = new ShipObjectData();
			Temp.nListID = i;
			Temp.ListPos = Pos;
			TotalShipList.Add(Temp);
			
			XPos += 136.0f;
			
			if ((i+1) % 3 == 0)
			{
				XPos = -136.0f;
				YPos -= 136.0f;	
			}
		}	
		
		SetGUIShipListList();
	}
	
	public void SetShipListPopupPage()
	{
		ShipListPopupObject = GameObject.Find("ShipListPopupObject");
		ShipListObject = GameObject.Find("ShipListObject");
		ShipListPopupObject.transform.localScale = Vector3.zero;
		
		TweenScale ScaleTween = TweenScale.Begin(ShipListPopupObject, 0.15f, Vector3.one);
		ScaleTween.method = UITweener.Method.EaseOut;
		
		SetShipList();
	}
}
