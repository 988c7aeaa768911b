/*
 * When the first touch begins inside this GUI texture, Reset erases every PlayerPrefs key and
 * reloads the scene at build index 0.
 */
using UnityEngine;

[System.Serializable]
public class resetbutton : MonoBehaviour {

public virtual void Update () {

if (Input.touchCount > 0)
  {
     Touch touch = Input.touches[0];

     if(touch.phase == TouchPhase.Began && guiTexture.HitTest(touch.position)) Reset();
  }

}

public virtual void Reset() {

PlayerPrefs.DeleteAll();
Application.LoadLevel(0);

}
}
