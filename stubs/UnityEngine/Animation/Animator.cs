// Stand-in for the engine's Animator: parameters and the current state of each layer are kept, state time follows the clock; nothing is animated.
// A controller's clips stand for its states, in the plainest form: the trigger, bool or state of a clip's name enters the
// clip's state (its behaviours told; clearing the bool leaves it), and once its length has passed its events are sent to
// the animator's GameObject, as the scene's animations would; the components its curves switch on (by their paths under the
// animator) are enabled while its state lasts and disabled once its length has passed, when its exit-time transition
// leads on to its next state. A clip's state is on its layer (the base layer unless set); a trigger may lead from one state
// only (a clip for each state it leads from, or from a clip leading on to it), listed after one that leads from any state;
// a layer starts in its default state.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		Normal = 0,
		AnimatePhysics = 1,
		UnscaledTime = 2
	}

	public struct AnimatorStateInfo
	{
		internal int shortHash;
		internal float normalized;
		internal float stateLength;
		internal float stateSpeed;
		internal float stateSpeedMultiplier;

		public int shortNameHash
		{
			get { return this.shortHash; }
		}

		public float normalizedTime
		{
			get { return this.normalized; }
		}

		public float length
		{
			get { return this.stateLength; }
		}

		public float speed
		{
			get { return this.stateSpeed; }
		}

		public float speedMultiplier
		{
			get { return this.stateSpeedMultiplier; }
		}
	}

	public class RuntimeAnimatorController : Object
	{
		// What the controller asset would describe; empty unless a loader fills it in.
		internal readonly List<string> layerNames = new List<string> { "Base Layer" };
		internal readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	// A clip: its state's name is its own; the functions its events call, sent once its length has passed; its state's behaviours;
	// the components of the animator's GameObject (by type name) its curves switch on while in its state, off outside it.
	public class AnimationClip : Object
	{
		public float length = 1f;
		public List<string> events = new List<string>();
		public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		// The paths (under the animator) of the behaviours its curves enable while its state lasts ("Weapon/BoxCollider2D").
		public List<string> enables = new List<string>();
		// The state its exit-time transition leads to once its length has passed (none when empty).
		public string next = "";
		// The layer its state is on.
		public int layer;
		// The state its trigger, bool or name leads from (any state when empty).
		public string from = "";
		// Its layer's default state: the layer is in it before any other state is entered.
		public bool isDefault;
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	public sealed class Animator : Behaviour
	{
		// A state without a motion lasts one second, as in the engine.
		private const float kDefaultStateLength = 1f;

		private static readonly uint[] crcTable = BuildCrcTable();

		// Run-time state: a copy made by Instantiate starts afresh, as in the engine.
		[System.NonSerialized]
		private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		[System.NonSerialized]
		private readonly Dictionary<int, int> integers = new Dictionary<int, int>();
		[System.NonSerialized]
		private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		[System.NonSerialized]
		private readonly HashSet<int> triggers = new HashSet<int>();
		[System.NonSerialized]
		private readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();

		// A layer's state, and the clip it is in with the time its length has passed.
		private sealed class LayerState
		{
			public int shortHash;
			public double startTime;
			public float startNormalized;
			public AnimationClip clip;
			public double clipEnd;
		}

		// The animators whose clip has events still to send.
		private static readonly List<Animator> s_playing = new List<Animator>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public AnimatorUpdateMode updateMode { get; set; }

		public float speed { get; set; } = 1f;

		public bool isInitialized
		{
			get { return this.runtimeAnimatorController != null && this.isActiveAndEnabled; }
		}

		// Same as the engine: the CRC-32 of the name.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			}
			return (int)(crc ^ 0xFFFFFFFFu);
		}

		private static uint[] BuildCrcTable()
		{
			uint[] table = new uint[256];
			for (uint i = 0; i < 256; i++)
			{
				uint c = i;
				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				}
				table[i] = c;
			}
			return table;
		}

		private double Now
		{
			get { return this.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTimeValue : Time.timeValue; }
		}

		public void SetTrigger(int id)
		{
			this.triggers.Add(id);
			this.Enter(id);
		}

		public void ResetTrigger(int id)
		{
			this.triggers.Remove(id);
		}

		public void SetBool(int id, bool value)
		{
			this.bools[id] = value;
			if (value)
			{
				this.Enter(id);
			}
			else
			{
				foreach (KeyValuePair<int, LayerState> layer in new List<KeyValuePair<int, LayerState>>(this.layers))
				{
					AnimationClip left = layer.Value.clip;
					if (left != null && Animator.StringToHash(left.name) == id)
					{
						// Its bool cleared: the clip's state is left.
						layer.Value.clip = null;
						this.Enable(left, false);
						foreach (StateMachineBehaviour behaviour in left.behaviours)
						{
							behaviour.OnStateExit(this, this.GetCurrentAnimatorStateInfo(layer.Key), layer.Key);
						}
					}
				}
			}
		}

		public bool GetBool(int id)
		{
			bool value;
			return this.bools.TryGetValue(id, out value) && value;
		}

		public void SetFloat(int id, float value)
		{
			this.floats[id] = value;
		}

		public float GetFloat(int id)
		{
			float value;
			return this.floats.TryGetValue(id, out value) ? value : 0f;
		}

		public void SetInteger(int id, int value)
		{
			this.integers[id] = value;
		}

		public int GetInteger(int id)
		{
			int value;
			return this.integers.TryGetValue(id, out value) ? value : 0;
		}

		public void Play(int stateNameHash)
		{
			this.Play(stateNameHash, -1, float.NegativeInfinity);
		}

		public void Play(int stateNameHash, int layer)
		{
			this.Play(stateNameHash, layer, float.NegativeInfinity);
		}

		// layer -1 means the base layer; a normalizedTime of -Infinity keeps the time when the state is already playing.
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			int index = layer < 0 ? 0 : layer;
			LayerState state = this.Layer(index);
			if (float.IsNegativeInfinity(normalizedTime) && state.shortHash == stateNameHash)
			{
				return;
			}
			state.shortHash = stateNameHash;
			state.startTime = this.Now;
			state.startNormalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			if (index == 0)
			{
				this.Enter(stateNameHash);
			}
		}

		// The clip of that name on each layer (the last one leading from the layer's state), if the controller has one,
		// entered: its layer in its state, the behaviours of the state left and entered told, its events due once its
		// length has passed.
		private void Enter(int hash)
		{
			Dictionary<int, AnimationClip> found = new Dictionary<int, AnimationClip>();
			if (this.runtimeAnimatorController != null)
			{
				foreach (AnimationClip each in this.runtimeAnimatorController.animationClips)
				{
					if (each != null && Animator.StringToHash(each.name) == hash
						&& (each.from.Length == 0 || Animator.StringToHash(each.from) == this.Layer(each.layer).shortHash
							|| (this.Layer(each.layer).clip != null && this.Layer(each.layer).clip.next == each.from)))
					{
						found[each.layer] = each;
					}
				}
			}
			foreach (AnimationClip next in found.Values)
			{
				this.Enter(next, hash);
			}
		}

		private void Enter(AnimationClip next, int hash)
		{
			int index = next.layer;
			LayerState state = this.Layer(index);
			state.shortHash = hash;
			state.startTime = this.Now;
			state.startNormalized = 0f;
			AnimationClip previous = state.clip;
			state.clip = next;
			state.clipEnd = this.Now + next.length / (this.speed > 0f ? this.speed : 1f);
			if (!s_playing.Contains(this))
			{
				s_playing.Add(this);
			}
			if (previous != null)
			{
				this.Enable(previous, false);
				foreach (StateMachineBehaviour behaviour in previous.behaviours)
				{
					behaviour.OnStateExit(this, this.GetCurrentAnimatorStateInfo(index), index);
				}
			}
			this.Enable(next, true);
			foreach (StateMachineBehaviour behaviour in next.behaviours)
			{
				behaviour.OnStateEnter(this, this.GetCurrentAnimatorStateInfo(index), index);
			}
		}

		// A layer's state; a layer not yet entered is in its default state (the controller's clip marked so, if any).
		private LayerState Layer(int index)
		{
			LayerState state;
			if (!this.layers.TryGetValue(index, out state))
			{
				state = new LayerState();
				state.startTime = this.Now;
				this.layers.Add(index, state);
				AnimationClip first = this.DefaultOf(index);
				state.shortHash = first != null ? Animator.StringToHash(first.name) : 0;
			}
			return state;
		}

		private AnimationClip DefaultOf(int index)
		{
			AnimationClip found = null;
			if (this.runtimeAnimatorController != null)
			{
				foreach (AnimationClip each in this.runtimeAnimatorController.animationClips)
				{
					if (each != null && each.isDefault && each.layer == index)
					{
						found = each;
					}
				}
			}
			return found;
		}

		// The clip's enabled curves: each path is a child's path and a component type name on it.
		private void Enable(AnimationClip clip, bool value)
		{
			foreach (string path in clip.enables)
			{
				int slash = path.LastIndexOf('/');
				Transform child = slash < 0 ? this.transform : this.transform.Find(path.Substring(0, slash));
				foreach (Behaviour behaviour in child == null ? new Behaviour[0] : child.GetComponents<Behaviour>())
				{
					if (behaviour.GetType().Name == path.Substring(slash + 1))
					{
						behaviour.enabled = value;
					}
				}
			}
		}

		// Called by the frame loop after the updates: the events of the clips whose length has passed are sent.
		internal static void SendDueEvents()
		{
			foreach (Animator animator in s_playing.ToArray())
			{
				if (animator.isDestroyed)
				{
					s_playing.Remove(animator);
					continue;
				}
				if (!animator.isActiveAndEnabled)
				{
					continue;
				}
				bool playing = false;
				foreach (LayerState state in new List<LayerState>(animator.layers.Values))
				{
					if (state.clip == null || state.clipEnd < 0d)
					{
						continue;
					}
					if (animator.Now < state.clipEnd)
					{
						playing = true;
						continue;
					}
					// Its length passed: its events sent once (the clip's state lasts until another is entered).
					AnimationClip done = state.clip;
					state.clipEnd = -1d;
					animator.Enable(done, false);
					foreach (string function in done.events)
					{
						EngineLoop.SendToGameObject(animator.gameObject, function, null);
					}
					if (done.next.Length > 0 && state.clip == done)
					{
						animator.Enter(Animator.StringToHash(done.next));
						playing |= state.clipEnd >= 0d;
					}
				}
				if (!playing)
				{
					s_playing.Remove(animator);
				}
			}
		}

		public int GetLayerIndex(string layerName)
		{
			if (this.runtimeAnimatorController != null)
			{
				return this.runtimeAnimatorController.layerNames.IndexOf(layerName);
			}
			return layerName == "Base Layer" ? 0 : -1;
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.stateLength = kDefaultStateLength;
			info.stateSpeed = 1f;
			info.stateSpeedMultiplier = 1f;
			LayerState state;
			if (this.layers.TryGetValue(layerIndex, out state) || this.DefaultOf(layerIndex) != null)
			{
				state = this.Layer(layerIndex);
				info.shortHash = state.shortHash;
				float length = state.clip != null && Animator.StringToHash(state.clip.name) == state.shortHash ? state.clip.length : kDefaultStateLength;
				info.stateLength = length;
				info.normalized = state.startNormalized + (float)((this.Now - state.startTime) * this.speed / length);
			}
			return info;
		}

		public T GetBehaviour<T>() where T : StateMachineBehaviour
		{
			T[] all = this.GetBehaviours<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetBehaviours<T>() where T : StateMachineBehaviour
		{
			List<T> result = new List<T>();
			if (this.runtimeAnimatorController != null)
			{
				List<StateMachineBehaviour> all = new List<StateMachineBehaviour>(this.runtimeAnimatorController.behaviours);
				foreach (AnimationClip each in this.runtimeAnimatorController.animationClips)
				{
					all.AddRange(each.behaviours);
				}
				foreach (StateMachineBehaviour behaviour in all)
				{
					T found = behaviour as T;
					if (found != null)
					{
						result.Add(found);
					}
				}
			}
			return result.ToArray();
		}

		// Back to the default state with parameters cleared.
		public void Rebind()
		{
			this.floats.Clear();
			this.integers.Clear();
			this.bools.Clear();
			this.triggers.Clear();
			this.layers.Clear();
		}
	}
}
