using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DALRITRO.Collections;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class RingBezierPath
{
	/// <summary>
	/// A null path converts to false, so `if (path)` can be used as a null check.
	/// </summary>
	public static implicit operator bool(RingBezierPath path)
	{
		return path != null;
	}

	public RingBezierPath(int capacity)
	{
		this._curves = new RingBuffer<BezierCurve>(capacity);
	}

	public bool DiscardAfter(Vector2 point)
	{
		return this.DiscardAfter(point.x);
	}

	public bool DiscardAfter(float posX)
	{
		int count = this._curves.count;
		if (count <= 0)
		{
			return false;
		}
		int num;
		if (!this.BinarySearch(posX, out num))
		{
			return false;
		}
		// Curves after index num are dropped, and the covering curve is removed too and then
		// pushed back in split form. For example, with 5 curves and a hit at index 2,
		// RemoveBack(3) removes curves 2, 3 and 4, and the split piece of curve 2 goes back on the
		// end.
		BezierCurve curve = this._curves[num];
		int count2 = count - num;
		// The split piece is taken before removal because removing invalidates the slot that curve
		// was read from.
		BezierCurve curve2 = curve.SplitByX(posX);
		this.curves.RemoveBack(count2);
		this.curves.PushBack(curve2);
		// The cached curve may be one that was just removed or split, so samples must search
		// again.
		this._isCacheValid = false;
		return true;
	}

	public void ReplaceBack(BezierCurve curve)
	{
		// The shared one-element array lets a single curve go through the list overload without
		// allocating. Because it is static, these calls must not run on several threads at once.
		RingBezierPath._singleCurve[0] = curve;
		this.ReplaceBack(RingBezierPath._singleCurve, Vector2.zero);
	}

	public void ReplaceBack(BezierCurve curve, Vector2 offset)
	{
		RingBezierPath._singleCurve[0] = curve;
		this.ReplaceBack(RingBezierPath._singleCurve, offset);
	}

	public void ReplaceBack(IList<BezierCurve> curves)
	{
		this.ReplaceBack(curves, Vector2.zero);
	}

	public void ReplaceBack(IList<BezierCurve> curves, Vector2 offset)
	{
		if (curves.Count < 1)
		{
			return;
		}
		BezierCurve bezierCurve = curves[0];
		// Trims everything from the first new curve's start x onward, splitting the curve that
		// covers that x, so the new curves continue from that point instead of overlapping the old
		// ones.
		this.DiscardAfter(bezierCurve.p0 + offset);
		if (this._curves.isEmpty)
		{
			this.PushInternal(curves, offset);
		}
		else
		{
			// When the ring already holds curves, the new curves keep the caller's horizontal
			// offset but start at the height where the trimmed path now ends, so the joint has no
			// vertical step. For example, with offset (10, 5) and a back curve ending at y 3,
			// every point is shifted by (10, 3) and the 5 is dropped.
			Vector2 offset2 = new Vector2(offset.x, this._curves.back.p2.y);
			this.PushInternal(curves, offset2);
		}
		this._isCacheValid = false;
	}

	public void PushBack(IList<BezierCurve> curves)
	{
		if (curves.Count < 1)
		{
			return;
		}
		// Reads the back curve without checking for emptiness, so the path must already hold at
		// least one curve. New curves are offset to start where the current path ends.
		Vector2 offset = this._curves.back.p2;
		this.PushInternal(curves, offset);
		this._isCacheValid = false;
	}

	/// <summary>
	/// The height is sampled in 2D and the caller's z is put back afterwards, because converting to
	/// Vector2 drops it.
	/// </summary>
	public bool Sample(ref Vector3 point)
	{
		Vector2 vector = point;
		bool result = this.SampleInternal(ref vector);
		float z = point.z;
		point = vector;
		point.z = z;
		return result;
	}

	public bool Sample(ref Vector2 point)
	{
		// Fast path: it reuses the last curve found as long as the x still falls inside it, which
		// helps callers that sample positions close together.
		if (this._isCacheValid && this._cachedCurve.IsInRange(point))
		{
			point.y = this._cachedCurve.SampleByX(point.x);
			return true;
		}
		return this.SampleInternal(ref point);
	}

	public bool GetNextEndPoint(ref Vector2 point)
	{
		if (this._isCacheValid && this._cachedCurve.IsInRange(point))
		{
			point = this._cachedCurve.p2;
			return true;
		}
		return this.GetNextEndPointInternal(ref point);
	}

	/// <summary>
	/// Returns false and leaves point unchanged when x is outside the whole path, from the front
	/// curve's p0.x to the back curve's p2.x, both ends included.
	/// </summary>
	private bool SampleInternal(ref Vector2 point)
	{
		if (!this.IsInPath(point))
		{
			return false;
		}
		if (this.BinarySearch(point, out this._cachedCurve))
		{
			this._isCacheValid = true;
			this._cachedCurve.SampleByX(ref point);
			return true;
		}
		return false;
	}

	private bool GetNextEndPointInternal(ref Vector2 point)
	{
		if (!this.IsInPath(point))
		{
			return false;
		}
		if (this.BinarySearch(point, out this._cachedCurve))
		{
			this._isCacheValid = true;
			point = this._cachedCurve.p2;
			return true;
		}
		return false;
	}

	private bool BinarySearch(Vector2 point, out BezierCurve curve)
	{
		return this.BinarySearch(point.x, out curve);
	}

	private bool BinarySearch(float posX, out BezierCurve curve)
	{
		int index = -1;
		bool result = this.BinarySearch(posX, out index);
		if (result)
		{
			curve = this._curves[index];
			return result;
		}
		curve = BezierCurve.empty;
		return result;
	}

	/// <summary>
	/// Assumes the curves are ordered by x and do not overlap. GetInRange returns 0 when posX lies
	/// inside a curve, a positive value when posX lies to its right and a negative value when it
	/// lies to its left. Returns false and index -1 when the ring is empty or no curve covers posX.
	/// </summary>
	private bool BinarySearch(float posX, out int index)
	{
		int num = 0;
		int num2 = this._curves.count - 1;
		while (num <= num2)
		{
			// Written this way so that low plus high cannot overflow.
			int num3 = num + (num2 - num) / 2;
			BezierCurve bezierCurve = this._curves[num3];
			int inRange = bezierCurve.GetInRange(posX);
			if (inRange == 0)
			{
				index = num3;
				return true;
			}
			if (inRange > 0)
			{
				num = num3 + 1;
			}
			else
			{
				num2 = num3 - 1;
			}
		}
		index = -1;
		return false;
	}

	private void PushInternal(IList<BezierCurve> curves, Vector2 offset)
	{
		int count = curves.Count;
		for (int i = 0; i < count; i++)
		{
			BezierCurve item = curves[i];
			item.p0 += offset;
			item.p1 += offset;
			item.p2 += offset;
			this._curves.PushBack(item);
		}
	}

	/// <summary>
	/// Pushes the curves as they are, with no offset applied.
	/// </summary>
	private void PushInternal(IList<BezierCurve> curves)
	{
		int count = curves.Count;
		for (int i = 0; i < count; i++)
		{
			BezierCurve item = curves[i];
			this._curves.PushBack(item);
		}
	}

	private bool IsInPath(Vector2 point)
	{
		return !this._curves.isEmpty && RingBezierPath.IsInRange(point, this._curves.front, this._curves.back);
	}

	private static bool IsInRange(Vector2 point, BezierCurve leftCurve, BezierCurve rightCurve)
	{
		float x = point.x;
		float x2 = leftCurve.p0.x;
		float x3 = rightCurve.p2.x;
		return x >= x2 && x <= x3;
	}

	public RingBuffer<BezierCurve> curves
	{
		get
		{
			return this._curves;
		}
	}

	protected static BezierCurve[] _singleCurve = new BezierCurve[1];

	protected RingBuffer<BezierCurve> _curves;

	protected BezierCurve _cachedCurve;

	protected bool _isCacheValid;
}

