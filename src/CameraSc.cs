/*
 * Plays a three-stage alert sound on this object's AudioSource and reports whether the first two
 * stages are still running. Alert runs a coroutine that changes clip, volume, pitch and looping in
 * turn, and Sound replays whatever clip that coroutine last set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prisma{
	public class CameraSc : MonoBehaviour{
        [SerializeField]
        AudioClip[] clips;
        private AudioSource source;
        private bool alarm;
        [SerializeField]
        GameObject player;
        // Start is called before the first frame update
        void Start()
        {
           alarm = false;
           source = GetComponent<AudioSource>();
        }

        public void Alert(){
          StartCoroutine(AlertTime());
        }

        IEnumerator AlertTime(){
          alarm = true;
          source.Stop();
          source.clip = clips[2];
          source.volume = 1.0f;
          source.pitch = 1.0f;
          source.Play();
          yield return new WaitForSeconds(0.5f);
          source.Stop();
          source.clip = clips[1];
          source.volume = 0.5f;
          source.pitch = 1.0f;
          source.loop = true;
          source.Play();
          yield return new WaitForSeconds(4.5f);
          source.Stop();
          source.clip = clips[0];
          // Looping must be switched off here, or clips[0] would keep repeating under the loop
          // flag set for the previous stage.
          source.loop = false;
          source.volume = 0.25f;
          source.pitch = 0.5f;
          source.Play();
          // alarm covers only the first five seconds; the last clip keeps playing after it clears.
          alarm = false;
        }

        public bool RAlarm(){ 
          return alarm;
        }

        public void Sound(){
          source.Play();
        }
    }
}
