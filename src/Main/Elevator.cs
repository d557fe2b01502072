/*
 * Carries the player up to the next level. When the object named Thief enters the trigger, the
 * door closes with its sound; half a second later the lift plays its own sound and Up animation,
 * and ElevTop then advances the level through GameMngr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prisma.Main{
public class Elevator : MonoBehaviour{
    [SerializeField]
    GameObject door;
    [SerializeField]
    GameObject mng;
    void OnTriggerEnter2D(Collider2D col){
      if(col.gameObject.name=="Thief"){
        StartCoroutine(NextLevel());
      }
    }

    IEnumerator NextLevel(){
      door.GetComponent<Animator>().SetTrigger("Close");
      door.GetComponent<AudioSource>().Play();
      yield return new WaitForSeconds(0.5f);
      GetComponent<AudioSource>().Play();
      GetComponent<Animator>().SetTrigger("Up");
    }

    /// <summary>
    /// Called by the ride's animation event at the top, to advance the level.
    /// </summary>
    public void ElevTop(){
      mng.GetComponent<GameMngr>().LevelUp();
    }
}
}
