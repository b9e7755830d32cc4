/// <summary>
/// Follows the rider's turns (a pet riding along); while locked the rider keeps its pose.
/// </summary>
public interface IChuTurnReceiver
{
	bool IsLocked { get; }

	void SetTurn(ChuTurn turn);

	void SetSpeed(float speed);
}