public class BuildData : UnityAutoSingleton<BuildData, UnityAutoSingleton.ImmortalAspect>
{
	public BuildData.Data data
	{
		get
		{
			return this._data;
		}
	}

	public static string now
	{
		get
		{
			// Gives a 10-digit stamp with a 2-digit year and 24-hour time. For example, 2:05 pm on
			// 3 March of year 24 gives "2403031405". The invariant culture keeps the digits the
			// same on every machine.
			return DateTime.Now.ToString("yyMMddHHmm", CultureInfo.InvariantCulture);
		}
	}

	protected override void InitInternal()
	{
		base.InitInternal();
		// Falls back to "unknown" strings when no BuildData text asset is present in Resources, so
		// data is never left as default nulls.
		TextAsset textAsset = Resources.Load<TextAsset>("BuildData");
		if (textAsset)
		{
			this._data = BuildData.Data.Deserialize(textAsset.text);
		}
		else
		{
			this._data = BuildData.Data.Default;
		}
	}

	private BuildData.Data _data;

	[Serializable]
	public struct Data
	{
		public string Serialize()
		{
			return JsonUtility.ToJson(this, true);
		}

		public static BuildData.Data Deserialize(string json)
		{
			return JsonUtility.FromJson<BuildData.Data>(json);
		}

