/*
 * When the O key is released, counts the active UISprite components on this object and its
 * children whose spriteName equals strSprite, logging each match's name and then the total.
 */
using UnityEngine;
public class FindSprite : MonoBehaviour {

	public string strSprite = string.Empty;
	// Use this for initialization
	void Start () {
	
	}
	
	void Update () {
 
	    if (Input.GetKeyUp(KeyCode.O))
		{
			UISprite [] sprites = GetComponentsInChildren<UISprite>();
			int nCnt = 0;
			for( int i = 0; i < sprites.Length; i++ )
			{
				if( sprites[i].spriteName == strSprite )
				{
					Debug.Log("Find Sprite :" + sprites[i].name );
					nCnt++;
				}
			}
			
			Debug.Log( strSprite + " : " + nCnt + " Sprites Found" );
		}
	}
}
