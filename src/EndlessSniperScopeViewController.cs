/*
 * activeGun turns on only the entries of guns whose object name matches weaponName and hides every
 * other entry.
 */
using UnityEngine;

public class EndlessSniperScopeViewController : MonoBehaviour
{

	public GameObject[] guns;
	void Start()
	{
	}
	
	void Update()
	{
	}

	public void activeGun(string weaponName)
	{
		foreach(GameObject go in guns)
		{
			if(go.name == weaponName)
			{
				go.SetActive(true);
			}else
			{
				go.SetActive(false);
			}
		}
	}
}
