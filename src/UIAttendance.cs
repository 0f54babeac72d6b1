/*
 * Runs the daily attendance popup. SetAttendancePage marks the days already attended, shows
 * today's reward as pearls or gold, and arms a short delay. Half a second later Update stamps
 * today's check with a shrinking tween, and when the tween finishes it calls OnCheckScale, which
 * adds the reward to MainRoot. bUpdateGold records that the reward was paid, and
 * DestroyAttendancePage pays it itself if the popup closes before that happens.
 */
using UnityEngine;

public class UIAttendance : MonoBehaviour 
{
	//여러 매니저 변수
	private MainRoot			MainRootScript;					//메인 루트
	private GameDataManager		DataManagerScript;
	private GameGUIManager		GUIManagerScript;
	
	//출석체크 관련
	private UISprite[]			AttendanceCheckSprite = new UISprite[7];
	/// <summary>
	/// Day icons for days 1 to 7; index i holds day i+1, as with the check marks.
	/// </summary>
	private UISprite[]			AttendanceSprite = new UISprite[7];
	private UISprite			AttendanceInfoSprite;
	private UILabel				AttendanceCheckLabel;
	
	private bool				bLoading = false;
	/// <summary>
	/// Set once today's stamp has started, so Update plays it only once per opening.
	/// </summary>
	private bool				bAttendance = false;
	/// <summary>
	/// Set when OnCheckScale pays the reward; read by DestroyAttendancePage.
	/// </summary>
	private bool				bUpdateGold = false;
	/// <summary>
	/// Time gathered toward the 0.5 second delay before the stamp.
	/// </summary>
	private	float				fDealySec = 0.0f;
	// Use this for initialization
	void Start () 
	{
		GameObject MainRootObject = GameObject.Find( "MainRoot" );
		MainRootScript = MainRootObject.GetComponent<MainRoot>();

		GameObject GUIObject = GameObject.Find( "LinePangGUIManager" );
		GUIManagerScript = GUIObject.GetComponent<GameGUIManager>();

		GameObject DataObject = GameObject.Find( "GameDataManager" );
		DataManagerScript = DataObject.GetComponent<GameDataManager>();
	}
	
	void Update()
	{
		if(bLoading == false)
			return;
		
		if(bAttendance == false)
		{
			// Sums smoothDeltaTime each frame; once 0.5 s has passed the stamp plays.
			fDealySec += Time.smoothDeltaTime;
			if(fDealySec >= 0.5f)
			{
				fDealySec = 0.0f;
				bAttendance = true;
				
				Vector3 LocalScale = new Vector3(1.4f, 1.4f, 1.0f);
				// AttendanceCount counts from 1 and must lie in 1 to 7, so today is index
				// AttendanceCount - 1; a count of 3 stamps index 2 and turns its icon to 3day_on.
				// The check starts at 1.4 scale and tweens to 1 over 0.2 s.
				AttendanceCheckSprite[DataManagerScript.AttendanceCount-1].transform.localScale = LocalScale;
				
				AttendanceCheckSprite[DataManagerScript.AttendanceCount-1].enabled = true;
				switch(DataManagerScript.AttendanceCount-1)
				{
					case 0:
						AttendanceSprite[DataManagerScript.AttendanceCount-1].spriteName = "1day_on";
						AttendanceSprite[DataManagerScript.AttendanceCount-1].MakePixelPerfect(); break;
					case 1:
						AttendanceSprite[DataManagerScript.AttendanceCount-1].spriteName = "2day_on";
						AttendanceSprite[DataManagerScript.AttendanceCount-1].MakePixelPerfect(); break;
					case 2:
						AttendanceSprite[DataManagerScript.AttendanceCount-1].spriteName = "3day_on";
						AttendanceSprite[DataManagerScript.AttendanceCount-1].MakePixelPerfect(); break;
					case 3:
						AttendanceSprite[DataManagerScript.AttendanceCount-1].spriteName = "4day_on";
						AttendanceSprite[DataManagerScript.AttendanceCount-1].MakePixelPerfect(); break;
					case 4:
						AttendanceSprite[DataManagerScript.AttendanceCount-1].spriteName = "5day_on";
						AttendanceSprite[DataManagerScript.AttendanceCount-1].MakePixelPerfect(); break;
					case 5:
						AttendanceSprite[DataManagerScript.AttendanceCount-1].spriteName = "6day_on";
						AttendanceSprite[DataManagerScript.AttendanceCount-1].MakePixelPerfect(); break;
					case 6:
						AttendanceSprite[DataManagerScript.AttendanceCount-1].spriteName = "7day_on";
						AttendanceSprite[DataManagerScript.AttendanceCount-1].MakePixelPerfect(); break;
				}
				
				TweenScale Scale = TweenScale.Begin( AttendanceCheckSprite[DataManagerScript.AttendanceCount-1].transform.gameObject, 0.2f, Vector3.one );
				Scale.method = UITweener.Method.EaseOut;
				// The tween calls its receiver's method by name when it finishes, so OnCheckScale
				// must keep this name.
				Scale.eventReceiver = gameObject;
				Scale.callWhenFinished = "OnCheckScale";
			}
		}
	}
	
