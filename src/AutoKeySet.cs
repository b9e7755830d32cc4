/// <summary>
/// Populate adds each item, in order, to the inherited container without clearing it first.
/// </summary>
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
			this._container.Add(item);
			num++;
		}
	}
}
