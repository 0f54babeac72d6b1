/*
 * Plays a 25-frame jellyfish sprite animation while drifting the object along a random path.
 * SetAni, called once from Start, picks random start and goal points. It stores a normalized
 * direction and a random speed, rotates the object, and resets the frame counter and timers.
 * Update advances frames on a timer and wraps after the last frame. Frames 5 to 20 wait a fixed
 * 0.08 s; the others use a random 0.02–0.05 s delay. The object moves only while the frame index
 * is between 5 and 20, and setting bDestroy stops Update entirely.
 */
using UnityEngine;

public class JellyfishAnimation : MonoBehaviour 
{
	// Use this for initialization
	UISprite JellyfishSprite;
	enum PuzzleJellyfishTextureNameList
	{
		jellyfish0000,jellyfish0001,jellyfish0002,jellyfish0003,jellyfish0004,jellyfish0005,jellyfish0006,jellyfish0007,jellyfish0008,jellyfish0009,
		jellyfish0010,jellyfish0011,jellyfish0012,jellyfish0013,jellyfish0014,jellyfish0015,jellyfish0016,jellyfish0017,jellyfish0018,jellyfish0019,
		jellyfish0020,jellyfish0021,jellyfish0022,jellyfish0023,jellyfish0024,
		TotalCount,
	}
	private int nDrawTexture = 0;

	void Start () 
	{
		UISprite[] ChildSprite = GetComponentsInChildren<UISprite>();
		for(int i = 0; i < ChildSprite.Length; ++i)
		{
			if(ChildSprite[i].name == "JellyFishSprite")		JellyfishSprite = ChildSprite[i];
		}
		SetAni();
	}

	private float fMovingSpeed = 0.0f;
	private float AniDealyTime = 0.0f;
	private float SecAniDealyTime = 0.0f;
	private float fDealySec = 0.0f;
	Vector3 vcDir;

	void Update () 
	{
		if(bDestroy == true)	return;

		// Frames 5 to 20 advance on the slower SecAniDealyTime; all other frames use the faster
		// AniDealyTime.
		if(nDrawTexture >= 5 && nDrawTexture <= 20)
		{
			fDealySec += Time.smoothDeltaTime;
			if(fDealySec >= SecAniDealyTime)
			{
				fDealySec = 0.0f;
				nDrawTexture += 1;
				// After jellyfish0024 the index reaches 25, which equals TotalCount, so it wraps
				// to frame 0.
				if(nDrawTexture >= (int)PuzzleJellyfishTextureNameList.TotalCount)	nDrawTexture = 0;
				PuzzleJellyfishTextureNameList FrameName = (PuzzleJellyfishTextureNameList)nDrawTexture;
				// The sprite name comes from the enum member name, so the atlas must hold sprites
				// named exactly jellyfish0000 to jellyfish0024.
				JellyfishSprite.spriteName = FrameName.ToString();
				JellyfishSprite.MakePixelPerfect();
			}
		}
		else
		{
			fDealySec += Time.smoothDeltaTime;
			if(fDealySec >= AniDealyTime)
			{
				fDealySec = 0.0f;
				nDrawTexture += 1;
				if(nDrawTexture >= (int)PuzzleJellyfishTextureNameList.TotalCount)	nDrawTexture = 0;
				PuzzleJellyfishTextureNameList FrameName = (PuzzleJellyfishTextureNameList)nDrawTexture;
				JellyfishSprite.spriteName = FrameName.ToString();
				JellyfishSprite.MakePixelPerfect();
			}
		}

		if(nDrawTexture >= 5 && nDrawTexture <= 20)
		{
			Vector3 Pos = transform.localPosition;
			float val = fMovingSpeed * Time.smoothDeltaTime;
			// From frame 10 to 20 the step shrinks to 80 percent; for example, speed 60 at 0.02 s
			// moves 1.2 units, then 0.96.
			if(nDrawTexture >= 10)	val *= 0.8f;
			// vcDir points from the goal toward the start, so subtracting it moves the object
			// toward the goal.
			Pos -= vcDir * val;
			transform.localPosition = Pos;
		}
	}

	public bool bDestroy = false;
	private void SetAni()
	{
		Vector3 vcGoalPos = new Vector3(0.0f, 420.0f, 0.0f);
		vcGoalPos.x = Random.Range(-280.0f, 262.0f);

		Vector3 vcStartPos = new Vector3(0.0f, 0.0f, 0.0f);
		vcStartPos.x = Random.Range(-198.0f, 188.0f);
		vcStartPos.y = Random.Range(-150.0f, 0.0f);
		transform.localPosition = vcStartPos;

		// The direction is taken before vcGoalPos.y is overwritten, so movement heads toward y
		// 420.
		vcDir = transform.localPosition - vcGoalPos;
		vcDir.Normalize();
		fMovingSpeed = Random.Range(40.0f, 80.0f);

		vcGoalPos.y  = vcStartPos.y;

		// The angle is computed with the goal's y replaced by the start's y; the result is doubled
		// and applied negated as the Z rotation.
		float fRotation = Mathf.Atan2(vcGoalPos.y * vcStartPos.x - vcStartPos.y * vcGoalPos.x, vcGoalPos.y * vcGoalPos.x - vcStartPos.y * vcStartPos.x);
		fRotation *= 2.0f;

		transform.localRotation = Quaternion.Euler(0, 0, -fRotation);
		nDrawTexture = 0;
		PuzzleJellyfishTextureNameList FrameName = (PuzzleJellyfishTextureNameList)nDrawTexture;
		JellyfishSprite.spriteName = FrameName.ToString();
		JellyfishSprite.MakePixelPerfect();
		JellyfishSprite.enabled = true;
		// Each jellyfish gets its own fast frame delay, while the movement-phase delay is the same
		// for all.
		AniDealyTime = Random.Range(0.02f,0.05f);
		SecAniDealyTime = 0.08f;
		fDealySec = 0.0f;
	}

}
