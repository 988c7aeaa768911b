/*
 * Shows the player's ammo as current/max text and sets the ring texture to
 * Images[Ammo*40/MaxAmmo], so half ammo picks image 20.
 */
using UnityEngine;

public class AmmoCount2 : MonoBehaviour {
	public Cannons player;
	public GUITexture Circle;
	public Texture[] Images;
	public float Percent;
	// Update is called once per frame
	void Update () {
	if (player == null)
	player = GameObject.FindWithTag("Player").GetComponent<Cannons>();
	else
	guiText.text = player.Ammo.ToString()+"/"+player.MaxAmmo.ToString();
	Percent  = player.Ammo * 40 / player.MaxAmmo;
		Circle.texture = Images[(int)Percent];
	}
}
