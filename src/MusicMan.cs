/*
 * Switches between music tracks using coroutine fades keyed on the CurrentMusic string. Each Play
 * method first fades out whichever source CurrentMusic names, one FadeSpeed step per frame, then
 * starts its own source and records its name. Dim, UnDim and Silence only change the volume of the
 * named track and leave CurrentMusic as it is. These methods must be started with StartCoroutine;
 * called plainly, they do nothing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MusicMan : MonoBehaviour
{
	public AudioSource Intro;
	public AudioSource Background;
	public AudioSource Encounter;
	public AudioSource Battle;
	public AudioSource Drums;
	
	/// <summary>
	/// Must be exactly Intro, Background, Encounter or Battle for a fade to happen; any other
	/// value, including empty, skips straight to the new track.
	/// </summary>
	public string CurrentMusic;

	/// <summary>
	/// Volume change per frame; it must be positive, or the fade loops never finish.
	/// </summary>
	public float FadeSpeed;

	
	public virtual IEnumerator PlayIntro ()
	{
		// One step a frame; e.g. FadeSpeed 0.05 empties volume 1 in about 20 frames.
		if (CurrentMusic == "Background") while (Background.volume > 0) {Background.volume -= FadeSpeed; yield return null;}
		if (CurrentMusic == "Encounter") while (Encounter.volume > 0) {Encounter.volume -= FadeSpeed; yield return null;}
		if (CurrentMusic == "Battle") while (Battle.volume > 0) {Battle.volume -= FadeSpeed; yield return null;}
		
		// The faded source is not stopped, only left at zero volume, while the new one starts at
		// full volume.
		Intro.volume = 1f;
		CurrentMusic = "Intro";
		Intro.Play();
	}
	
	public virtual IEnumerator PlayBackground ()
	{
		if (CurrentMusic == "Intro") while (Intro.volume > 0) {Intro.volume -= FadeSpeed; yield return null;}
		if (CurrentMusic == "Encounter") while (Encounter.volume > 0) {Encounter.volume -= FadeSpeed; yield return null;}
		if (CurrentMusic == "Battle") while (Battle.volume > 0) {Battle.volume -= FadeSpeed; yield return null;}
		
		Background.volume = 1f;
		CurrentMusic = "Background";
		Background.Play();
	}

	public virtual IEnumerator PlayEncounter ()
	{
		if (CurrentMusic == "Intro") while (Intro.volume > 0) {Intro.volume -= FadeSpeed; yield return null;}
		if (CurrentMusic == "Background") while (Background.volume > 0) {Background.volume -= FadeSpeed; yield return null;}
		if (CurrentMusic == "Battle") while (Battle.volume > 0) {Battle.volume -= FadeSpeed; yield return null;}

		Encounter.volume = 1f;
		CurrentMusic = "Encounter";
		Encounter.Play();
	}
	
	public virtual IEnumerator PlayBattle ()
	{
		if (CurrentMusic == "Intro") while (Intro.volume > 0) {Intro.volume -= FadeSpeed; yield return null;}
		if (CurrentMusic == "Background") while (Background.volume > 0) {Background.volume -= FadeSpeed; yield return null;}
		if (CurrentMusic == "Encounter") while (Encounter.volume > 0) {Encounter.volume -= FadeSpeed; yield return null;}
		
		// Battle starts at half volume, unlike the other tracks.
		Battle.volume = 0.5f;
		CurrentMusic = "Battle";
		Battle.Play();
	}
	
	/// <summary>
	/// Fades the current track to zero but keeps CurrentMusic, so a later UnDim brings the same
	/// track back up.
	/// </summary>
	public virtual IEnumerator Silence()
	{
		if (CurrentMusic == "Intro") while (Intro.volume > 0) {Intro.volume -= FadeSpeed; yield return null;}
		if (CurrentMusic == "Background") while (Background.volume > 0) {Background.volume -= FadeSpeed; yield return null;}
		if (CurrentMusic == "Encounter") while (Encounter.volume > 0) {Encounter.volume -= FadeSpeed; yield return null;}
		if (CurrentMusic == "Battle") while (Battle.volume > 0) {Battle.volume -= FadeSpeed; yield return null;}
	}
	
	public virtual IEnumerator Dim ()
	{
		// Stops once volume is at or just under 0.2; e.g. FadeSpeed 0.05 from volume 1 takes about
		// 16 frames.
		if (CurrentMusic == "Intro") while (Intro.volume > 0.2f) {Intro.volume -= FadeSpeed; yield return null;}
		if (CurrentMusic == "Background") while (Background.volume > 0.2f) {Background.volume -= FadeSpeed; yield return null;}
		if (CurrentMusic == "Encounter") while (Encounter.volume > 0.2f) {Encounter.volume -= FadeSpeed; yield return null;}
		if (CurrentMusic == "Battle") while (Battle.volume > 0.2f) {Battle.volume -= FadeSpeed; yield return null;}
	}
	
	public virtual IEnumerator UnDim ()
	{
		// Raises volume to a full 1, so Battle ends louder than the 0.5 it started at.
		if (CurrentMusic == "Intro") while (Intro.volume < 1) {Intro.volume += FadeSpeed; yield return null;}
		if (CurrentMusic == "Background") while (Background.volume < 1) {Background.volume += FadeSpeed; yield return null;}
		if (CurrentMusic == "Encounter") while (Encounter.volume < 1) {Encounter.volume += FadeSpeed; yield return null;}
		if (CurrentMusic == "Battle") while (Battle.volume < 1) {Battle.volume += FadeSpeed; yield return null;}
	}

	public virtual void QuestComplete ()
	{
		// Plays on top of whatever track is current, without touching CurrentMusic or any volume.
		Drums.Play();
	}
}
