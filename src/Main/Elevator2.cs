/*
 * A second lift that serves levels 2 and 3. On level 2 the ride closes door 0 and opens door 1,
 * and on level 3 it starts only after Pad has opened the roof door. Each ride closes a door, waits
 * half a second, then plays the lift sound and its ride trigger, and ElevTop advances the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prisma.Main{

public class Elevator2 : MonoBehaviour{
    [SerializeField]
    GameObject[] door;
    [SerializeField]
    GameObject mng;
    // Start is called before the first frame update
    void Start()
    {
      GameMngr.onNextLvl += OnNextLvl;
    }
    void OnNextLvl(){
      
    }
    void OnTriggerEnter2D(Collider2D col){
      if(col.gameObject.name=="Thief" && mng.GetComponent<GameMngr>().RLevel()==2){
        StartCoroutine(NextLevel(0));
      }
      else if(col.gameObject.name=="Thief" && mng.GetComponent<GameMngr>().RLevel()==3 && mng.GetComponent<Pad>().RRoof()){
        StartCoroutine(NextLevel(1));
      }
    }

    /// <summary>
    /// i is 0 for the level 2 ride and 1 for the level 3 ride; door needs at least two entries.
    /// </summary>
    IEnumerator NextLevel(int i){
      if(i==0){
        door[i].GetComponent<Animator>().SetTrigger("Close2");
        door[i + 1].GetComponent<Animator>().SetTrigger("Open3");
      }
      if(i==1){
        door[i].GetComponent<Animator>().SetTrigger("Close3");
      }
      door[i].GetComponent<AudioSource>().Play();
      yield return new WaitForSeconds(0.5f);
      GetComponent<AudioSource>().Play();
      if(i==0){
        GetComponent<Animator>().SetTrigger("Up1");
      }
      if(i==1){
        GetComponent<Animator>().SetTrigger("Up2");
      }
    }

    public void ElevTop(){
      mng.GetComponent<GameMngr>().LevelUp();
    }

  }
}
