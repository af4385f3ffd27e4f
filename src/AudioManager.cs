/*
 * Loops the clips in bg on the music source in list order and exposes the effect sources through
 * the static instance that Awake sets, so other scripts can play them. bg must hold at least one
 * clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {

	public static AudioManager instance;

	public AudioSource music;
	public AudioSource colourswitch;
	public AudioSource switchsound;
	public AudioSource cooldown;
	public AudioSource zap;
	public AudioSource selectbulb;
	public AudioSource fail;
	public AudioSource slomo;

	public List<AudioClip> bg = new List<AudioClip>();
	private float musictimer;
	private float cliptime;
	private int index = 0;
	public bool playmusic = true;

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		if(playmusic)
			PlayBG();
	}

	void PlayBG(){
		music.Stop();
		music.clip = bg[index];
		cliptime = bg[index].length;
		music.Play();
		// Wraps to the first clip after the last, e.g. with 3 clips the order is 0, 1, 2, 0.
		index++;
		if(index>bg.Count-1){
			index =0;
		}
	}


	void Update(){
		if(playmusic){
			// The next clip starts once the summed deltaTime reaches the current clip's length, so
			// this timing also speeds up or slows down with Time.timeScale.
			if(musictimer<cliptime){
				musictimer+=Time.deltaTime;
			}else{
				musictimer = 0;
				PlayBG();
			}
		}
	}
}
