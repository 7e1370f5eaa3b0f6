// Stands in for Unity's math types: Mathf, Vector2, Vector3, Color, Rect.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Clamp01(float value) { return value < 0f ? 0f : (value > 1f ? 1f : value); }

		/// <summary>
		/// One frame (Time.deltaTime) of a critically damped spring pulling current to target, which gets there
		/// in about smoothTime; currentVelocity carries the motion between calls. A step that would pass the
		/// target stops on it.
		/// </summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			// The spring x'' = -2w x' - w*w x has x(t) = (x0 + (v0 + w x0) t) e^(-w t) for the gap x to target.
			float dt = Time.deltaTime;
			float w = 2f / smoothTime;
			float decay = (float)Math.Exp(-w * dt);
			float gap = current - target;
			float pull = (currentVelocity + w * gap) * dt;
			currentVelocity = (currentVelocity - w * pull) * decay;
			float next = target + (gap + pull) * decay;
			if (current < target ? next > target : next < target)
			{
				currentVelocity = 0f;
				return target;
			}
			return next;
		}
	}

	[Serializable]
	public struct Vector2 : IEquatable<Vector2>
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

		public bool Equals(Vector2 other) { return x == other.x && y == other.y; }
	}

	[Serializable]
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		/// <summary>Mathf.SmoothDamp on each axis.</summary>
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			return new Vector3(Mathf.SmoothDamp(current.x, target.x, ref currentVelocity.x, smoothTime),
				Mathf.SmoothDamp(current.y, target.y, ref currentVelocity.y, smoothTime),
				Mathf.SmoothDamp(current.z, target.z, ref currentVelocity.z, smoothTime));
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }

		public bool Equals(Color other) { return r == other.r && g == other.g && b == other.b && a == other.a; }
	}

	/// <summary>Only handed to Sprite.Create, which takes the whole texture; so nothing of it is kept.</summary>
	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { }
	}
}
