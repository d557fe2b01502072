/*
 * Restart passes straight to the assigned player's Player.Death.
 */
using UnityEngine;

namespace Prisma.Main{
    public class Credits : MonoBehaviour{
      [SerializeField]
      GameObject player;
        public void Restart(){
          player.GetComponent<Player>().Death();
        }
    }
}
