/*
 * Shows a warning text set through SetWord and destroys its whole object 2.6 seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class MissionWarningWord : MonoBehaviour {

    public UILabel label;
    public UISprite warningSprite;

	// Use this for initialization
	void Start () {
        StartCoroutine(dismiss());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator dismiss()
    {
        // The object is removed even if SetWord was never called.
        yield return new WaitForSeconds(2.6f);
        Destroy(gameObject);
    }

    public void SetWord(string word) {
        label.text = word;
    }
}
