/// <summary>
/// An item that supplies its own key and value, as AutoKeyValueContainer reads them.
/// </summary>
public interface IKeyValuePair<K, V>
{
	K key { get; }
	V value { get; }
}
