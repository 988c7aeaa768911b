/*
 * Pushes the ball forward once at start, then spawns a splash on water or an explosion on terrain
 * or any object tagged Destroyable, and removes the ball.
 */
using UnityEngine;

[System.Serializable]
public class CannonBall : MonoBehaviour {

	public GameObject Splash;
    public GameObject Explosion;

	public virtual void Start () {
	// The force is relative to the ball's own axes, so the 1500 push follows the rotation it was
	// spawned with and is applied only this once.
	rigidbody.AddRelativeForce(Vector3.forward * 1500);
	
            }
	public virtual void OnTriggerEnter ( Collider theCollision  ) {
		// Water and Terrain are matched by exact object name, while the third test uses the tag
		// instead.
		if ((theCollision.gameObject).name == "Water" ) {
            Instantiate(Splash,transform.position,Quaternion.identity);
      		Destroy(gameObject);
      
        }
    
    if ((theCollision.gameObject).name == "Terrain" ) {
      Instantiate(Explosion,transform.position,Quaternion.identity);
      Destroy(gameObject);
        }
    if (theCollision.gameObject.tag == "Destroyable" ) {
    Instantiate(Explosion,transform.position,Quaternion.identity);
      Destroy(gameObject);
    
    }
    
     
     
     
    }
}
