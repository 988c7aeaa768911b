/*
 * Runs a checkpoint around the stored "Location" preference: its border spins and fades out while
 * that value equals CheckpointNum, and fades to half alpha otherwise.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Checkpoint : MonoBehaviour {

	public Vector3 location;
	public bool hit;
	public GameObject Border;
	public int CheckpointNum;
	public Color color;
	public Transform Fire;
	public Ticker MsgTicker;

	public virtual void Start () {
	
	// On load, places the Fire marker 7 units along this checkpoint's up axis if the stored
	// location already matches.
	if (PlayerPrefs.GetInt("Location") == CheckpointNum) Fire.position = transform.position + transform.up * 7;
	
	}
	
	public virtual void FixedUpdate () {
	
	Border.transform.Rotate(Vector3.up * Time.deltaTime * 10);
	
		if (PlayerPrefs.GetInt("Location") == CheckpointNum ) {
		
		// Lerping by deltaTime times 10 eases alpha toward its target each step instead of jumping
		// there.
		color.a = Mathf.Lerp (color.a,0,Time.deltaTime * 10 );
		Border.renderer.material.SetColor("_TintColor", color);
	
		}
		else {
		color.a = Mathf.Lerp (color.a,0.5f,Time.deltaTime * 10 );
		Border.renderer.material.SetColor("_TintColor", color);
		}
		
		
	}
	
	public virtual IEnumerator OnTriggerEnter ( Collider theCollision  ) {
		
		// A player entering a checkpoint that isn't the stored one shows "Game Saved" and moves
		// the marker here.
		if ((theCollision.gameObject).tag == "Player" && PlayerPrefs.GetInt("Location") != CheckpointNum ) { 
		
		hit = true;
		MsgTicker.StartCoroutine(MsgTicker.Message("Game Saved",Color.yellow));
		
		Fire.position = transform.position + transform.up * 7;
		
		// hit stays true for one frame and then clears, so anything reading it in that frame sees
		// a single pulse.
		yield return null;
		hit = false;
		
		}
		

    

	}
}
