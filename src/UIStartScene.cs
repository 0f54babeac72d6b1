/*
 * Shows a logo sprite for two seconds, fades it out, swaps in a loading image and fades that in,
 * then shows a loading label and starts loading scene index 1 asynchronously. The steps are
 * chained through SceneFalg, which Update checks, and through NGUI TweenAlpha finish callbacks
 * that call OnlogoAlpha and OnLoadingEnd by their string names, so renaming those methods silently
 * breaks the chain. Init must run before Update does anything useful, because it finds the label
 * and sprite by object name and sets the first state.
 */
using UnityEngine;
using System.Collections;

public class UIStartScene : MonoBehaviour
{
	
	private AsyncOperation LoadingGamePlayOperation;
	
	public UIPanel				ScenePanel;
	private UILabel				SceneLoadingLabel;
	private UISprite			SceneBackSprite;
	
	private enum LoadingSceneState
	{
		None = 0,
		UserGrade,
		UserGradeClear,
		LoadingMainScene,
		LoadingMainSceneClear,
		TotalCount,
	}
	
	/// <summary>
	/// Current step. Update acts only in UserGrade and LoadingMainScene; the Clear values are
	/// waiting states, so each step runs once.
	/// </summary>
	private LoadingSceneState SceneFalg;
	private float SceneLeftSec;

	// Use this for initialization
	void Start ()
	{
		Init ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (SceneFalg == LoadingSceneState.UserGrade) {
			SceneLeftSec -= Time.smoothDeltaTime;
			// SceneLeftSec starts at 2 from Init. The state leaves UserGrade here, so the fade-out
			// tween is begun only once.
			if (SceneLeftSec <= 0.0f) {
				SceneFalg = LoadingSceneState.UserGradeClear;
				TweenAlpha Tween = TweenAlpha.Begin (SceneBackSprite.transform.gameObject, 1f, 0.0f);
				Tween.eventReceiver = this.transform.gameObject;
				Tween.callWhenFinished = "OnlogoAlpha";
			}
		}
		
		if (SceneFalg == LoadingSceneState.LoadingMainScene) {
			// The state moves to the Clear value before the coroutine starts, so the async load is
			// requested on a single frame only.
			SceneFalg = LoadingSceneState.LoadingMainSceneClear;
			StartCoroutine (LoadGamePlayAsync ());
		}
	}
	
	IEnumerator LoadGamePlayAsync ()
	{
		// Loads the scene at build index 1.
		LoadingGamePlayOperation = Application.LoadLevelAsync (1);
		yield return LoadingGamePlayOperation;		
	}
	
	public void OnlogoAlpha ()
	{
		SceneBackSprite.spriteName = "loading";
		SceneBackSprite.MakePixelPerfect ();
		TweenAlpha tween = TweenAlpha.Begin (SceneBackSprite.transform.gameObject, 2f, 1f);
		tween.eventReceiver = this.transform.gameObject;
		tween.callWhenFinished = "OnLoadingEnd";
	}
	
	public void OnLoadingEnd ()
	{
		SceneLoadingLabel.enabled = true;
		SceneLoadingLabel.text = "게임 데이터를 불러오는 중입니다";
		// Hands control back to Update, which starts the load on its next frame.
		SceneFalg = LoadingSceneState.LoadingMainScene;
	}
	
	private UILabel GetLabelObjectComponent (string ObjectName)
	{
		GameObject labelObject = GameObject.Find (ObjectName);
		return labelObject.GetComponent <UILabel> ();
	}

	private UISprite GetSpriteObjectComponent (string ObjectName)
	{
		GameObject spriteObject = GameObject.Find (ObjectName);
		return spriteObject.GetComponent <UISprite> ();
	}
	
	public void Release ()
	{
		SceneFalg = LoadingSceneState.None;
		SceneLoadingLabel.enabled = false;
		SceneBackSprite.enabled = false;
		ScenePanel.enabled = false;
	}
	
	public void Init ()
	{
		SceneLoadingLabel = GetLabelObjectComponent ("SceneLoadingLabel");
		SceneBackSprite = GetSpriteObjectComponent ("SceneBackSprite");
		
		SceneBackSprite.spriteName = "logo02";
		SceneBackSprite.MakePixelPerfect ();
		SceneBackSprite.alpha = 1f;
		SceneFalg = LoadingSceneState.UserGrade;
		SceneLeftSec = 2f;
	}
	
}
