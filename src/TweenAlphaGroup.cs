/*
 * Fades a whole group at once. This NGUI tweener lerps between from and to and writes the result
 * to the object's UIPanel or, if it has none, to every UIWidget found under it in Awake.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/AlphaGroup")]
public class TweenAlphaGroup : UITweener
{
	public float from = 1f;
	public float to = 1f;
	
	Transform mTrans;
	UIWidget[] mWidgets;
	UIPanel mPanel;
	
	/// <summary>
	/// Reads only the first widget's alpha, so Begin starts from that widget's value. With neither
	/// a panel nor widgets, it reads 0 and writes nothing.
	/// </summary>
	public float alpha { get {
		if(mWidgets != null && mWidgets.Length > 0 ){
			return mWidgets[0].alpha;
		}
		else if (mPanel != null){
			return mPanel.alpha;
		}
		return 0;
		} set {
		if(mWidgets != null && mWidgets.Length > 0){
			foreach(UIWidget widget in mWidgets){
				widget.alpha = value;
			}
		}else if (mPanel != null){
			mPanel.alpha = value;
		}
		} }
	
	void Awake(){
		mPanel = GetComponent<UIPanel>();
		if(mPanel == null){
		   mWidgets = GetComponentsInChildren<UIWidget>();	
		}
	}

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenAlphaGroup Begin (GameObject go, float duration, float alpha)
	{
		TweenAlphaGroup comp = UITweener.Begin<TweenAlphaGroup>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;

		// A zero or negative duration jumps straight to the target alpha and stops the tweener.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
