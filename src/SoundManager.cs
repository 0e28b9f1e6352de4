/*
 * Copies the shared music volume onto this object's audio source on Awake.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	void Awake(){
		audio.volume = UIManager.MusicVulome;
	}

}
