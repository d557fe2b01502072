// Stand-in for the Unity engine: vectors, colours, maths, frame time and random numbers.
namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}

		public static Vector2 left => new Vector2(-1, 0);
		public static Vector2 right => new Vector2(1, 0);

		public static Vector2 operator *(Vector2 v, float k){
			return new Vector2(v.x * k, v.y * k);
		}

		public static implicit operator Vector3(Vector2 v){
			return new Vector3(v.x, v.y, 0);
		}

		public static float Distance(Vector2 a, Vector2 b){
			return (float)System.Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}

		public static Vector2 SmoothDamp(Vector2 current, Vector2 target, ref Vector2 currentVelocity, float smoothTime, float maxSpeed, float deltaTime){
			return new Vector2(Mathf.SmoothDamp(current.x, target.x, ref currentVelocity.x, smoothTime, maxSpeed, deltaTime),
				Mathf.SmoothDamp(current.y, target.y, ref currentVelocity.y, smoothTime, maxSpeed, deltaTime));
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b){
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1;
		}
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;

		public static float Clamp(float value, float min, float max){
			return value < min ? min : value > max ? max : value;
		}

		/// <summary>
		/// A critically damped spring that reaches the target in about smoothTime, solved exactly
		/// over deltaTime; it never passes the target.
		/// </summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime){
			// Unity raises smoothTime to at least 0.0001; here a zero smoothTime divides by zero.
			float omega = 2 / smoothTime;
			float change = Clamp(current - target, -maxSpeed * smoothTime, maxSpeed * smoothTime);
			// Unity approximates this exponential with a polynomial, so its results differ
			// slightly.
			float decay = (float)System.Math.Exp(-omega * deltaTime);
			float push = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * push) * decay;
			float result = current - change + (change + push) * decay;
			if((target - current > 0) == (result > target)){
				currentVelocity = 0;
				return target;
			}
			return result;
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Random {
		static readonly System.Random source = new System.Random();

		public static int Range(int minInclusive, int maxExclusive){
			return source.Next(minInclusive, maxExclusive);
		}
	}
}
