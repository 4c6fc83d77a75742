// Stand-in for NGUI: label and sprite effects (TypewriterEffect, UISpriteAnimation).
using UnityEngine;
using System.Collections.Generic;

/// Reveals its label's text a character at a time.
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;
	UILabel mLabel;
	string mText;
	int mOffset;
	float mElapsed;

	UILabel label { get { if (mLabel == null) mLabel = GetComponent<UILabel>(); return mLabel; } }

	/// Empties the label and starts revealing `text` from its first character.
	public void ShowText(string text)
	{
		mText = text ?? "";
		mOffset = 0;
		mElapsed = 0f;
		label.text = "";
		enabled = true;
	}

	public bool isFinished() { return mText == null || mOffset >= mText.Length; }

	/// Shows all of the text at once.
	public void finishLabel()
	{
		if (mText == null) return;
		mOffset = mText.Length;
		label.text = mText;
	}

	void Update()
	{
		if (label == null) return;
		// Without ShowText, the text the label starts with is revealed.
		if (mText == null)
		{
			mText = label.text;
			label.text = "";
		}
		if (mOffset >= mText.Length) return;
		mElapsed += Time.deltaTime;
		int n = Mathf.Min(mText.Length, (int)(mElapsed * Mathf.Max(1, charsPerSecond)));
		if (n != mOffset)
		{
			mOffset = n;
			label.text = mText.Substring(0, n);
		}
	}
}

/// Steps its sprite through the atlas sprites named namePrefix + number, in number order.
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public bool loop = true;
	string mPrefix = "";
	UISprite mSprite;
	float mDelta;
	int mIndex;
	bool mActive = true;
	List<string> mNames = new List<string>();

	public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }

	void Start() { RebuildSpriteList(); }

	/// Without an atlas (or with fewer than two frames) the sprite keeps its name.
	void Update()
	{
		if (!mActive || mNames.Count < 2 || framesPerSecond <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		if (rate < mDelta)
		{
			mDelta -= rate;
			if (++mIndex >= mNames.Count)
			{
				mIndex = 0;
				mActive = loop;
			}
			if (mActive) mSprite.spriteName = mNames[mIndex];
		}
	}

	void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mNames.Clear();
		if (mSprite == null || mSprite.atlas == null) return;
		foreach (UIAtlas.Sprite s in mSprite.atlas.spriteList)
			if (string.IsNullOrEmpty(mPrefix) || s.name.StartsWith(mPrefix)) mNames.Add(s.name);
		// Shorter names first, so "star2" comes before "star10".
		mNames.Sort((a, b) => (a.Length != b.Length) ? a.Length - b.Length : string.CompareOrdinal(a, b));
	}
}
