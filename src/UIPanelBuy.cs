/*
 * Upgrade purchase panel. Init stores the callback, fills the name, description and cost, moves
 * the panel to the given position and hides the confirm buttons until SetActiveConfirm(true) shows
 * them. Accept plays the buy sound, posts "OnUpgradeBought" and reports true. Refuse reports false
 * unless LevelLoopManager blocks closing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Cyvatix.Audio;
using Cyvatix.Core;

public class UIPanelBuy : MonoBehaviour {
    public delegate void MethodCallBack(bool IsAccept);

    /// <summary>
    /// Backing value for IsActive; nothing in this class reads or changes it besides that property.
    /// </summary>
    bool m_IsActive;

    MethodCallBack m_CallBack;

    [SerializeField]
    TextMeshProUGUI textNameUpgrade;
    [SerializeField]
    TextMeshProUGUI textDescUpgrade;
    [SerializeField]
    TextMeshProUGUI textCostUpgrade;
    public SkillMeterProgressBar SkillMeterProgressBar;

    [SerializeField]
    GameObject[] Buttons;

    public bool IsActive
    {
        get
        {
            return m_IsActive;
        }
        set
        {
            m_IsActive = value;
        }
    }

    public void Init(string nameUpgrade, string descUpgrade, string costUpgrade, Vector3 position, MethodCallBack callBack)
    {
        this.m_CallBack = callBack;

        textNameUpgrade.text = nameUpgrade;
        textDescUpgrade.text = descUpgrade;
        textCostUpgrade.text = costUpgrade;

        GetComponent<RectTransform>().position = position;

        SetActiveConfirm(false);
    }

    public void SetActiveConfirm(bool value)
    {
        foreach (GameObject go in Buttons)
        {
            go.SetActive(value);
        }
    }

    public void AcceptButton()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(ResourcesManager.I.GetSfx("button_buy_click"));
        NotificationCenter.DefaultCenter().PostNotification(this, "OnUpgradeBought");
        // The callback is invoked without a null check, so Init must have stored one first; the
        // notification goes out before the callback.
        m_CallBack(true);
    }

    public void RefuseButton()
    {
        // While CanClosePanelBuy is false, the refusal is ignored and the callback is not called.
        if (LevelLoopManager.I.CanClosePanelBuy == false)
            return;

        m_CallBack(false);
    }
}