		public string shortDateTime;

		public string fullDateTime;

		public static readonly BuildData.Data Default = new BuildData.Data
		{
			shortDateTime = "unknown",
			fullDateTime = "unknown"
		};
	}
}

public abstract class SerializableDictionary
{
	public const string kPairsFieldName = "_pairs";
}

/// <summary>
/// Unity cannot serialize a Dictionary, so the entries are copied into a serializable pair array
/// before saving and rebuilt from it after loading. TPair has to be a concrete subclass of BasePair
/// for Unity to serialize it.
/// </summary>
public abstract class SerializableDictionary<TKey, TValue, TPair> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver where TPair : SerializableDictionary<TKey, TValue, TPair>.BasePair, new()
{
	public SerializableDictionary()
	{
	}

	public SerializableDictionary(int capacity) : base(capacity)
	{
	}

	public SerializableDictionary(IEqualityComparer<TKey> comparer) : base(comparer)
	{
	}

	public SerializableDictionary(int capacity, IEqualityComparer<TKey> comparer) : base(capacity, comparer)
	{
	}

	public SerializableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
	{
	}

	public SerializableDictionary(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer) : base(dictionary, comparer)
	{
	}

	void ISerializationCallbackReceiver.OnBeforeSerialize()
	{
		int num = 0;
		// The array is rebuilt on every serialize, so it always matches the current entries.
		this._pairs = new TPair[base.Count];
		using (Dictionary<TKey, TValue>.Enumerator enumerator = base.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<TKey, TValue> keyValuePair = enumerator.Current;
				TPair[] pairs = this._pairs;
				int num2 = num;
				num = num2 + 1;
				TPair tpair = Activator.CreateInstance<TPair>();
				tpair.key = keyValuePair.Key;
				tpair.value = keyValuePair.Value;
				pairs[num2] = tpair;
			}
		}
	}

	void ISerializationCallbackReceiver.OnAfterDeserialize()
	{
		base.Clear();
		int num = 0;
		int num2 = this._pairs.Length;
		while (num < num2)
		{
			TPair tpair = this._pairs[num];
			// The indexer is used instead of Add, so duplicate keys in the data keep the last
			// value and do not throw.
			base[tpair.key] = tpair.value;
			num++;
		}
		// The array is released after it has been used. OnBeforeSerialize recreates it before the
		// next save.
		this._pairs = null;
	}

	[SerializeField]
	private TPair[] _pairs = new TPair[0];

	public abstract class BasePair
	{
		public TKey key;

		public TValue value;
	}
}

public abstract class SerializableHashSet<T> : HashSet<T>, ISerializationCallbackReceiver
{
	public SerializableHashSet()
	{
	}

	public SerializableHashSet(IEqualityComparer<T> comparer) : base(comparer)
	{
	}

	public SerializableHashSet(IEnumerable<T> collection) : base(collection)
	{
	}

	public SerializableHashSet(IEnumerable<T> collection, IEqualityComparer<T> comparer) : base(collection, comparer)
	{
	}

	void ISerializationCallbackReceiver.OnBeforeSerialize()
	{
		int num = 0;
		this._values = new T[base.Count];
		using (HashSet<T>.Enumerator enumerator = base.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				T t = enumerator.Current;
				this._values[num++] = t;
			}
		}
	}

	void ISerializationCallbackReceiver.OnAfterDeserialize()
	{
		base.Clear();
		int num = 0;
		int num2 = this._values.Length;
		while (num < num2)
		{
			// Duplicate values in the serialized data are collapsed into one by the set.
			base.Add(this._values[num]);
			num++;
		}
		this._values = null;
	}

	[SerializeField]
	private T[] _values = new T[0];
}

public abstract class AutoKeySet<K> : BaseKeySet<K>
{
	protected abstract K[] items { get; }

