/*
 * Component whose Start and Update are empty, so it has no runtime effect.
 */
using UnityEngine;
using System;

[Serializable]
public class TreePlacer : MonoBehaviour{

	public void Start () {
	
	}
	
	public void Update () {
	
	}
}
