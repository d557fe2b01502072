/*
 * Runs the wave-matching panel that opens each level's door. PadReset gives the target wave and
 * the player's wave, hwave, one shared random texture but separate random scale and scroll speed.
 * While padact is true, arrow keys step hwave's scale and S and D step its speed through
 * GameMngr's events. OnPad toggles the panel, and closing it with all three values equal to the
 * target's opens the current level's door.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prisma.Main{
	public class Pad : MonoBehaviour{
        [SerializeField]
        GameObject[] door;
        [SerializeField]
        GameObject pad;
        /// <summary>
        /// Static so GameMngr's OnGUI can switch the arrow keys to single steps while the panel is
        /// open.
        /// </summary>
        public static bool padact;
        [SerializeField]
        GameObject wave;
        [SerializeField]
        GameObject hwave;
        /// <summary>
        /// After PadReset these hold hwave's values; the target's values are read back from its
        /// material.
        /// </summary>
        int scaleX;
        int scaleY;
        int speedX;
        bool roof;
        [SerializeField]
        AudioClip[] clips;
        AudioSource source;
        [SerializeField]
        Texture[] waves;
        Texture selectedTex;
        // Start is called before the first frame update
        void Start()
        {
          source = GetComponent<AudioSource>();
          GameMngr.onLeft += OnLeft;
          GameMngr.onRight += OnRight;
          GameMngr.onUp += OnUp;
          GameMngr.onDown += OnDown;
          GameMngr.onD += OnD;
          GameMngr.onS += OnS;
          GameMngr.onPad += OnPad;
          PadReset();
          roof = false;
        }

        public void PadReset(){
          // Int Random.Range excludes the max, so this picks one of waves 0 to 2 and the values
          // below fall in 0 to 3, while the key handlers can reach 4.
          selectedTex = waves[Random.Range(0,3)];
          wave.GetComponent<Renderer>().material.SetTexture("_MainTex", selectedTex);
          hwave.GetComponent<Renderer>().material.SetTexture("_MainTex", selectedTex);
          scaleX = Random.Range(0,4);
          scaleY = Random.Range(0,4);
          speedX = Random.Range(0,4);
          wave.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(scaleX, scaleY));
          wave.GetComponent<Renderer>().material.SetInt("_ScrollXSpeed", speedX);
          // OnPad decides whether to open or close from pad.activeSelf, not from this flag.
          padact = false;
          scaleX = Random.Range(0,4);
          scaleY = Random.Range(0,4);
          speedX = Random.Range(0,4);
          hwave.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(scaleX, scaleY));
          hwave.GetComponent<Renderer>().material.SetInt("_ScrollXSpeed", speedX);
        }
        public bool RPadAct(){
          return padact;
        }

        /// <summary>
        /// S steps speed down and wraps from 0 to 4; D steps it up and wraps from 4 to 0.
        /// </summary>
        void OnS(){
          if(padact){
            if(speedX>0){
              speedX--;
            }
            else{
              speedX = 4;
            }
          hwave.GetComponent<Renderer>().material.SetInt("_ScrollXSpeed", speedX);
          }
        }

        void OnD(){
          if(padact){
            if(speedX<4){
              speedX++;
            }
            else{
              speedX = 0;
            }
          hwave.GetComponent<Renderer>().material.SetInt("_ScrollXSpeed", speedX);
          }
        }

        /// <summary>
        /// Up and Down change Y scale and Right and Left change X scale, each wrapping through 0 to
        /// 4, so Up at 4 gives 0.
        /// </summary>
        void OnDown(){
          if(padact){
            if(scaleY>0){
              scaleY--;
            }
            else{
              scaleY = 4;
            }
          hwave.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(scaleX, scaleY));
          }
        }

        void OnUp(){
          if(padact){
            if(scaleY<4){
              scaleY++;
            }
            else{
              scaleY = 0;
            }
          hwave.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(scaleX, scaleY));
          }
        }

        void OnRight(){
          if(padact){
            if(scaleX<4){
              scaleX++;
            }
            else{
              scaleX = 0;
            }
          hwave.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(scaleX, scaleY));
          }
        }

        void OnLeft(){
          if(padact){
            if(scaleX>0){
              scaleX--;
            }
            else{
              scaleX = 4;
            }
          hwave.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(scaleX, scaleY));
          }
        }

        void OnPad(){
          // Closing the panel opens the level door only when the player's wave matches the target.
          if(pad.activeSelf){
            Material target = wave.GetComponent<Renderer>().material;
            // Example: a target with scale (2,3) and speed 1 against hwave (2,3) with speed 1
            // opens the door; any one mismatch does not.
            if(target.GetTextureScale("_MainTex").x == scaleX && target.GetTextureScale("_MainTex").y == scaleY && target.GetInt("_ScrollXSpeed") == speedX){
              StartCoroutine(OpenDoor());
            }
            pad.SetActive(false);
            }
            else{
             pad.SetActive(true);
             // Int Range excludes 5, so one of clips 2 to 4 plays on opening; clips needs at least
             // five entries.
             source.clip = clips[Random.Range(2,5)];
             source.Play();
            }
            padact = pad.activeSelf;
        }

        IEnumerator OpenDoor(){
          source.Stop();
          source.clip = clips[1];
          source.Play();
          // door is indexed by level minus one, so level 1 uses door[0], and each level uses its
          // own trigger name.
          door[gameObject.GetComponent<GameMngr>().RLevel()-1].GetComponent<AudioSource>().Play();
          switch(GetComponent<GameMngr>().RLevel()){
          	case 1:
          		door[gameObject.GetComponent<GameMngr>().RLevel()-1].GetComponent<Animator>().SetTrigger("Open");
              break;
            case 2:
              door[gameObject.GetComponent<GameMngr>().RLevel()-1].GetComponent<Animator>().SetTrigger("Open2");
              break;
            case 3:
              door[gameObject.GetComponent<GameMngr>().RLevel()-1].GetComponent<Animator>().SetTrigger("Open3");
              // Setting roof is what lets Elevator2 start its level 3 ride.
              roof = true;
              break;
          }
          yield return new WaitForSeconds(0.5f);      
          source.Stop();
        }
        
        public bool RRoof(){
          return roof;
        }
    }
}
