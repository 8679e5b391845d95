// Replacement for the Prime31 CharacterController2D plug-in: own code written from what the game
// calls. Moves a BoxCollider2D, x first then y, stopping at the face of any collider in
// platformMask. See README.md.
using System;
using UnityEngine;

namespace Prime31
{
	public class CharacterController2D : MonoBehaviour
	{
		public event Action<RaycastHit2D> onControllerCollidedEvent;
		public event Action<Collider2D> onTriggerEnterEvent;
		public event Action<Collider2D> onTriggerExitEvent;

		public LayerMask platformMask;
		/// <summary>
		/// Never read in this stub, unlike Prime31, where move uses it to drop through one-way
		/// platforms for that call.
		/// </summary>
		public bool ignoreOneWayPlatformsThisFrame;
		public Vector3 velocity;
		public bool isGrounded { get; private set; }

		const float skin = 0.001f;

		public void move(Vector3 deltaMovement)
		{
			Vector3 start = transform.position;
			isGrounded = false;
			if (deltaMovement.x != 0)
				transform.position = transform.position + new Vector3(Sweep(0, deltaMovement.x), 0, 0);
			if (deltaMovement.y != 0)
			{
				float dy = Sweep(1, deltaMovement.y);
				isGrounded = deltaMovement.y < 0 && dy != deltaMovement.y;
				transform.position = transform.position + new Vector3(0, dy, 0);
			}
			if (Time.deltaTime > 0)
				velocity = (transform.position - start) / Time.deltaTime;
		}

		float Sweep(int axis, float delta)
		{
			GetComponent<BoxCollider2D>().Bounds(out Vector2 min, out Vector2 max);
			float allowed = Math.Abs(delta);
			RaycastHit2D stop = new RaycastHit2D();
			foreach (Collider2D col in Physics2D.Colliders(platformMask))
			{
				if (col.isTrigger || IsMine(col.transform)) continue;
				col.Bounds(out Vector2 otherMin, out Vector2 otherMax);
				float gap;
				if (axis == 0)
				{
					if (otherMin.y >= max.y - skin || otherMax.y <= min.y + skin) continue;
					gap = delta > 0 ? otherMin.x - max.x : min.x - otherMax.x;
				}
				else
				{
					if (otherMin.x >= max.x - skin || otherMax.x <= min.x + skin) continue;
					gap = delta > 0 ? otherMin.y - max.y : min.y - otherMax.y;
				}
				if (gap < -skin || gap >= allowed) continue;
				allowed = Math.Max(gap, 0);
				float sign = -Math.Sign(delta);
				stop = new RaycastHit2D { collider = col, normal = axis == 0 ? new Vector2(sign, 0) : new Vector2(0, sign) };
			}
			// The event fires at most once per axis here, for the nearest collider, unlike
			// Prime31, which raises it for each ray that hit during the move.
			if (stop && onControllerCollidedEvent != null) onControllerCollidedEvent(stop);
			return stop ? allowed * Math.Sign(delta) : delta;
		}

		bool IsMine(Transform t)
		{
			for (; t != null; t = t.parent)
				if (t == transform) return true;
			return false;
		}

		void OnTriggerEnter2D(Collider2D col)
		{
			if (onTriggerEnterEvent != null) onTriggerEnterEvent(col);
		}

		void OnTriggerExit2D(Collider2D col)
		{
			if (onTriggerExitEvent != null) onTriggerExitEvent(col);
		}
	}
}
