/*
 * Plays jointSound once on this object's AudioSource when soundsssssssssssss runs.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {

	// Use this for initialization
	void Start () {}

	public AudioClip jointSound;

	void soundsssssssssssss()
	{
		audio.PlayOneShot(jointSound);
	}
	
}
