/*
 * Yes/no dialog shown in the "PanelShowBox" window. Init sets the title, the message and a
 * callback; either button plays a click, closes the window and then reports true or false to that
 * callback.
 */
using UnityEngine;
using Cyvatix.Audio;
using Cyvatix.Core;
using TMPro;

public class UIPanelBoxMessage : MonoBehaviour {
    public delegate void MethodCallBack(bool IsAccept);

    MethodCallBack callBack;

    [SerializeField]
    TextMeshProUGUI titleText;
    [SerializeField]
    TextMeshProUGUI messageText;

    public void Init(string title , string message, MethodCallBack callBack)
    {
        this.titleText.text = title;
        this.messageText.text = message;
        this.callBack = callBack;
    }

    public void AcceptButton()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"));
        RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelShowBox");
        // The close is requested before the callback runs, and a null callback only skips the
        // report.
        if( callBack != null )
        {
            callBack(true);
        }
    }

    public void RefuseButton()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("buttonclick"));
        RENDATIA.RENDATIA_WindowManager.I.CloseWindow(null, null, "PanelShowBox");
        if ( callBack != null )
        {
            callBack(false);
        }
    }
}
