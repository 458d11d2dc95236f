/*
 * Lists the popup kinds, with zero meaning no popup is shown.
 */
using UnityEngine;
using App.Pattern;
using UnityEngine.UI;

public enum e_POPUP_MANAGER
{
	E_POPUP_NONE	= 0,
	/// <summary>
	/// Members without explicit values count up from one, so GAMEOVER is four.
	/// </summary>
	E_POPUP_MENU ,
	E_POPUP_RESTART ,
	E_POPUP_PAUSE ,
	E_POPUP_GAMEOVER,
	
	
}
