/*
 * Shows one cost entry: name picks the atlas sprite, so it must match a sprite name, and num is
 * shown as text.
 */
using UnityEngine;

public class JalranoWeaponResourceItem : MonoBehaviour {
    public UILabel num;
    public UISprite sprite;

    void Start(){}

    void Update(){}

    public void setResource(string name, int num) {
        sprite.spriteName = name;
        this.num.text = num + "";
    }
}
