/*
 * Shows one price for a weapon. It shows cash when cash is above zero and gold otherwise, then
 * places the sign sprite and the number label around the parent's centre.
 */
using UnityEngine;

public class WeaponResourceLabel : MonoBehaviour {

    public UISprite resourceSign;
    public UILabel num;
    public Resource resource;

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void updateData()
    {
        if (resource.cash > 0)
        {
            resourceSign.spriteName ="cash";
            num.text = resource.cash.ToString();
        }
        else
        {
            resourceSign.spriteName = "gold";
            num.text = resource.gold.ToString();
        }

        // The width is the text width in world scale plus the sign width. For example, text 40
        // wide at scale 1 plus a sign 20 wide gives 60, so the sign sits at x 30 and the number at
        // x 10.
        float width = num.relativeSize.x * num.transform.localScale.x + resourceSign.transform.localScale.x;
        resourceSign.transform.localPosition = new Vector3(width / 2 , 0, 0);
        num.transform.localPosition = new Vector3(width / 2 - resourceSign.transform.localScale.x, 0, -1);
    }
}
