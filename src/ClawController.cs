/*
 * Fades a claw mark. ShowClaw sets alpha to 1.167 and mirrors the sprite through the sign of its x
 * scale. Update then lowers alpha by speed per second and hides the sprite at zero. A new claw is
 * ignored while one is still fading.
 */
using UnityEngine;

public class ClawController : MonoBehaviour {

    public UISprite sprite;
    public float speed;

    void Start () {
	
	}
	
	void Update () {
        if (sprite.alpha > 0) {
            sprite.alpha -= Time.deltaTime * speed;
            sprite.enabled = true;
        }
        else {
            sprite.enabled = false;
        }
    }

    public void ShowClaw(bool isLeft) {
        if (sprite.alpha <= 0) {
            sprite.alpha = 1.167f;

            Vector3 v = sprite.transform.localScale;
            v.x = Mathf.Abs(v.x);
            if (!isLeft)
                v.x = -v.x;
            sprite.transform.localScale = v;
        }
    }
}
