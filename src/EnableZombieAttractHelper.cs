/*
 * On start, readies the zombie-attract tutorial. It makes sure the player holds at least one
 * zombie-attract item, then sets the flag on SnipUIManager and refreshes it. When no SnipUIManager
 * object exists, nothing is granted or shown.
 */
using UnityEngine;

public class EnableZombieAttractHelper : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameObject snipUIManagerGameObject = GameObject.Find("SnipUIManager");
        if (snipUIManagerGameObject != null)
        {
            // The item is granted only when the pack count is zero or less, so running this step
            // again does not stack extra copies.
            if (GameSetting.GetInstance().getPackItemNum(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget.id) <= 0)
                GameSetting.GetInstance().rewardItems(GameSetting.GetInstance().weaponConfiguration.zombieAttractTarget, 1);
            SnipUIManager snipUIManager = snipUIManagerGameObject.GetComponent<SnipUIManager>();
            if (snipUIManager != null)
            {
                snipUIManager.showZombieAttractToturial = true;
                snipUIManager.updateData();
            }
        }
        else
        {
            Debug.Log("Not find SnipUIManager");
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
