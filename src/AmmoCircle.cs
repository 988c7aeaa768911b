using UnityEngine;

/// <summary>
/// No behaviour; the circle is driven by AmmoCount2.
/// </summary>
public class AmmoCircle : MonoBehaviour {
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
