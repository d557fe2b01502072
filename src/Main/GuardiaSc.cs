/*
 * Holds one guard's patrol and alert state, which GameMngr reads each frame through the R methods
 * and Target in order to move the guard. The guard patrols between pointA and pointB. A Sound
 * trigger while rush is 1 sets warn; EndWarn turns that into endwarn, which makes GameMngr chase
 * the player. Reach runs a one-second look-around that clears the chase, touching Thief sets
 * attack, and ResG and RestorePos undo this for a restart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prisma.Main{
	public class GuardiaSc : MonoBehaviour{
        [SerializeField]
        Transform pointA;
        [SerializeField]
        Transform pointB;
        public Transform target;
        public bool warn;
        public bool endwarn;
        public bool checking;
        public bool attack;
        Animator anim;
        SpriteRenderer rend;
        [SerializeField]
        AudioClip[] fx;
        AudioSource source;
        /// <summary>
        /// alert blocks repeat noise reactions until Check clears it, so only one warning plays at
        /// a time.
        /// </summary>
        bool alert;
        [SerializeField]
        Transform IPos;
        [SerializeField]
        float walksp = 0.2f;
        // Start is called before the first frame update
      void Start(){
        alert = false;
        attack = false;
        target = pointA;
        warn = false;
        checking = false;
        anim = GetComponent<Animator>();
        rend = GetComponent<SpriteRenderer>();
        source = GetComponent<AudioSource>();
       }
      
       /// <summary>
       /// IPos is the spawn point; the state flags are reset separately by ResG.
       /// </summary>
       public void RestorePos(){
         gameObject.transform.position = IPos.position;
       }

      public void ResG(){
        anim.SetBool("Attack",false);
        anim.SetBool("Walking",false);
        anim.SetBool("Idle",true);
        alert = false;
        attack = false;
        target = pointA;
        warn = false;
        endwarn = false;
        checking = false;
      }

      public Transform Target(){
        return target;
      }

      public bool RWarn(){
        return warn;
      }

      public bool REndWarn(){
        return endwarn;
      }

      public bool RAttack(){
        return attack;
      }

      public void ChangeTarget(){
        if(target == pointA){
          target = pointB;
        }else{target = pointA;}
      }

      public void Reach(){
        if(!checking){
        StartCoroutine(Check());
        }
      }

      public bool RCheck(){
        return checking;
      }

      /// <summary>
      /// Flips the sprite four times at 0.25 seconds each, about one second in all, then heads for
      /// the other patrol point and stops the looping chase sound.
      /// </summary>
      IEnumerator Check(){
        checking=true;
        rend.flipX = true;
        yield return new WaitForSeconds(0.25f);
        rend.flipX = false;
        yield return new WaitForSeconds(0.25f);
        rend.flipX = true;
        yield return new WaitForSeconds(0.25f);
        rend.flipX = false;
        yield return new WaitForSeconds(0.25f);
        checking=false;
        ChangeTarget();
        source.loop = false;
        source.Stop();
        alert = false;
        endwarn = false;
      }

      void OnTriggerEnter2D(Collider2D trig){
        // Reacts only while GameMngr.rush is 1, so noise is ignored during a chase or an alarm.
        if(trig.gameObject.name=="Sound" && GameMngr.rush == 1 && !alert){
          source.clip = fx[0];
          source.Play();
          alert = true;
          warn = true;
          anim.SetTrigger("Warn");
        }
      }
      
      void OnCollisionEnter2D(Collision2D col){
        if(col.gameObject.name=="Thief"){
        attack = true;
        }
      }
      /// <summary>
      /// fx[1] loops until Check stops it.
      /// </summary>
      public void EndWarn(){
        source.clip = fx[1];
        source.loop = true;
        source.Play();
        warn = false;
        endwarn = true;
      }
    }
}
