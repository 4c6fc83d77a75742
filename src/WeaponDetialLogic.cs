/*
 * OnBack asks the LevelController singleton to return to the previous level.
 */
using UnityEngine;

public class WeaponDetialLogic : MonoBehaviour {
    
    void Start () {

    }

    void Update () {
        
    }

    public void OnBack() {
        LevelController.GetInstance().backLastLevel();
    }
}
