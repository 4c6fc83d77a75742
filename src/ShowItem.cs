/*
 * The "you got" popup (prefab Prize2) the top bar shows after a reward: one slot per item, its
 * sprite and count; slots beyond the items are hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowItem : MonoBehaviour {
	public UISprite[] itemSprites;
	public UILabel[] numLabels;

	public void UpdateData(string spriteName, int num){
		UpdateData(new List<string> { spriteName }, new List<int> { num });
	}

	public void UpdateData(List<string> spriteNameList, List<int> numList){
		for(int i = 0; i < itemSprites.Length; i++){
			bool show = i < spriteNameList.Count;
			itemSprites[i].gameObject.SetActive(show);
			numLabels[i].gameObject.SetActive(show);
			if(show){
				itemSprites[i].spriteName = spriteNameList[i];
				itemSprites[i].MakePixelPerfect();
				numLabels[i].text = "x" + numList[i];
			}
		}
	}

	public void OnClose(){
		Destroy(gameObject);
	}
}
