/*
 * Each frame, places this object above the description label by the label's height: label y plus
 * relativeSize.y times its y scale, e.g. 2 × 24 → +48; x is kept, z becomes 0.
 */
using UnityEngine;

public class WeaponNameFixPosition : MonoBehaviour
{
    public UILabel description;

	// Use this for initialization
	void Start ()
    {
	}

	// Update is called once per frame
	void Update ()
    {
        if (description != null)
        {
            Vector2 descriptionSize = description.relativeSize;
            descriptionSize = descriptionSize * description.transform.localScale.y;

            transform.localPosition = new Vector3(transform.localPosition.x, description.transform.localPosition.y + descriptionSize.y);
        }
	}
}
