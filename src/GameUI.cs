using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Placeholder UI component with no behaviour yet.
/// </summary>
public class GameUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
