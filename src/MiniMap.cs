/*
 * Keeps an overhead map camera centred on and turned with CamPivot, fades the map material, and
 * places two markers. Each marker sits at its target when that target is within MapRadius of the
 * map centre; otherwise it sits on the map's rim pointing toward it. OnGUI draws Tex through that
 * material as a screen rectangle scaled by Size, and with ExecuteInEditMode both also run in the
 * editor.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode()]
public class MiniMap : MonoBehaviour
{
    public Transform CamPivot;
    public Transform MapCam;
    public float transparency;
    public Texture Tex;
    public Material Mat;
    public float Size;
    public float PosX;
    public float PosY;
    public Vector3 Objective;
    public Vector3 Challenge;
    public GameObject Marker;
    public GameObject ChallengeMarker;
    public Texture MarkerTex;
    public Texture ArrowTex;
    public float MapRadius;
    public bool ChallengeActive;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // The camera stays at a fixed height of 100 above the pivot; only x and z follow it.
        this.MapCam.position = new Vector3(CamPivot.position.x, 100, CamPivot.position.z);
        var rotateAngle = CamPivot.localEulerAngles.y;
        var camAngles = this.MapCam.localEulerAngles;
        camAngles.y = rotateAngle;
        this.MapCam.localEulerAngles = camAngles;
        var c = Mat.color;
        c.a = transparency;
        Mat.color = c;
        // Distance is measured from the camera's x and z at height 11, the same plane the rim
        // arrow is placed on.
        if (Vector3.Distance(new Vector3(this.MapCam.position.x, 11, this.MapCam.position.z), Objective) <= MapRadius)
        {
            Marker.transform.position = Objective;
            var camYaw = this.MapCam.localEulerAngles.y;
            var targetAngles = Marker.transform.localEulerAngles;
            targetAngles.y = camYaw;
            Marker.transform.localEulerAngles = targetAngles;
            // sharedMaterial changes the material asset itself, so every renderer using it shows
            // the new texture.
            Marker.renderer.sharedMaterial.mainTexture = MarkerTex;
        }
        else
        {
            Marker.transform.position = new Vector3(this.MapCam.position.x, 11, this.MapCam.position.z);
            Marker.transform.LookAt(Objective);
            // Pushing MapRadius along the look direction leaves the arrow on the rim, facing the
            // objective.
            Marker.transform.position = Marker.transform.position + Marker.transform.forward * MapRadius;
            Marker.renderer.sharedMaterial.mainTexture = ArrowTex;
        }
        if (Vector3.Distance(new Vector3(this.MapCam.position.x, 11, this.MapCam.position.z), Challenge) <= MapRadius)
        {
            ChallengeMarker.transform.position = Challenge;
            var camYaw = this.MapCam.localEulerAngles.y;
            var challengeAngles = ChallengeMarker.transform.localEulerAngles;
            challengeAngles.y = camYaw;
            ChallengeMarker.transform.localEulerAngles = challengeAngles;
            ChallengeMarker.renderer.sharedMaterial.mainTexture = MarkerTex;
        }
        else
        {
            ChallengeMarker.transform.position = new Vector3(this.MapCam.position.x, 11, this.MapCam.position.z);
            ChallengeMarker.transform.LookAt(Challenge);
            ChallengeMarker.transform.position = ChallengeMarker.transform.position + ChallengeMarker.transform.forward * MapRadius;
            ChallengeMarker.renderer.sharedMaterial.mainTexture = ArrowTex;
        }
        // The challenge marker is still positioned when inactive; only its renderer is hidden.
        if (ChallengeActive)
            ChallengeMarker.renderer.enabled = true;
        else
            ChallengeMarker.renderer.enabled = false;
    }

    public virtual void OnGUI()
    {
        if (Event.current.type == EventType.Repaint)
            Graphics.DrawTexture(new Rect(Screen.width * PosX, Screen.height * PosY, Screen.width / 1.9f * Size, Screen.height * Size), Tex, Mat);
    }
}
