using UnityEngine;

/// <summary>
/// Shows the player's ammo as plain text.
/// </summary>
public class AmmoCount : MonoBehaviour {
	public Cannons player;
	// Update is called once per frame
	void Update () {
	// The first frame only looks up the player; the text updates from the next frame.
	if (player == null)
	player = GameObject.FindWithTag("Player").GetComponent<Cannons>();
	else
	guiText.text = player.Ammo.ToString();
	}
}
