using UnityEngine;

/// <summary>
/// Empty component; it only marks the object it is attached to.
/// </summary>
public class Mike : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
