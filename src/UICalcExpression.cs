/*
 * Sets an element's x position, x scale and y scale from text formulas and re-evaluates them every
 * frame, in the editor as well as in play. buildStack turns each non-empty formula into a stack
 * with CalcExpression.GetCalcStack. CalcValues evaluates those stacks with CalcExpression.Calc and
 * passes GetValue to resolve the names used in the formulas. A name can read the root's fixed
 * width, this element's own x and scale, or the x and scale of a transform in anchors. Before an
 * anchor is read, CalcObject builds and evaluates its UICalcExpression if that anchor has not done
 * so yet, so formulas can chain across elements whatever order their Start methods run in.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class UICalcExpression : MonoBehaviour {

	public string positionXExpression;
 	public string widthExpression;
 	public string heightExpression;
 	
 	/// <summary>
 	/// One-shot flag: the next Update rebuilds the stacks and clears it. Start sets it, so the
 	/// first frame rebuilds once more and formulas edited after Start take effect.
 	/// </summary>
 	public bool generateStack;
 	
 	public Transform[] anchors;
 	private ArrayList positionExpressionStack;
 	private ArrayList widthExpressionStack;
 	private ArrayList heightExpressionStack;
 	
 	
 	public UIRoot root;
 	
 	/// <summary>
 	/// Set by buildStack. CalcObject reads it to decide whether another element must be built and
 	/// evaluated before this one reads from it.
 	/// </summary>
 	[HideInInspector]
 	public bool hasInitedStack;
 	// Use this for initialization
 	void Start () {
 		root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
 		generateStack =true;
 		positionExpressionStack = null;
 		widthExpressionStack = null;
 		heightExpressionStack = null;
 		buildStack();
 		
 		CalcValues();
 	}
 	
 	// Update is called once per frame
 	void Update () {
 		if(generateStack){
 			buildStack();
 			generateStack= false;
 		}
 		CalcValues();
 	}
 	
 	public void buildStack(){
 		
 		// A null or empty formula clears its stack, and CalcValues then leaves that axis
 		// untouched.
 		if (positionXExpression != null && positionXExpression.Length >0)
 		{
 			positionExpressionStack = CalcExpression.GetCalcStack(positionXExpression);
 		}
 		else
 			positionExpressionStack = null;
		if (widthExpression != null && widthExpression.Length >0)
		{
			widthExpressionStack = CalcExpression.GetCalcStack(widthExpression);
		}
		else
			widthExpressionStack = null;
		if (heightExpression != null && heightExpression.Length >0)
		{
			heightExpressionStack = CalcExpression.GetCalcStack(heightExpression);
		}
		else
			heightExpressionStack = null;
		
		hasInitedStack = true;
 	}
 	
 	public void CalcValues(){
 	
 			if(positionExpressionStack!= null){
 				float x = CalcExpression.Calc(positionExpressionStack,GetValue);
 				
 				// Only x comes from the formula. It replaces x in the position from
 				// GetFixedPosition, the result is mapped back with GetOriginalPosition, and y and
 				// z are restored from the current world position.
 				Vector3 oldPosition = root.GetFixedPosition( transform.position);
 				oldPosition.x = x;
 				Vector3 newPosition =root.GetOriginalPosition(oldPosition);
 				newPosition.y = transform.position.y;
 				newPosition.z = transform.position.z;
 				transform.position = newPosition;
   				
 			}
 			if(widthExpressionStack!=null){
 				float w = CalcExpression.Calc(widthExpressionStack,GetValue);
 				Vector3 localScale =transform.localScale;
 				localScale.x = w;
 				transform.localScale= localScale;
 			}
	 		if(heightExpressionStack!=null){
	 			float h = CalcExpression.Calc(heightExpressionStack,GetValue);
 				Vector3 localScale =transform.localScale;
 				localScale.y = h;
 				transform.localScale= localScale;	
	 		}
 		
 	}
 	
 	
 	/// <summary>
 	/// Names resolve as follows: "w" is the root's fixed width, "px" and "pw" are this element's
 	/// fixed x and localScale.x, "ax" and "aw" read anchors[0], and "a&lt;digits&gt;x" or
 	/// "a&lt;digits&gt;w" read the anchor at that index. For "a12w" the characters between the
 	/// first and the last give "12", so the result is anchors[12].localScale.x. An index past the
 	/// end, or any other unmatched name, logs an error and returns 0.
 	/// </summary>
 	public float GetValue(string name){
 		// The root can be missing here because another element may reach GetValue through
 		// CalcObject before this element's Start has run.
 		if(root == null){
				root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
			}
			
		if(name == "w"){
			return root.GetFixedWidth();
		}else if(name == "px"){
			Vector3 pos = root.GetFixedPosition(transform.position);
			return pos.x;
		}else if(name == "pw"){
			Vector3 scale = transform.localScale;
			return scale.x;
		}else if(name == "ax" && anchors.Length>0){
			CalcObject(anchors[0].gameObject);
			Vector3 pos = root.GetFixedPosition(anchors[0].position);
			return pos.x;
		}else if(name == "aw" && anchors.Length>0){
			CalcObject(anchors[0].gameObject);
			Vector3  scale =anchors[0].localScale;
			return scale.x;
		}else if(name.Length>2 && name[0] == 'a' && char.IsNumber(name[1])){
			
			string digits = name.Substring(1,name.Length-2);
			int index = int.Parse(digits);
			if( index < anchors.Length){
				if(name[name.Length-1] == 'x'){
					CalcObject(anchors[index].gameObject);
					return root.GetFixedPosition(anchors[index].position).x;
				}else if(name[name.Length-1] == 'w'){
					CalcObject(anchors[index].gameObject);
					return anchors[index].localScale.x;
				}
			}else{
				Debug.Log("Out of bound:"+index);
			}
		}
		Debug.LogError("Cannnot find mapping:"+name);
		return 0;
 	}
 	
 	private static void CalcObject(GameObject g){
			UICalcExpression u= g.GetComponent<UICalcExpression>();
			if(u != null && !u.hasInitedStack){
				u.buildStack();
				u.CalcValues();
			}
 	}
}
