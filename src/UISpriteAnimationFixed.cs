/*
 * Plays the atlas sprites whose names start with a prefix as a flip-book, then hides the sprite
 * and pauses before the next play. Start collects and sorts the frames and sets the first start
 * time. While playback is due, Update advances at most one frame per 1/FPS of accumulated time. In
 * every other frame Update sets alpha to 0, including when there are fewer than two frames. After
 * the last frame the index wraps and the pause restarts, and with loop off playback stops and the
 * sprite stays hidden.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script, when attached to an object, will make it cycle through the specified
/// sprites at the desired rate, as if it was a flip-book movie.
/// </summary>

[RequireComponent(typeof(UISprite))]
public class UISpriteAnimationFixed : MonoBehaviour
{
	public bool showNow;
	// Cached variables
	UISprite mSprite;
	float mDelta = 0f;
	int mIndex = 0;
	/// <summary>
	/// Pause in seconds after each play, and also the upper bound of the random start delay.
	/// </summary>
	public float deltaTime;
	/// <summary>
	/// Start delay used in place of the random one when showNow is set.
	/// </summary>
	public float dt;
	/// <summary>
	/// Animation framerate.
	/// </summary>
	public int mFPS = 30;

	/// <summary>
	/// Prefix on the name of sprites used to create the animation.
	/// </summary>
	public string mPrefix = string.Empty;

	/// <summary>
	/// Whether the animation will loop when it reaches the end of the sequence or stop at it.
	/// </summary>

	public bool mLoop = true;

	/// <summary>
	/// Whether the animation is still playing or it has finished.
	/// </summary>

	private bool mActive = true;

	/// <summary>
	/// List of sprites that can be cycled.
	/// </summary>

	List<string> mSpriteNames = new List<string>();
	/// <summary>
	/// Time the current pause began. Playback is due once Time.time passes this value plus
	/// deltaTime, or while the value is zero or less.
	/// </summary>
	private float lastAnimationTime ;

	/// <summary>
	/// Number of frames in the animation.
	/// </summary>

	public int frames { get { return mSpriteNames.Count; } }

	/// <summary>
	/// Animation framerate.
	/// </summary>

	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

	/// <summary>
	/// Prefix on the name of sprites used to create the animation.
	/// Setting this value will reset the animation.
	/// </summary>

	public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }

	/// <summary>
	/// Whether the animation will loop when it reaches the end of the sequence or stop at it.
	/// </summary>

	public bool loop { get { return mLoop; } set { mLoop = value; } }

	/// <summary>
	/// Whether the animation is still playing or it has finished.
	/// </summary>

	public bool isPlaying { get { return mActive; } }

	/// <summary>
	/// Start is called on the frame when a script is enabled just before
	/// any of the Update methods is called the first time.
	/// </summary>
	void Start ()
	{
		RebuildSpriteList();
		if(!showNow){
			// The first play begins at this time plus deltaTime, so with showNow off it starts
			// between deltaTime and twice deltaTime after Start.
			lastAnimationTime = Time.time + Random.Range(0,deltaTime);
		}else{
			lastAnimationTime = Time.time + dt;
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0f)
		{
			if(Time.time>lastAnimationTime+deltaTime || lastAnimationTime<=0){
				mDelta += Time.deltaTime;
				float rate = 1f / mFPS;
				
				if (rate < mDelta)
				{
					// The surplus over one frame carries over, but only one frame advances per
					// Update. At 10 FPS, a 0.25 s hitch leaves mDelta at 0.15, so the next Update
					// steps again.
					mDelta = (rate > 0f) ? mDelta - rate : 0f;
					if (mActive && mIndex < mSpriteNames.Count)
					{
						mSprite.alpha = 1f;
						mSprite.spriteName = mSpriteNames[mIndex];
					}
	
					// An index equal to Count means the last frame was shown on the previous step.
					// This step shows nothing, rewinds, and restarts the pause from now.
					if (mIndex >= mSpriteNames.Count)
					{
						mIndex = 0;
						mActive = loop;
						mDelta = 0;
						lastAnimationTime = Time.time;
					}
					else ++mIndex;
				}
				return;
			}
		}
		// Reached whenever playback is not due or not possible, which keeps the sprite invisible
		// between plays and after a non-looping play ends.
		mSprite.alpha = 0;
	}

	/// <summary>
	/// Rebuilds the sprite list after modifying the parameters.
	/// </summary>

	void RebuildSpriteList ()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();

		if (mSprite != null && mSprite.atlas != null)
		{
			List<UIAtlas.Sprite> sprites = mSprite.atlas.spriteList;

			for (int i = 0, imax = sprites.Count; i < imax; ++i)
			{
				UIAtlas.Sprite sprite = sprites[i];

				// An empty prefix takes every sprite in the atlas. With no atlas the list stays
				// empty, and Update keeps the sprite hidden.
				if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix))
				{
					mSpriteNames.Add(sprite.name);
				}
			}
			mSpriteNames.Sort(namePrefixComparer);
		}
	}
	
	/// <summary>
	/// Shorter names sort first and equal lengths compare with CompareTo, so "star2" comes before
	/// "star10", which a plain string sort would reverse.
	/// </summary>
	private int namePrefixComparer(string a1, string a2){
		if(a1.Length>a2.Length){
			return 1;
		}else if(a1.Length<a2.Length){
			return -1;
		}else{
		return a1.CompareTo(a2);
		}
	}
	
	/// <summary>
	/// Reset the animation to the beginning.
	/// </summary>

	public void Reset ()
	{
		// Only the index and the active flag are reset; the pause timer and the leftover mDelta
		// keep their values.
		mActive = true;
		mIndex = 0;
	}
}
