/*
 * Writes the player's kill count to this object's GUIText every frame and places it at a fixed
 * fraction of the screen size.
 */
using UnityEngine;


public class Kill_Zombie_Num_GUI : MonoBehaviour
{
    private FPSPlayer player;
    public float horizontalOffset = 0.9f;
    public float verticalOffset = 0.9f;
    // Use this for initialization
    void Awake()
    {
        // An object named "FPS Player" carrying FPSPlayer must exist by Awake.
        player = GameObject.Find("FPS Player").GetComponent<FPSPlayer>();
    }

    void Start()
    {

    }

    void Update()
    {
        guiText.text = "Kill : " + player.killNum.ToString();
        // With the defaults of 0.9 on a 1280 by 720 screen, the offset is (1152, 648).
        guiText.pixelOffset = new Vector2(Screen.width * horizontalOffset, Screen.height * verticalOffset);

    }
}
