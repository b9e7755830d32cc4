/// <summary>
/// The out form of BaseKeyValueContainer.TryGet (a class cannot declare both a ref and an out
/// overload, and callers use both).
/// </summary>
public static class BaseKeyValueContainerExt
{
	public static bool TryGet<K, V>(this BaseKeyValueContainer<K, V> container, K key, out V result)
	{
		result = default(V);
		return container.TryGet(key, ref result);
	}
}
