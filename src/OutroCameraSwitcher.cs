/// <summary>
/// Keeps one outro camera on at a time: setting a new slave turns the previous one off and the
/// new one on.
/// </summary>
public class OutroCameraSwitcher
{
	private WunderCameraSlave _slave;

	public WunderCameraSlave slave
	{
		get { return _slave; }
		set
		{
			if (_slave != null && _slave != value)
			{
				_slave.enabled = false;
			}

			_slave = value;

			if (_slave != null)
			{
				_slave.enabled = true;
			}
		}
	}
}
