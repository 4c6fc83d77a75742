/*
 * Fades the sprites in and out while zombies move slower than normal. Start takes the zombie
 * environment from SnipUIManager when one is present, otherwise from EndlessSniperUIManager, and
 * hides the sprites. Update runs a three-state loop. Static waits for slow motion. Increase ramps
 * alpha up to maxAlpha. Decrease ramps it down, then either climbs again from minAlpha while slow
 * motion lasts or returns to Static below zero.
 */
using UnityEngine;

public class TimeFreezeFXController : MonoBehaviour
{
    public UISprite[] sprites;
    
    private enum State
    {
        Static,
        Increase,
        Decrease,
    }
    public float maxAlpha = 2;
    public float minAlpha = 0.5f;
    public float speed = 5;
    
    /// <summary>
    /// Setting alpha writes it to every sprite and disables any sprite at zero or below. Reading it
    /// returns the first sprite's alpha, or 0 when there are no sprites.
    /// </summary>
    private float alpha
    {
        set
        {
            if (sprites != null && sprites.Length > 0)
            {
                foreach (UIWidget sprite in sprites)
                {
                    sprite.alpha = value;
                    if (value <= 0)
                    {
                        sprite.enabled = false;
                    }
                    else
                    {
                        sprite.enabled = true;
                    }
                }
            }
        }
        get
        {
            if (sprites != null && sprites.Length > 0)
            {
                return sprites[0].alpha;
            }
            return 0;
        }
    }

    public IZombieEnvironment iZombieEnvironment;
    private State state;

    // Use this for initialization
    void Start()
    {
        if (GetComponent<SnipUIManager>() != null) 
        {
            iZombieEnvironment = GetComponent<SnipUIManager>().playerPropsManager;
        }
        else
        {
            iZombieEnvironment = GetComponent<EndlessSniperUIManager>().endlessSniperController;
        }
        alpha = 0;
        state = State.Static;
    }
    
    // Update is called once per frame
    void Update()
    {
        if (state == State.Static && iZombieEnvironment.zombieMotionSpeed < 1f)
        {
            state = State.Increase;
        }
        if (state == State.Increase)
        {
            alpha += speed * Time.deltaTime;
            if (alpha > maxAlpha)
            {
                alpha = maxAlpha;
                state = State.Decrease;
            }
        }

        // These blocks are checked one after another in a single frame, so the frame that switches
        // to Decrease also applies its first downward step.
        if (state == State.Decrease)
        {
            alpha -= speed * Time.deltaTime;
            if (alpha < minAlpha && iZombieEnvironment.zombieMotionSpeed < 1f)
            {
                alpha = minAlpha;
                state = State.Increase;
            }
            else if (alpha < 0f)
            {
                alpha = 0;
                state = State.Static;
            }
        }
    }
}