	public override void Populate()
	{
		int num = 0;
		int num2 = this.items.Length;
		while (num < num2)
		{
			K item = this.items[num];
			// Unlike the map version, the set is not cleared first, so calling Populate again adds
			// onto the existing contents.
			this._container.Add(item);
			num++;
		}
	}
}

public abstract class AutoKeyValueMap<K, V, S> : BaseKeyValueMap<K, V> where S : class, IKeyValuePair<K, V>
{
	protected abstract S[] items { get; }

	public override void Populate()
	{
		// Populate may run more than once. The map is cleared first so entries from an earlier run
		// do not remain, and a later item with the same key overwrites an earlier one.
		this._container.ClearIfNotEmpty<KeyValuePair<K, V>>();
		int num = 0;
		int num2 = this.items.Length;
		while (num < num2)
		{
			S s = this.items[num];
			K key = s.key;
			this._container[key] = s.value;
			num++;
		}
	}
}

public abstract class BaseKeySet<K>
{
	public abstract void Populate();

	public int count
	{
		get
		{
			return this._container.Count;
		}
	}

	public K[] array
	{
		get
		{
			return Enumerable.ToArray<K>(this._container);
		}
	}

	public BaseKeySet()
	{
		// The comparer property is virtual and is read from the base constructor, so an override
		// must not rely on fields of the derived class, which are not yet set at that point.
		this._container = new HashSet<K>(this.comparer);
	}

	protected virtual IEqualityComparer<K> comparer
	{
		get
		{
			return EqualityComparer<K>.Default;
		}
	}

	public bool Contains(K key)
	{
		return this._container.Contains(key);
	}

	protected readonly HashSet<K> _container;
}

public abstract class BaseKeyValueMap<K, V>
{
	public abstract void Populate();

	public V this[K key]
	{
		get
		{
			// A missing key returns default(V) rather than throwing.
			V result;
			this._container.TryGetValue(key, out result);
			return result;
		}
	}

	public bool TryGet(K key, ref V result)
	{
		return DictionaryUtility.TryGetValue<K, V>(this._container, key, ref result);
	}

	public int count
	{
		get
		{
			return this._container.Count;
		}
	}

	public virtual V[] array
	{
		get
		{
			return Enumerable.ToArray<V>(this._container.Values);
		}
	}

	public BaseKeyValueMap()
	{
		// The same rule applies here: the comparer is read during base construction, so an
		// override must not depend on derived fields.
		this._container = new Dictionary<K, V>(this.comparer);
	}

	protected virtual IEqualityComparer<K> comparer
	{
		get
		{
			return EqualityComparer<K>.Default;
		}
	}

	protected readonly Dictionary<K, V> _container;
}

[Serializable]
public abstract class BaseReference
{
	public BaseReference.Type type
	{
		get
		{
			return this._type;
		}
	}

	public const string kTypeFieldName = "_type";

	public const string kConstantFieldName = "_constant";

	public const string kVariableFieldName = "_variable";

	[SerializeField]
	protected BaseReference.Type _type;

	public enum Type
	{
		Constant,
		Variable
	}
}

[Serializable]
public abstract class BaseReference<T, V> : BaseReference where V : BaseVariable<T>
{
	protected BaseReference()
	{
		// New references default to Variable mode. The implicit conversions from a raw value set
		// only the constant, so they still return it because no variable is assigned.
		this._type = BaseReference.Type.Variable;
	}

	/// <summary>
	/// When no variable asset is assigned, the constant is always returned, whatever the type is
	/// set to.
	/// </summary>
	public T value
	{
		get
		{
			// The cast to UnityEngine.Object uses Unity's null check, so a destroyed asset also
			// counts as missing.
			if (!((Object)this._variable != null))
			{
				return this._constant;
			}
			if (this._type == BaseReference.Type.Variable)
			{
				return this._variable.value;
			}
			return this._constant;
		}
	}

	public static implicit operator T(BaseReference<T, V> reference)
	{
		return reference.value;
	}

	[SerializeField]
	protected T _constant;

	[SerializeField]
	private V _variable;
}

public abstract class BaseVariable<T> : ScriptableObject, ISerializationCallbackReceiver
{
	public static explicit operator bool(BaseVariable<T> variable)
	{
		return variable != null;
	}

	public static implicit operator T(BaseVariable<T> variable)
	{
		return variable.value;
	}

