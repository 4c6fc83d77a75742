/*
 * Sizes and places this object's BoxCollider from four text expressions, in edit mode as well as
 * play. Each non-empty expression is compiled by CalcExpression.GetCalcStack. CalcValues evaluates
 * the compiled stacks every frame and looks up variables through GetValue against the UIRoot and
 * the anchor transforms. An empty expression leaves its part of the collider unchanged. Editing an
 * expression takes effect only after generateStack is set, because that rebuilds the stacks on the
 * next Update.
 */
using UnityEngine;
using System.Collections;
using System;

[ExecuteInEditMode]
public class UICalcColliderExpression : MonoBehaviour {
	public string colliderXExpression;
	public string colliderYExpression;
	public string colliderWidthExpression;
	public string colliderHeightExpression;
	
	/// <summary>
	/// Setting this recompiles the expressions. Update clears it after one rebuild.
	/// </summary>
	public bool generateStack = false;
	
	public Transform[] anchors;
	
	/// <summary>
	/// Compiled forms of the expressions; null when the matching expression is empty.
	/// </summary>
	ArrayList colliderXExpressionStack;
	ArrayList colliderYExpressionStack;
	ArrayList colliderWidthExpressionStack;
	ArrayList colliderHeightExpressionStack;
	
	public UIRoot root;
	// Use this for initialization
	void Start () {
	
		root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
		generateStack = true;
		buildStack();
		CalcValues();
	}
	
	// Update is called once per frame
	void Update () {
		if(generateStack){
		    buildStack();
			generateStack = false;
		}
		// Evaluated every frame, so the collider follows changes in screen width and anchor moves.
		CalcValues();
	}
	
	void buildStack(){
		if(colliderXExpression != null && colliderXExpression.Length > 0){
			colliderXExpressionStack = CalcExpression.GetCalcStack(colliderXExpression);
		}
		else{
			colliderXExpressionStack = null;
		}
		
		if(colliderYExpression != null && colliderYExpression.Length > 0){
			colliderYExpressionStack = CalcExpression.GetCalcStack(colliderYExpression);
		}
		else{
			colliderYExpressionStack = null;
		}
		
		if(colliderWidthExpression != null && colliderWidthExpression.Length > 0){
			colliderWidthExpressionStack = CalcExpression.GetCalcStack(colliderWidthExpression);
		}
		else{
			colliderWidthExpressionStack = null;
		}
		
		if(colliderHeightExpression != null && colliderHeightExpression.Length > 0){
			colliderHeightExpressionStack = CalcExpression.GetCalcStack(colliderHeightExpression);
		}
		else{
			colliderHeightExpressionStack = null;
		}
	}
	
	/// <summary>
	/// X and Y set the collider's center, and width and height set its size. The z values of both
	/// are kept.
	/// </summary>
	void CalcValues(){
		if(colliderXExpressionStack != null){
			float tempX = CalcExpression.Calc(colliderXExpressionStack,GetValue);
			BoxCollider collider = GetComponent<BoxCollider>();
			Vector3 center = collider.center;
			center.x = tempX;
			collider.center = center;
		}
	    
		if(colliderYExpressionStack != null){
			float tempY = CalcExpression.Calc(colliderYExpressionStack,GetValue);
			BoxCollider collider = GetComponent<BoxCollider>();
			Vector3 center = collider.center;
			center.y = tempY;
			collider.center = center;
		}
		
		if(colliderWidthExpressionStack != null){
			float tempWidth = CalcExpression.Calc(colliderWidthExpressionStack,GetValue);
			BoxCollider collider = GetComponent<BoxCollider>();
			Vector3 size = collider.size;
			size.x = tempWidth;
			collider.size = size;
		}
	    
		if(colliderHeightExpressionStack != null){
			float tempHeight = CalcExpression.Calc(colliderHeightExpressionStack,GetValue);
			BoxCollider collider = GetComponent<BoxCollider>();
			Vector3 size = collider.size;
			size.y = tempHeight;
			collider.size = size;
		}
	}
	
	/// <summary>
	/// Variables: w is the root's fixed width, px this object's fixed-space x, and pw its x scale.
	/// ax and aw are the same two values for anchors[0]. With no anchors, ax and aw fall through.
	/// Any name that isn't resolved logs an error and gives 0.
	/// </summary>
	public float GetValue(string name){
		if(name == "w"){
			return root.GetFixedWidth();
		}
		else if(name == "px"){
			Vector3 p = root.GetFixedPosition(transform.position);
			return p.x;
		}
		else if(name == "pw"){
			Vector3 p = transform.localScale;
			return p.x;
		}
		else if(name  == "ax" && anchors.Length > 0){
			Vector3 p = root.GetFixedPosition(anchors[0].position);
			return p.x;
		}
		else if(name  == "aw" && anchors.Length > 0){
			Vector3 p = anchors[0].localScale;
			return p.x;
		}
		else if(name.Length > 2 && name[0] == 'a'  && Char.IsNumber(name[1])){
			String digits = name.Substring(1,name.Length - 2);
			int index = int.Parse(digits);
			if(index < anchors.Length){
			   if(name[name.Length - 1] == 'x'){
					return root.GetFixedPosition(anchors[index].position).x;
			   }
			   else if(name[name.Length - 1] == 'w'){
				    Vector3 p = anchors[index].localScale;
			        return p.x;
			   }
			}
			else{
				Debug.Log("Out of bound:" + index);	
			}
		}	
		Debug.LogError("Cannnot find mapping:" + name);
		return 0;
	}
}
