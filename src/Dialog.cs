/*
 * A single dialog object is reused for every message. Each init method passes its texts, its
 * callbacks and each callback's int and string arguments to show. show activates the dialog, shows
 * only buttons with a label and stores the callbacks. The scene's OK and cancel buttons send "ok"
 * and "cancel" here. Each of these hides the dialog and then calls the stored callback with its
 * stored arguments.
 */
using System;
using UnityEngine;

public class Dialog : MonoBehaviour
{
	public tk2dTextMesh title;
	public tk2dTextMesh text;
	public tk2dTextMesh okText;
	public tk2dTextMesh cancelText;
	public GameObject okButton;
	public GameObject cancelButton;
	public Action<int, string> okCallBack;
	public Action<int, string> cancelCallBack;
	public string cancelStr = string.Empty;
	public MenuManager.menus menu;
	private int okNum;
	private string okArg;
	private int cancelNum;
	private string cancelArg;

	public void initDialog (string txt, string okLabel, string cancelLabel = "", Action<int, string> ok = null, int okN = 0, string okS = "", Action<int, string> cancel = null, int cancelN = 0, string cancelS = "", int id = -1)
	{
		// The title is cleared for this plain dialog.
		show (string.Empty, txt, okLabel, cancelLabel, ok, okN, okS, cancel, cancelN, cancelS);
	}

	public void initDialogW2 (string txt, string titleTxt, string okLabel, Action<int, string> ok, int okN, string okS, string cancelLabel)
	{
		show (titleTxt, txt, okLabel, cancelLabel, ok, okN, okS, null, 0, string.Empty);
	}

	public void initDialogMenuTutorial (string titleTxt, string txt, string okLabel, MenuManager.menus m, Action<int, string> ok)
	{
		menu = m;
		show (titleTxt, txt, okLabel, string.Empty, ok, 0, string.Empty, null, 0, string.Empty);
	}

	public void initFacebookReminder (Action<int, string> ok, Action<int, string> cancel, bool reward, bool wasConnected)
	{
		show (string.Empty, Language.Get ("SIGN_FACEBOOK"), Language.Get ("CONNECT"), Language.Get ("NO"), ok, 0, string.Empty, cancel, 0, string.Empty);
	}

	public void initGlobalwallRemind (int limit, double gain, Action<int, string> ok, Action<int, string> cancel, int multiplier)
	{
		// With limit 10000, gain 20 and multiplier 2, the body reads "10000 <PIXELS>" then "+40"
		// on the next line. The "0" format prints gain times multiplier with no decimals.
		string txt = string.Format ("{0} {1}\n+{2}", limit, Language.Get ("PIXELS"), (gain * multiplier).ToString ("0"));
		show (Language.Get ("GLOBALWALL_WALLPAPER"), txt, Language.Get ("OK"), Language.Get ("NO"), ok, 0, string.Empty, cancel, 0, string.Empty);
	}

	public void initNewContent1_1 ()
	{
		show (string.Empty, Language.Get ("GLOBALWALL_WALLPAPER"), Language.Get ("COOL"), string.Empty, null, 0, string.Empty, null, 0, string.Empty);
	}

	public void ok ()
	{
		// The dialog is hidden before the callback runs, so a callback that opens another dialog
		// through an init leaves it shown.
		gameObject.SetActive (false);
		if (okCallBack != null) {
			okCallBack (okNum, okArg);
		}
	}

	public void cancel ()
	{
		gameObject.SetActive (false);
		// A cancelStr set after the init is handed to the cancel callback in place of its string.
		string arg = string.IsNullOrEmpty (cancelStr) ? cancelArg : cancelStr;
		// Clearing this before the callback makes the override apply only once.
		cancelStr = string.Empty;
		if (cancelCallBack != null) {
			cancelCallBack (cancelNum, arg);
		}
	}

	private void show (string titleTxt, string txt, string okLabel, string cancelLabel, Action<int, string> ok, int okN, string okS, Action<int, string> cancel, int cancelN, string cancelS)
	{
		gameObject.SetActive (true);
		// Any override from an earlier dialog is dropped.
		cancelStr = string.Empty;
		setText (title, titleTxt);
		setText (text, txt);
		setText (okText, okLabel);
		setText (cancelText, cancelLabel);
		// A button with an empty label is hidden.
		okButton.SetActive (!string.IsNullOrEmpty (okLabel));
		cancelButton.SetActive (!string.IsNullOrEmpty (cancelLabel));
		okCallBack = ok;
		okNum = okN;
		okArg = okS;
		cancelCallBack = cancel;
		cancelNum = cancelN;
		cancelArg = cancelS;
	}

	private static void setText (tk2dTextMesh mesh, string s)
	{
		// A null string is shown as empty text.
		mesh.text = s ?? string.Empty;
		mesh.Commit ();
	}
}