	/// <summary>
	/// The runtime value is reset to the serialized value on every deserialize. Changes made at
	/// runtime are not saved and are lost on reload.
	/// </summary>
	public void OnAfterDeserialize()
	{
		this.value = this._value;
	}

	public void OnBeforeSerialize()
	{
	}

	[SerializeField]
	private T _value;

	[NonSerialized]
	public T value;
}

[Serializable]
public class ColorReference : BaseReference<Color, ColorVariable>
{
	public static implicit operator ColorReference(Color value)
	{
		return new ColorReference
		{
			_constant = value
		};
	}
}

[CreateAssetMenu(menuName = "ScriptableObjects/Variables/Color", fileName = "ColorVariable")]
public class ColorVariable : BaseVariable<Color>
{
}

[Serializable]
public class FloatReference : BaseReference<float, FloatVariable>
{
	public static implicit operator FloatReference(float value)
	{
		return new FloatReference
		{
			_constant = value
		};
	}
}

[CreateAssetMenu(menuName = "ScriptableObjects/Variables/Float", fileName = "FloatVariable")]
public class FloatVariable : BaseVariable<float>
{
}

[Serializable]
public class FloatRangeReference : BaseReference<FloatRange, FloatRangeVariable>
{
	public static implicit operator FloatRangeReference(FloatRange value)
	{
		return new FloatRangeReference
		{
			_constant = value
		};
	}
}

[CreateAssetMenu(menuName = "ScriptableObjects/Variables/FloatRange", fileName = "FloatRangeVariable")]
public class FloatRangeVariable : BaseVariable<FloatRange>
{
}

[Serializable]
public class IntReference : BaseReference<int, IntVariable>
{
	public static implicit operator IntReference(int value)
	{
		return new IntReference
		{
			_constant = value
		};
	}
}

[CreateAssetMenu(menuName = "ScriptableObjects/Variables/Int", fileName = "IntVariable")]
public class IntVariable : BaseVariable<int>
{
}

[Serializable]
public class StringReference : BaseReference<string, StringVariable>
{
	public static implicit operator StringReference(string value)
	{
		return new StringReference
		{
			_constant = value
		};
	}
}

[CreateAssetMenu(menuName = "ScriptableObjects/Variables/String", fileName = "StringVariable")]
public class StringVariable : BaseVariable<string>
{
}

[Serializable]
public class Vector2Reference : BaseReference<Vector2, Vector2Variable>
{
	public static implicit operator Vector2Reference(Vector2 value)
	{
		return new Vector2Reference
		{
			_constant = value
		};
	}
}

[CreateAssetMenu(menuName = "ScriptableObjects/Variables/Vector2", fileName = "Vector2Variable")]
public class Vector2Variable : BaseVariable<Vector2>
{
	public static implicit operator Vector3(Vector2Variable variable)
	{
		return variable.value;
	}
}

[Serializable]
public class Vector3Reference : BaseReference<Vector3, Vector3Variable>
{
	public static implicit operator Vector3Reference(Vector3 value)
	{
		return new Vector3Reference
		{
			_constant = value
		};
	}
}

[CreateAssetMenu(menuName = "ScriptableObjects/Variables/Vector3", fileName = "Vector3Variable")]
public class Vector3Variable : BaseVariable<Vector3>
{
}

public abstract class PhraseAwait : ScriptableObject, ISerializationCallbackReceiver
{
	public abstract bool IsReady();

	public abstract void MarkAsReady();

	public abstract void SetDefaults();

	/// <summary>
	/// The flag is reset on every load so that a trigger never starts out ready.
	/// </summary>
	public void OnAfterDeserialize()
	{
		this.SetDefaults();
	}

	public void OnBeforeSerialize()
	{
	}
}

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/PhraseAwaitTrigger")]
public class PhraseAwaitTrigger : PhraseAwait
{
	public override bool IsReady()
	{
		// Reading consumes the ready flag, so it returns true only once for each MarkAsReady call.
		bool isReady = this._isReady;
		this._isReady = false;
		return isReady;
	}

	public override void MarkAsReady()
	{
		this._isReady = true;
	}

	public override void SetDefaults()
	{
		this._isReady = false;
	}

	private bool _isReady;
}

public abstract class BaseDialogue : ScriptableObject
{
	public HashSet<SpeakerName> speakers
	{
		get
		{
			return this._speakers;
		}
	}

