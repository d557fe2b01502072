/*
 * Drives the player character from input events raised by GameMngr, moving, running and hiding it.
 * Trigger zones, identified by GameObject name, decide whether hiding or the panel is available
 * and can set off the camera alarm. Touching an object tagged "Enemy" kills the player. The
 * end-game methods swap music, hide the prism and hand off to GameMngr and the canvas animator.
 * Input handlers do nothing while Pad.padact is set, and most also require GameMngr.playeract and
 * that the prism has not been taken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prisma.Main
{
    public class Player : MonoBehaviour
    {
        //Variables
        private Rigidbody2D rig;
        private Collider2D colplayer;
        private bool run;
        private bool hidden;
        private SpriteRenderer rend;
        private Animator anim;
        /// <summary>
        /// Second animator that receives "Walk" or "Run" triggers alongside the player's own
        /// animator.
        /// </summary>
        [SerializeField] private Animator sanim;
        /// <summary>
        /// Scaled by the step factor (1 walking, 2 running) and Time.deltaTime; at 60 fps a run
        /// event moves 0.3 * 2 / 60 = 0.01 units.
        /// </summary>
        [SerializeField] private float movspeed = 0.3f;
        public bool hidok;
        /// <summary>
        /// Sorting order used while hidden: -6 for "Puerta" puts the sprite behind, 6 for "Planta"
        /// puts it in front.
        /// </summary>
        private int hidlay;
        [SerializeField] Transform elevatorT;
        /// <summary>
        /// Static, so it is shared by every Player; this class only ever sets it to true.
        /// </summary>
        public static bool elevatorB;
        public bool panel;
        [SerializeField] AudioClip[] fx;
        private AudioSource source;
        [SerializeField] GameObject mngr;
        /// <summary>
        /// Indexed at 0 and 1, so it needs at least two entries, each carrying CameraSc.
        /// </summary>
        [SerializeField] GameObject[] cameras;
        private bool dead;
        private bool GGPrisma;
        [SerializeField] RuntimeAnimatorController playeranim;
        [SerializeField] RuntimeAnimatorController winanim;
        [SerializeField] GameObject prisma;
        [SerializeField] AudioClip[] victory;
        [SerializeField] Animator canvasc;


        private void Start()
        {
            //Actions
            GameMngr.onRight += OnRight;
            GameMngr.onLeft += OnLeft;
            GameMngr.onRunOn += OnRunOn;
            GameMngr.onRunOff += OnRunOff;
            GameMngr.onHid += OnHid;
            //Start
            gameObject.GetComponent<Animator>().runtimeAnimatorController = playeranim;
            rig = gameObject.GetComponent<Rigidbody2D>();
            colplayer = gameObject.GetComponent<Collider2D>();
            rend = gameObject.GetComponent<SpriteRenderer>();
            anim = gameObject.GetComponent<Animator>();
            source = gameObject.GetComponent<AudioSource>();
            anim.SetBool("Dead", false);
            panel = false;
            dead = false;
            GGPrisma = false;
            // Called before the early input checks, so the same prism shown here is the one hidden
            // again by Prismarob.
            prisma.SetActive(true);

        }
        //Botones
        private void OnHid()
        {
            if (!GGPrisma && !Pad.padact)
            {
                // Toggles hiding; the else branch also runs when no hiding spot is in reach, so
                // pressing hide there just restores the visible state.
                if (hidok && hidden == false)
                {
                    this.hidden = true;
                    // Kinematic body and disabled collider keep physics from moving the hidden
                    // player, and enemy contact cannot reach OnCollisionEnter2D.
                    this.rig.isKinematic = true;
                    this.colplayer.enabled = false;
                    rend.color = new Color(0.5f, 0.5f, 0.5f);
                    rend.sortingOrder = this.hidlay;
                    anim.SetBool("Hiding", true);
                }
                else
                {
                    this.hidden = false;
                    this.rig.isKinematic = false;
                    this.colplayer.enabled = true;
                    rend.color = new Color(1f, 1f, 1f);
                    rend.sortingOrder = 0;
                    anim.SetBool("Hiding", false);
                }
            }
        }
        /// <summary>
        /// Unlike OnRunOn, this does not check GGPrisma, so running can still be switched off after
        /// the prism is taken.
        /// </summary>
        private void OnRunOff()
        {
            if (GameMngr.playeract && !Pad.padact)
            {
                run = false;
                anim.SetBool("Running", false);
            }
        }
        private void OnRunOn()
        {
            if (!GGPrisma && GameMngr.playeract && !Pad.padact)
            {
                run = true;
                anim.SetBool("Running", true);
            }
        }
        private void OnLeft()
        {
            if (!GGPrisma)
            {
                if (GameMngr.playeract && run == false && hidden == false && !Pad.padact)
                {
                    StartCoroutine(StepL(1));
                    anim.SetTrigger("Walking");
                    sanim.SetTrigger("Walk");
                }
                else if (GameMngr.playeract && run == true && hidden == false && !Pad.padact)
                {
                    StartCoroutine(StepL(2));
                    sanim.SetTrigger("Run");
                }
                // StartCoroutine runs StepL up to its first yield at once, so the move has already
                // happened before this clamp to [-4, 4.5]; for example x = -4.02 becomes -4. The
                // clamp and flip also run when movement was blocked, so the sprite still turns.
                gameObject.transform.position = new Vector2(Mathf.Clamp(gameObject.transform.position.x, -4, 4.5f), gameObject.transform.position.y);
                rend.flipX = true;
            }
        }
        private IEnumerator StepL(int v)
        {
            // Only this Translate moves the player; nothing runs after the half-second wait.
            gameObject.transform.Translate(Vector2.left * movspeed * v * Time.deltaTime);
            yield return new WaitForSeconds(0.5f);
        }
        private IEnumerator StepR(int v)
        {
            gameObject.transform.Translate(Vector2.right * movspeed * v * Time.deltaTime);
            yield return new WaitForSeconds(0.5f);
        }
        private void OnRight()
        {
            if (!GGPrisma)
            {
                if (GameMngr.playeract && run == false && hidden == false && !Pad.padact)
                {
                    StartCoroutine(StepR(1));
                    anim.SetTrigger("Walking");
                    sanim.SetTrigger("Walk");
                }
                else if (GameMngr.playeract && run == true && hidden == false && !Pad.padact)
                {
                    StartCoroutine(StepR(2));
                    sanim.SetTrigger("Run");
                }
                // Same clamp as OnLeft; for example x = 4.51 becomes 4.5.
                gameObject.transform.position = new Vector2(Mathf.Clamp(gameObject.transform.position.x, -4, 4.5f), gameObject.transform.position.y);
                rend.flipX = false;
            }
        }

        //Condiciones
        public bool RHidOK()
        {
            return hidok;
        }
        public bool RPanel()
        {
            return panel;
        }
        //Triggers
        private void OnTriggerEnter2D(Collider2D trig)
        {
            if (trig.gameObject.name == "Puerta" || trig.gameObject.name == "Planta")
            {
                if (trig.gameObject.name == "Puerta") { hidlay = -6; }
                if (trig.gameObject.name == "Planta") { hidlay = 6; }
                hidok = true;
            }
            // The panel counts only while its collider actually touches the player's collider.
            if (trig.gameObject.name == "Panel" && trig.IsTouching(gameObject.GetComponent<Collider2D>()))
            {
                panel = true;
            }
            // Fires only when neither camera is already alarmed, so repeated entries do not raise
            // the alarm again.
            if (trig.gameObject.name == "Camera" && !cameras[0].GetComponent<CameraSc>().RAlarm() && !cameras[1].GetComponent<CameraSc>().RAlarm())
            {
                mngr.GetComponent<GameMngr>().Alarm();
                cameras[0].GetComponent<CameraSc>().Alert();
                cameras[1].GetComponent<CameraSc>().Alert();
            }
            if (trig.gameObject.name == "Elevator")
            {
                elevatorB = true;
            }
        }

        private void OnTriggerExit2D(Collider2D trig)
        {
            if (trig.gameObject.name == "Puerta" || trig.gameObject.name == "Planta")
            {
                hidok = false;
                // Only the sorting order is reset; the hidden flag and kinematic state stay as
                // they were.
                rend.sortingOrder = 0;
            }
            if (trig.gameObject.name == "Panel")
            {
                panel = false;
            }
            if (trig.gameObject.name == "Prisma")
            {
                // Leaving the prism zone swaps in the victory animation controller.
                gameObject.GetComponent<Animator>().runtimeAnimatorController = winanim;
            }
        }
        //Fin del juego
        public void Credits()
        {
            canvasc.GetComponent<Animator>().SetTrigger("Credits");
        }
        public void Victory()
        {
            mngr.GetComponent<GameMngr>().Victory();
        }

        //Revivir
        public void Revive()
        {
            // Does not restore GameMngr.playeract, which Death cleared, so movement stays blocked
            // until something else sets it.
            dead = false;
            anim.SetBool("Dead", false);
            rig.isKinematic = false;
            gameObject.GetComponent<BoxCollider2D>().enabled = true;
        }
        public bool RDead()
        {
            return dead;
        }
        public bool RGGP() { return GGPrisma; }
        public void StopMusic()
        {
            source.Stop();
            source.loop = false;
        }
        public void Prismarob()
        {
            // Setting GGPrisma disables hiding, starting a run and all movement handlers.
            GGPrisma = true;
            prisma.SetActive(false);
            // victory[0] is played when the prism is taken, and victory[1] by WindowBr.
            source.clip = victory[0];
            source.Play();

        }
        public void WindowBr()
        {
            source.clip = victory[1];
            source.Play();
        }
        //Muerte
        private void OnCollisionEnter2D(Collision2D col)
        {
            // Compares the tag by string; any object tagged "Enemy" kills the player.
            if (col.gameObject.tag == "Enemy")
            {
                Death();
            }
        }

        public void Death()
        {

            anim.SetBool("Dead", true);
            dead = true;
            source.clip = fx[0];
            source.Play();
            // Clearing this static flag stops the movement and run handlers until it is set again.
            GameMngr.playeract = false;
            rig.isKinematic = true;
            gameObject.GetComponent<Collider2D>().enabled = false;
        }

    }
}