	/// <summary>
	/// Pays today's reward: days 3 and 7 add to TotalCash, all other days to TotalGold. bUpdateGold
	/// is set first so DestroyAttendancePage does not pay again.
	/// </summary>
	public void OnCheckScale()
	{
		bUpdateGold = true;
		int nAddGold = DataManagerScript.EarnGoldbyAttendance( DataManagerScript.AttendanceCount );
		
		if(DataManagerScript.AttendanceCount == 3 || DataManagerScript.AttendanceCount == 7)
		{
			MainRootScript.TotalCash += nAddGold;
		}
		else
		{
			MainRootScript.TotalGold += nAddGold;
		}
	}
	
	public void OnAttendanceClick()
	{
		GameObject.Find( "GUISound" ).GetComponent<GUISound>().UIButtonSound();
		
		GUIManagerScript.OnDestroyAttendancePopup();
	}
	
	UISprite GetSpriteObjectComponent(string ObjectName)
	{
		return GameObject.Find( ObjectName ).GetComponent<UISprite>();
	}
	
	UILabel GetLabelObjectComponent(string ObjectName)
	{
		return GameObject.Find( ObjectName ).GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Drops the sprite references and stops Update. If OnCheckScale has not paid the reward yet,
	/// it is paid here with the same cash-or-gold rule.
	/// </summary>
	public void DestroyAttendancePage()
	{
		for(int i=0; i<7; i++)
		{
			AttendanceCheckSprite[i] = null;
			AttendanceSprite[i] = null;
		}
		bLoading = false;
		
		if(bUpdateGold == false)
		{
			int nAddGold = DataManagerScript.EarnGoldbyAttendance( DataManagerScript.AttendanceCount );
			
			if(DataManagerScript.AttendanceCount == 3 || DataManagerScript.AttendanceCount == 7)
			{
				MainRootScript.TotalCash += nAddGold;
			}
			else
			{
				MainRootScript.TotalGold += nAddGold;
			}
		}
	}
	
	/// <summary>
	/// Finds the seven check marks (hidden at first) and day icons by name with suffixes 1 to 7,
	/// then lights the days before today; with AttendanceCount 4, days 1 to 3 are checked and
	/// today's stamp is left for Update.
	/// </summary>
	public void SetAttendancePage()
	{
		for(int i=0; i<7; i++)
		{
			string ObjectName = "AttendanceCheckSprite" + (i+1).ToString();
			AttendanceCheckSprite[i] = GetSpriteObjectComponent(ObjectName);
			AttendanceCheckSprite[i].enabled = false;
			
			ObjectName = "AttendanceSprite" + (i+1).ToString();
			AttendanceSprite[i] = GetSpriteObjectComponent(ObjectName);
		}
		
		for(int i=0; i < DataManagerScript.AttendanceCount -1; i++)
		{
			AttendanceCheckSprite[i].enabled = true;
			switch(i)
			{
				case 0:
					AttendanceSprite[i].spriteName = "1day_on";
					AttendanceSprite[i].MakePixelPerfect(); break;
				case 1:
					AttendanceSprite[i].spriteName = "2day_on";
					AttendanceSprite[i].MakePixelPerfect(); break;
				case 2:
					AttendanceSprite[i].spriteName = "3day_on";
					AttendanceSprite[i].MakePixelPerfect(); break;
				case 3:
					AttendanceSprite[i].spriteName = "4day_on";
					AttendanceSprite[i].MakePixelPerfect(); break;
				case 4:
					AttendanceSprite[i].spriteName = "5day_on";
					AttendanceSprite[i].MakePixelPerfect(); break;
				case 5:
					AttendanceSprite[i].spriteName = "6day_on";
					AttendanceSprite[i].MakePixelPerfect(); break;
				case 6:
					AttendanceSprite[i].spriteName = "7day_on";
					AttendanceSprite[i].MakePixelPerfect(); break;
			}
		}
		
		AttendanceInfoSprite		= GetSpriteObjectComponent("AttendanceInfoSprite");
		AttendanceCheckLabel		= GetLabelObjectComponent("AttendanceCheckLabel");
		
		// The amount is only shown here; OnCheckScale or DestroyAttendancePage pays it.
		int nGold = DataManagerScript.EarnGoldbyAttendance( DataManagerScript.AttendanceCount );
		string rewardMessage = string.Empty;
		
		if(DataManagerScript.AttendanceCount == 3 || DataManagerScript.AttendanceCount == 7)
		{
			// Days 3 and 7 show a 60x60 pearl icon and a pearl message, other days a 42x42 gold
			// icon and a gold message, matching where the reward is paid.
			AttendanceInfoSprite.spriteName = "buy_pearl";
			AttendanceInfoSprite.width = 60;
			AttendanceInfoSprite.height = 60;
			rewardMessage = string.Format("진주 {0}개를\n받았습니다!", nGold.ToString());
		}
		else
		{
			AttendanceInfoSprite.spriteName = "main_popup_gold";
			AttendanceInfoSprite.width = 42;
			AttendanceInfoSprite.height = 42;
			rewardMessage = string.Format("{0}골드를\n받았습니다!", nGold.ToString());
		}
		AttendanceCheckLabel.text = rewardMessage;
		
		// Reset on every opening, so a reopened page waits 0.5 s again before stamping and paying.
		bLoading = true;
		bAttendance = false;
		bUpdateGold = false;
		fDealySec = 0.0f;
	}
}