	protected virtual void OnEnable()
	{
		this.CaptureSpeakers();
	}

	private void CaptureSpeakers()
	{
		// Speakers are collected once, on enable. If the phrases change after that, this set is
		// not updated.
		this._speakers = new HashSet<SpeakerName>(Comparers.SpeakerNameComparer);
		Phrase[] phrases = this.phrases;
		int i = 0;
		int num = (phrases != null) ? phrases.Length : 0;
		while (i < num)
		{
			this._speakers.Add(phrases[i].speakerName);
			i++;
		}
	}

	public float startDelay
	{
		get
		{
			// Each read draws a new random value from the range.
			return this._startDelayRange.Random();
		}
	}

	public float autoSkipTime
	{
		get
		{
			return this._autoSkipTime;
		}
	}

	public bool isIndependentUpdate
	{
		get
		{
			return this._isIndependentUpdate;
		}
	}

	public static explicit operator bool(BaseDialogue dialogue)
	{
		return null != dialogue;
	}

	public abstract bool isInputDependent { get; }

	public abstract Phrase[] phrases { get; }

	private HashSet<SpeakerName> _speakers;

	[SerializeField]
	private FloatRange _startDelayRange;

	[SerializeField]
	private float _autoSkipTime;

	[SerializeField]
	private bool _isIndependentUpdate;

	[Serializable]
	public class PhraseList : CustomPropertyArray<Phrase>
	{
	}
}

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/BiomeDialogueContainer")]
public class BiomeDialogueContainer : AutoKeyValueContainer<BiomeName, BaseDialogue[], BiomeDialogueContainer.Container>
{
	protected override IList<BiomeDialogueContainer.Container> items
	{
		get
		{
			return this._biomeDialogues.list;
		}
	}

	protected override IEqualityComparer<BiomeName> comparer
	{
		get
		{
			return Comparers.BiomeNameComparer;
		}
	}

	[SerializeField]
	private BiomeDialogueContainer.ContainerList _biomeDialogues = new BiomeDialogueContainer.ContainerList();

	[Serializable]
	public class ContainerList : CustomPropertyArray<BiomeDialogueContainer.Container>
	{
	}

	[Serializable]
	public class DialogueList : CustomPropertyArray<BaseDialogue>
	{
	}

	[Serializable]
	public class Container : IKeyValuePair<BiomeName, BaseDialogue[]>
	{
		BiomeName IKeyValuePair<BiomeName, BaseDialogue[]>.key
		{
			get
			{
				return this._biomeName.value;
			}
		}

		BaseDialogue[] IKeyValuePair<BiomeName, BaseDialogue[]>.value
		{
			get
			{
				return this._dialogues.list;
			}
		}

		[SerializeField]
		private BiomeNameStableEnum _biomeName;

		[SerializeField]
		private BiomeDialogueContainer.DialogueList _dialogues;
	}
}

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Dialogue")]
public class Dialogue : BaseDialogue
{
	public override bool isInputDependent
	{
		get
		{
			return false;
		}
	}

	public override Phrase[] phrases
	{
		get
		{
			return this._phrases.list;
		}
	}

	[SerializeField]
	private BaseDialogue.PhraseList _phrases = new BaseDialogue.PhraseList();
}

[Serializable]
public class BaseDialogueArray : CustomPropertyArray<BaseDialogue>
{
}

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/DialogueContainer")]
public class DialogueContainer : CustomArrayContainer<BaseDialogue, BaseDialogueArray>
{
}

public static class DialogueContainerHelper
{
	public static BaseDialogue GetRandomDialogue(this DialogueContainer dialogues)
	{
		BaseDialogue result = null;
		if (dialogues != null)
		{
			BaseDialogue[] array = dialogues.array;
			// Returns null when the container is null or empty.
			if (array.Length > 0)
			{
				result = array.Random<BaseDialogue>();
			}
		}
		return result;
	}
}

public abstract class BaseDialogueEventContainer : ScriptableObject
{
}

public abstract class DialogueEventContainer<T, E> : BaseDialogueEventContainer where T : struct, IFormattable, IConvertible, IComparable where E : DialogueEvent<T>
{
	public int count
	{
		get
		{
			return this._container.Count;
		}
	}

	public BaseDialogueEvent[] array
	{
		get
		{
			return Enumerable.ToArray<BaseDialogueEvent>(this._container.Values);
		}
	}

