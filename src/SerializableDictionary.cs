/// <summary>
/// Holds only a constant with the serialized pair field's name.
/// </summary>
public abstract class SerializableDictionary
{
	public const string kPairsFieldName = "_pairs";
}
