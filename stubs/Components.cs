//Stand-in for Unity's built-in components: physics, animation, audio, particles and navigation, doing only what the game relies on
using System;
using System.Collections.Generic;

namespace UnityEngine {
	//A sphere of its radius about its position
	public class Collider : Component {
		public float radius = 0.5f;
	}

	public class CharacterController : Collider {
		public void Move(Vector3 motion) { transform.position = transform.position + motion; }
	}

	public struct RaycastHit {
		public Transform transform;
		public Vector3 point;
	}

	public static class Physics {
		//The nearest collider of an active object that the ray meets; one that holds the ray's start is skipped
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			Vector3 dir = direction * (1f / direction.magnitude);
			float nearest = maxDistance;
			foreach (GameObject g in Engine.objects) {
				Collider col = g.GetComponent<Collider>();
				if (col == null || !g.activeInHierarchy) continue;
				Vector3 toCentre = col.transform.position - origin;
				float along = Vector3.Dot(toCentre, dir);
				float aside = toCentre.magnitude * toCentre.magnitude - along * along;
				if (toCentre.magnitude <= col.radius || aside > col.radius * col.radius) continue;
				float distance = along - (float)Math.Sqrt(col.radius * col.radius - aside);
				if (distance < 0 || distance > nearest) continue;
				nearest = distance;
				hitInfo.transform = col.transform;
				hitInfo.point = origin + dir * distance;
			}
			return hitInfo.transform != null;
		}
	}

	[Serializable]
	public class AnimationState {
		public string name;
		public float length;
		public float speed = 1f;
	}

	public class Animation : Component {
		public List<AnimationState> states = new List<AnimationState>();
		public string playing;
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public void CrossFade(string animation, float fadeLength) { playing = animation; }
		public void Stop() { playing = null; }
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public float volume = 1f;
		public List<AudioClip> played = new List<AudioClip>();
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.AI {
	//No navigation mesh here: the agent moves straight toward its destination at its speed
	public class NavMeshAgent : Component {
		public float speed = 3.5f;
		Vector3 destination;
		bool hasDestination;

		public bool SetDestination(Vector3 target) {
			destination = target;
			hasDestination = true;
			return true;
		}

		void Update() {
			if (hasDestination) transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
		}
	}
}
