using UnityEngine;

[System.Serializable]
public class FollowTransform : MonoBehaviour{
	public Transform targetTransform;
	public bool faceForward;

	// Cache the transform
	private Transform thisTransform;

	public void Start () {
		// Cache the transform for faster performance
		thisTransform = transform;
	}

	public void Update () {
		// Copy the target's position
		thisTransform.position = targetTransform.position;
		
		if (faceForward)
			// Copy the target's rotation, this is optional
			thisTransform.forward = targetTransform.forward;
	}
}