	public BaseDialogueEvent this[T key]
	{
		get
		{
			BaseDialogueEvent result;
			this._container.TryGetValue(key, out result);
			return result;
		}
	}

	public bool TryGet(T key, ref BaseDialogueEvent result)
	{
		return DictionaryUtility.TryGetValue<T, BaseDialogueEvent>(this._container, key, ref result);
	}

	protected virtual IEqualityComparer<T> comparer
	{
		get
		{
			return EqualityComparer<T>.Default;
		}
	}

	protected DialogueEventContainer()
	{
		this._container = new Dictionary<T, BaseDialogueEvent>(this.comparer);
	}

	protected virtual void OnEnable()
	{
		this.Populate();
	}

	public void Bind(BaseDialoguePlayer player, T id, UnityAction unityAction)
	{
		BaseDialogueEvent action;
		// Ids with no matching event are ignored without any error.
		if (this._container.TryGetValue(id, out action))
		{
			player.BindEvent(action, unityAction);
		}
	}

	protected virtual void Populate()
	{
		int i = 0;
		int num = this._events.Length;
		while (i < num)
		{
			E e = this._events[i];
			T eventName = e.eventName;
			// A later event with the same name replaces an earlier one.
			this._container[eventName] = e;
			i++;
		}
	}

	private readonly Dictionary<T, BaseDialogueEvent> _container;

	[SerializeField]
	private E[] _events = new E[0];
}

[Serializable]
public class BaseDialogEventBinding
{
	public BaseDialogueEvent @event
	{
		get
		{
			return this._event;
		}
	}

	public UnityEvent action
	{
		get
		{
			return this._action;
		}
	}

	[SerializeField]
	private BaseDialogueEvent _event;

	[SerializeField]
	private UnityEvent _action;
}

[Serializable]
public class BaseDialogEventBindingList : CustomPropertyArray<BaseDialogEventBinding>
{
}

public abstract class BaseDialogueEvent : ScriptableObject
{
	public abstract int id { get; }

	public float delay
	{
		get
		{
			return this._delay;
		}
	}

	[SerializeField]
	private float _delay;
}

public abstract class UnnamedDialogueEvent : BaseDialogueEvent
{
	public override int id
	{
		get
		{
			return 0;
		}
	}
}

public abstract class DialogueEvent<T> : BaseDialogueEvent where T : struct, IFormattable, IConvertible, IComparable
{
	public T eventName
	{
		get
		{
			return this._eventName;
		}
	}

	[SerializeField]
	protected T _eventName;
}

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/CommonUnnamedDialogueEvent")]
public class CommonUnnamedDialogueEvent : UnnamedDialogueEvent
{
}

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/InputDependentDialogue")]
public class InputDependentDialogue : BaseDialogue
{
	public override bool isInputDependent
	{
		get
		{
			return true;
		}
	}

	public override Phrase[] phrases
	{
		get
		{
			Phrase[] result;
			// Uses the phrases for the primary player's input type, falling back to the
			// InputType.None entry. The result is null when neither type has an entry.
			this._phrases.TryGetValue(InputManager.I.primaryPlayerInternal.type, out result);
			if (result == null)
			{
				this._phrases.TryGetValue(InputType.None, out result);
			}
			return result;
		}
	}

	protected override void OnEnable()
	{
		// The dictionary must be filled before base.OnEnable reads phrases to collect the
		// speakers.
		this.FillDictionary();
		base.OnEnable();
	}

	private void FillDictionary()
	{
		int num = this._phraseData.Length;
		this._phrases = new Dictionary<InputType, Phrase[]>(num, Comparers.InputTypeComparer);
		for (int i = 0; i < num; i++)
		{
			InputDependentDialogue.InputDependentPhraseData inputDependentPhraseData = this._phraseData[i];
			// If the same input type appears more than once, the last entry wins.
			this._phrases[inputDependentPhraseData.inputType] = inputDependentPhraseData.phrases.list;
		}
	}

	[SerializeField]
	private InputDependentDialogue.InputDependentPhraseData[] _phraseData = new InputDependentDialogue.InputDependentPhraseData[0];

	private Dictionary<InputType, Phrase[]> _phrases;

	[Serializable]
	private class InputDependentPhraseData
	{
		public InputType inputType = InputType.Touch;

		public BaseDialogue.PhraseList phrases = new BaseDialogue.PhraseList();
	}
}
