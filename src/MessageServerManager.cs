/*
 * A lazily created singleton for user dialogs. Init only sets the working flag, and
 * ShowNotification returns without showing anything until Init has run. ShowNotification shows a
 * message dialog built from the title and message. Each show method keeps a non-null callback in
 * _MessageR, replacing the one stored before.
 */
using SA.CrossPlatform.UI;
using SA.Foundation.Templates;
using UnityEngine;

public class MessageServerManager
{
	private static MessageServerManager _instance;
	public static MessageServerManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new MessageServerManager();
			}
			return _instance;
		}
	}
	private bool _isWorking = false;

    public delegate void CustomFunction_MessageResult(bool Result);
    private CustomFunction_MessageResult _MessageR;
	public void Init()
	{
		_isWorking = true;
		Debug.Log("消息提示系统初始化完成");

	}
	
	public void ShowNotification(string title, string message, string buttonText = "OK", CustomFunction_MessageResult calfun = null)
	{
        Debug.Log("JumpingBoy:尝试显示窗口A");
        if (!_isWorking) return;
        // A null calfun leaves the callback stored earlier in place.
        if (calfun != null)
        {
            _MessageR = calfun;
        }
		// Only the title and message are passed to the dialog.
		UM_DialogsUtility.ShowMessage(title, message);
        Debug.Log("JumpingBoy:尝试显示窗口B");
    }
    public void ShowNotificationPoup_Message(
    string title,
    string message,
    string buttonText = "OK",
    CustomFunction_MessageResult calfun = null)
	{
        if (calfun != null)
        {
            _MessageR = calfun;
        }
        
    }
    public void ShowNotificationPoup_Select(
    string title,
    string message,
    string buttonTextA = "OK",
    string buttonTextB = "Cancel",
    CustomFunction_MessageResult calfun = null)
    {
        if (calfun != null)
        {
            _MessageR = calfun;
        }
      
    }
}
