// Stand-in for the Unity engine: 2D bodies and box colliders. Overlaps are only reported, nothing blocks.
namespace UnityEngine {
	public class Rigidbody2D : Component {
		public bool isKinematic;
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;

		/// <summary>
		/// Answers from the positions at the time of the call, unlike Unity, which uses the
		/// contacts from the last physics step.
		/// </summary>
		public bool IsTouching(Collider2D collider){
			return enabled && collider.enabled && Overlaps(collider);
		}

		internal bool Overlaps(Collider2D other){
			Vector2 a = ((BoxCollider2D)this).size, b = ((BoxCollider2D)other).size;
			Vector3 p = transform.position, q = other.transform.position;
			return System.Math.Abs(p.x - q.x) < (a.x + b.x) / 2 && System.Math.Abs(p.y - q.y) < (a.y + b.y) / 2;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
	}

	public class Collision2D {
		public GameObject gameObject { get; }

		internal Collision2D(GameObject gameObject){
			this.gameObject = gameObject;
		}
	}
}
