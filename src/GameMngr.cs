/*
 * Drives play: OnGUI turns keys into static events for Pad and other listeners, and Update eases
 * the camera after the player and walks each Enemy-tagged guard toward the target its GuardiaSc
 * gives. LevelUp steps the level, the camera height and the ambient clip. The static rush is also
 * read by GuardiaSc. A guard that touches the player freezes until E starts Restore, which replays
 * level 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prisma.Main;

namespace Prisma {
	public class GameMngr : MonoBehaviour {
		[SerializeField]
		GameObject player;
    [SerializeField]
    GameObject door;
    [SerializeField]
    GameObject cam;
    [SerializeField]
    GameObject[] guardPos;
    /// <summary>
    /// Filled once in Start; each array below is indexed by the same guard number b.
    /// </summary>
    GameObject[] guardias;
    Transform[] target;
    float[] xpos;
    Animator[] ganim;
    SpriteRenderer[] gsprite;
    bool[] warn;
    bool[] endwarn;
    /// <summary>
    /// Guard speed multiplier: 1 on patrol, 2 while a guard chases the player or the alarm runs.
    /// Each guard's pass rewrites it, so other code sees the value left by the last guard handled
    /// that frame.
    /// </summary>
    public static int rush;
    /// <summary>
    /// 1 when the current guard's target lies to its left, -1 when to its right; otherwise it keeps
    /// the last value set.
    /// </summary>
    int sign;
    bool[] checking;
    bool[] attack;
    [SerializeField]
    int walksp = 1;
    float camVel;
    Vector2 camVel2;
    float camX;
    Vector2 camYZ;
    Vector2 camYZN;
    bool lvup;
    int level;
    public static bool playeract;
    bool ready;
    bool start;
    [SerializeField]
    AudioClip[] ambient;
    AudioSource camsource;
    bool alarm;
    bool restore;
    int keyFrame;
    [SerializeField]
    GameObject[] security;
    [SerializeField]
    GameObject[] elevator;
    [SerializeField]
    GameObject mainmenu;
    // Start is called before the first frame update
    void Start(){
      restore = false;
      ready = start = false;
      alarm = false;
      playeract = true;
      rush = 1;
      level = 0;
      lvup = false;
      // Guards must exist with the Enemy tag when Start runs; the arrays below are sized to this
      // count.
      guardias = GameObject.FindGameObjectsWithTag("Enemy");
      camsource = cam.GetComponent<AudioSource>();
      xpos = new float[guardias.Length];
      ganim = new Animator[guardias.Length];
      gsprite = new SpriteRenderer[guardias.Length];
      warn = new bool[guardias.Length];
      endwarn = new bool[guardias.Length];
      checking = new bool[guardias.Length];
      attack = new bool[guardias.Length];
      target = new Transform[guardias.Length];

      LevelUp();
    }

    public void LevelUp(){
      GetComponent<Pad>().PadReset();
      level++;
      // Level 4 only moves the camera and stops the ambient clip; any higher level matches no
      // case.
      switch(level){
        case 1:
      camYZ = new Vector2(2.25f,-3.2f);
      camsource.Stop();
      camsource.clip = ambient[0];
      camsource.Play();
        break;
        case 2:
      camYZ = new Vector2(5.35f,-2.5f);
      camsource.Stop();
      camsource.clip = ambient[1];
      camsource.Play();
        break;
        case 3:
      camYZ = new Vector2(7.65f,-2.7f);
      camsource.Stop();
      camsource.clip = ambient[2];
      camsource.Play();
        break;
        case 4:
      camYZ = new Vector2(11.8f,-4.5f);
      camsource.Stop();
        break;
      }
    }

    public void Victory(){
      camsource.clip = ambient[3];
      camsource.Play();
    }
    public int RLevel(){
      return level;
    }
    public delegate void OnClick();
    public static event OnClick onRight;
		public static event OnClick onLeft;
		public static event OnClick onUp;
		public static event OnClick onDown;
    public static event OnClick onD;
    public static event OnClick onS;
    public static event OnClick onRunOn;
    public static event OnClick onRunOff;
    public static event OnClick onHid;
    public static event OnClick onNextLvl;
    public static event OnClick onPad;

    private void OnGUI(){
      // A key stays down all frame, so with the pad open only the frame's first OnGUI reads keys.
      if(Pad.padact && keyFrame == Time.frameCount){
        return;
      }
      keyFrame = Time.frameCount;
      // Outside the panel, GetKey raises arrow events on every call while a key is held; with the
      // panel open, GetKeyDown makes each press change a pad value once.
      if(!Pad.padact){
      if(Input.GetKey(KeyCode.LeftArrow) && onLeft != null)
			onLeft();
		  if(Input.GetKey(KeyCode.RightArrow) && onRight !=null )
			onRight();
		  if(Input.GetKey(KeyCode.UpArrow) && onUp!=null)
			onUp();
		  if(Input.GetKey(KeyCode.DownArrow) && onDown !=null)
			onDown();
      }
      else if(Pad.padact){
        if(Input.GetKeyDown(KeyCode.LeftArrow) && onLeft != null)
			onLeft();
		  if(Input.GetKeyDown(KeyCode.RightArrow) && onRight !=null )
			onRight();
		  if(Input.GetKeyDown(KeyCode.UpArrow) && onUp!=null)
			onUp();
		  if(Input.GetKeyDown(KeyCode.DownArrow) && onDown !=null)
			onDown();
      }
      if(Input.GetKeyDown(KeyCode.D) && onD !=null)
      onD();
		  if(Input.GetKeyDown(KeyCode.S) && onS!= null)
			onS();
		  if(Input.GetKeyDown(KeyCode.W) && onRunOn!=null)
			onRunOn();
		  if(Input.GetKeyUp(KeyCode.W) && onRunOff!=null)
			onRunOff();
      // The first E press sets ready and plays the menu's Ready trigger; the second test then sees
      // ready true, so that same press also sets start and play begins.
      if(Input.GetKeyDown(KeyCode.E)){
        if(!ready){
        ready = true;
        mainmenu.GetComponent<Animator>().SetTrigger("Ready");
        }
        if(ready && !start){
          start = true;
        }
      }
    }

    public void Alarm(){
     StartCoroutine(AlarmTime());
    }
    
    IEnumerator AlarmTime(){
      alarm = true;
      yield return new WaitForSeconds(5);
      alarm = false;
    }

    // Update is called once per frame
    void Update(){
      
      // Nothing moves before the E press that sets ready and start, nor while RGGP returns true.
      if(!player.GetComponent<Player>().RGGP() && ready && start){
      // The camera eases on X only while the player is more than one unit away; inside that range
      // camX keeps its last value.
      if(Vector2.Distance(new Vector2(player.transform.position.x,0),new Vector2(cam.transform.position.x,0))>1){
      camX = Mathf.SmoothDamp(cam.transform.position.x,player.transform.position.x,ref camVel,1,Mathf.Infinity,Time.deltaTime);
      }
      // Y and Z ease only while both are more than 0.01 from camYZ; once either is within that
      // range, camYZN stops changing.
      if(Vector2.Distance(new Vector2(camYZ.x,0),new Vector2(cam.transform.position.y,0))>0.01f){
      if(Vector2.Distance(new Vector2(camYZ.y,0),new Vector2(cam.transform.position.z,0))>0.01f){
      camYZN = Vector2.SmoothDamp(new Vector2(cam.transform.position.y,cam.transform.position.z),camYZ,ref camVel2,1,Mathf.Infinity,Time.deltaTime);
      }
      }
      cam.transform.position = new Vector3(camX,camYZN.x,camYZN.y);
      if(!restore){
      for(int b=0;b<guardias.Length;b++){
      warn[b] = guardias[b].GetComponent<GuardiaSc>().RWarn();
      endwarn[b] = guardias[b].GetComponent<GuardiaSc>().REndWarn();
      checking[b] = guardias[b].GetComponent<GuardiaSc>().RCheck();
      attack[b] = guardias[b].GetComponent<GuardiaSc>().RAttack();
      xpos[b] = (float) System.Math.Round(guardias[b].transform.position.x,2);
      ganim[b] = guardias[b].GetComponent<Animator>();
      gsprite[b] = guardias[b].GetComponent<SpriteRenderer>();
      // A guard that is not attacking walks to its patrol point, or to the player once its warning
      // has ended.
      if(!attack[b]){
        if(!endwarn[b])
        {
        rush = 1;
        target[b] = guardias[b].GetComponent<GuardiaSc>().Target(); 
        }
        else{
        rush = 2;
        target[b] = player.transform;
        }
        if(alarm){
          rush = 2;
        }
      // Example: target at x=2 and guard at x=5 gives -3, so sign becomes 1 and the sprite is left
      // unflipped.
      if((target[b].position.x-guardias[b].transform.position.x)<0 && !guardias[b].GetComponent<GuardiaSc>().RCheck()){
        sign = 1;
        gsprite[b].flipX = false;
      }
      else if((target[b].position.x-guardias[b].transform.position.x)>0 && !guardias[b].GetComponent<GuardiaSc>().RCheck()){
        sign = -1;
        gsprite[b].flipX = true;
      }
      if(!guardias[b].GetComponent<GuardiaSc>().RCheck()){
      // Distance is never negative, so sign alone picks the branch: 1 moves the guard left and -1
      // moves it right by walksp*rush*deltaTime, e.g. 1*2*0.02 = 0.04 units while chasing.
      if(sign*Vector2.Distance(new Vector2(guardias[b].transform.position.x,0),new Vector2(target[b].position.x,0))>0 && !warn[b] && playeract){
        guardias[b].transform.position = new Vector2(guardias[b].transform.position.x-walksp*rush*Time.deltaTime,guardias[b].transform.position.y);
        ganim[b].SetBool("Walking",true);
      }
      else if(sign*Vector2.Distance(new Vector2(guardias[b].transform.position.x,0),new Vector2(target[b].position.x,0))<0 && !warn[b] && playeract){
        guardias[b].transform.position = new Vector2(guardias[b].transform.position.x+walksp*rush*Time.deltaTime,guardias[b].transform.position.y);
        ganim[b].SetBool("Walking",true);
      }
      }
      
      
      // Within 0.1 units of a patrol point the guard swaps to the other point; the name test keeps
      // a chase on the player, named Thief, from swapping.
      if(Vector2.Distance(new Vector2(guardias[b].transform.position.x,0),new Vector2(target[b].position.x,0))<0.1f && target[b].gameObject.name != "Thief"){
        guardias[b].GetComponent<GuardiaSc>().ChangeTarget();
      }
      

      if(Vector2.Distance(new Vector2(guardias[b].transform.position.x,0),new Vector2(target[b].position.x,0))<0.15f && target[b].gameObject.name == "Thief" && !checking[b]){
        guardias[b].GetComponent<GuardiaSc>().Reach();
      }
      if(warn[b]){
        ganim[b].SetBool("Walking",false);
      }

      // Checked inside the guard loop, so only the first guard's pass reads E: one press fires onHid
      // and onPad once.
      if(b == 0 && Input.GetKeyDown(KeyCode.E)){
        // Hiding is offered when Player reports a spot, or while the player's BoxCollider2D is
        // inactive.
        if(player.GetComponent<Player>().RHidOK() || !player.GetComponent<BoxCollider2D>().isActiveAndEnabled){
          if(onHid !=null){
            onHid();
          }
        }
        if(player.GetComponent<Player>().RPanel() && onPad !=null){
            onPad();
        }
      }
      }
      else{
      ganim[b].SetBool("Walking",false);
      ganim[b].SetBool("Attack",true);

      if(Input.GetKeyDown(KeyCode.E)){
        StartCoroutine(Restore());
      }
      }
      }
      }
      }
    }

    /// <summary>
    /// Resets the run in place: level goes to 0 so that LevelUp rebuilds level 1, both elevators
    /// reset, and guards 0 to 2 return to their start points, so the scene needs at least three
    /// guards.
    /// </summary>
    IEnumerator Restore(){
      restore = true;
      player.GetComponent<Player>().Revive();
      
      ready = start = true;
      level = 0;
      elevator[0].GetComponent<Animator>().SetTrigger("Reset");
      elevator[1].GetComponent<Animator>().SetTrigger("Reset");
     

      guardias[0].GetComponent<GuardiaSc>().RestorePos();
      guardias[1].GetComponent<GuardiaSc>().RestorePos();
      guardias[2].GetComponent<GuardiaSc>().RestorePos();

      LevelUp();
      yield return new WaitForSeconds(0.2f);
      player.transform.position = new Vector3(-3.2f,1,0);
      playeract = true;
      rush = 1;
      alarm = false;
      for(int i = 0;i<3;i++){
      guardias[i].GetComponent<GuardiaSc>().ResG();
      }
      // restore stays true for five seconds in all, which keeps the guards still after the reset.
      yield return new WaitForSeconds(4.8f);
      restore = false;
   }
  }
}
