using UnityEngine;

/// <summary>
/// Editor test helper: ticking test once writes fixed tutorial state and resources, saves them,
/// then clears itself.
/// </summary>
public class TestJalranoWeapon : MonoBehaviour {
    public bool test;
    public JalranoTopBarViewController c;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(test){
            //test levelUP 2 jalrano tutorials
            GameSetting.GetInstance().playerConfiguration.jalranoTutorialsState = 2;
            
            
            //test text
            GameSetting.GetInstance().playerConfiguration.jalranoResource = new JalranoResource(100, 100, 100, 100);
            GameSetting.GetInstance().playerConfiguration.resource = new Resource(500000, 50000);
            
            c.updateUserInfo();
            

            GameSetting.GetInstance().save();
            // Cleared so the writes and the save happen only once per tick of the box.
            test = false;
        }
	}
}
