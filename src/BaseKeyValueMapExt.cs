/// <summary>
/// The out form of BaseKeyValueMap.TryGet (a class cannot declare both a ref and an out overload,
/// and callers use both).
/// </summary>
public static class BaseKeyValueMapExt
{
	public static bool TryGet<K, V>(this BaseKeyValueMap<K, V> map, K key, out V result)
	{
		result = default(V);
		return map.TryGet(key, ref result);
	}
}
