using UnityEngine;
using SmartLocalization;
using UnityEngine.SceneManagement;

/// <summary>
/// Placeholder component with no behaviour yet.
/// </summary>
public class Jump : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
