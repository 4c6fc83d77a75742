/*
 * Start shows storyObject only when the configuration's isNotNewToScopeMode flag is true.
 */
using UnityEngine;

public class EndlessSniperStoryController : MonoBehaviour
{

	public GameObject storyObject;
    void Start()
	{
		if(GameSetting.GetInstance().playerConfiguration.isNotNewToScopeMode)
		{
			storyObject.SetActive(true);
		}
	}
	
	void Update()
	{
	}
}
