using UnityEngine;
using App.Pattern;

public enum eEXTERNAL_REQ_TYPE
{
	Show_Banner_Bottom_Ads = 0,
	Hide_Banner_Ads,
	Show_FullScreen_Ads,
	Hide_FullScreen_Ads,
	ShowVideoAds,
	InAppNonConsumable,
	CheckNetConnection,
	AirDropSharing,
	GoogleAnalytics
}

// Hands each request to the device's native side and its answer to the callback, when one is given.
public class ExternalInterfaceHandler : Singleton<ExternalInterfaceHandler>
{
	public delegate void ReceivedCallBack(eEXTERNAL_REQ_TYPE eRequestType, string strRequestedData, string result);

	public void SendRequest(eEXTERNAL_REQ_TYPE eRequestType, string strRequestedData, ReceivedCallBack callBack)
	{
		string result = NativeDevice.Request(eRequestType.ToString(), strRequestedData);
		if(callBack != null)
		{
			callBack(eRequestType, strRequestedData, result);
		}
	}
}
