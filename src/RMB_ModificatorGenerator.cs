/// <summary>
/// Modificator generator of the eye boss stage. In Single mode it hands out one modificator (salt
/// by default) at a time, and only while manual generation is allowed; the next one comes once
/// that one is used or refused. Auto mode is the usual generation.
/// </summary>
public class RMB_ModificatorGenerator : UsualModificatorGenerator
{
	public enum Mode
	{
		Single,
		Auto
	}

	[UnityEngine.SerializeField]
	private ModificatorName _singleModificator = ModificatorName.Salt;

	private Mode _mode = Mode.Single;
	private bool _isSingleOut;

	public Mode mode
	{
		get
		{
			return this._mode;
		}
		set
		{
			this._mode = value;
		}
	}

	public bool allowManualGeneration { get; set; }

	public override bool canGenerate
	{
		get
		{
			if (Mode.Single == this._mode)
			{
				return this.allowManualGeneration && !this._isSingleOut;
			}
			return base.canGenerate;
		}
	}

	public override void Refuse(ModificatorName name)
	{
		if (this.ReleaseSingle(name))
		{
			return;
		}
		base.Refuse(name);
	}

	protected override ModificatorName GenerateInternal()
	{
		if (Mode.Single == this._mode)
		{
			this._isSingleOut = true;
			return this._singleModificator;
		}
		return base.GenerateInternal();
	}

	protected override void UseInternal(ModificatorName name)
	{
		this.ReleaseSingle(name);
		base.UseInternal(name);
	}

	/// <summary>
	/// True when the name is the single modificator still out, which is then free to come again.
	/// </summary>
	private bool ReleaseSingle(ModificatorName name)
	{
		if (this._isSingleOut && this._singleModificator == name)
		{
			this._isSingleOut = false;
			return true;
		}
		return false;
	}
}
