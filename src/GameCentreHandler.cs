using UnityEngine;
using App.Pattern;

public enum eGAMECENTER_REQ_TYPE
{
	send_Score = 0,
	show_LeaderBoard
}

// Sends scores to and shows the device's Game Center leaderboards.
public class GameCentreHandler : Singleton<GameCentreHandler>
{
	public void SendGCRequest(eGAMECENTER_REQ_TYPE eRequestType, int leaderBoard, System.Action<string> callBack, int score)
	{
		string result = NativeDevice.GameCenter(eRequestType.ToString(), leaderBoard, score);
		if(callBack != null)
		{
			callBack(result);
		}
	}
}
