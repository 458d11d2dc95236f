/// <summary>
/// Two game states: Start, valued 0, and Running, valued 1.
/// </summary>
public enum eGameState
{
	Start = 0,
	Running
}
