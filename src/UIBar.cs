/*
 * Horizontal bar that shows Value against MaxValueBar by sliding the fill image left, with an
 * optional text label. When damping is on, a second image (dampFill) slowly follows the fill. It
 * appears only while the gap between the two is larger than ErrorDampValue.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIBar : MonoBehaviour 
{
    [SerializeField]
    private Image fill;
    [SerializeField]
    private Image background;
    [SerializeField]
    private Image dampFill;
    [SerializeField]
    private TextMeshProUGUI text;
    [SerializeField]
    private bool dampEnable;

    [SerializeField]
    private float valueBar;
    [SerializeField]
    private float maxValueBar;
    [SerializeField]
    private float speedDamp = 1f;
    [SerializeField]
    private float errorDampValue;
    [SerializeField]
    private string template = string.Empty;

    public float SpeedDamp
    {
        get
        {
            return speedDamp;
        }
        set
        {
            speedDamp = value;
        }
    }

    public bool DampEnable
    {
        get
        {
            return dampEnable;
        }
        set
        {
            dampEnable = value;
        }
    }

    /// <summary>
    /// Setting Value redraws the bar at once, using the stored template for the label.
    /// </summary>
    public float Value
    {
        get
        {
            return valueBar;
        }
        set
        {
            valueBar = value;
            UpdateBar(template);
        }
    }

    public float MaxValueBar
    {
        get
        {
            return maxValueBar;
        }
        set
        {
            maxValueBar = value;
        }
    }

    public float ErrorDampValue
    {
        get
        {
            return errorDampValue;
        }
        set
        {
            errorDampValue = value;
        }
    }

    /// <summary>
    /// dampFill is lined up with fill before the damping coroutine starts. The coroutine is started
    /// only here, so turning DampEnable on later does not start it.
    /// </summary>
    void Start ()
    {
        if ( dampFill != null )
        { 
            if (DampEnable)
            {
                dampFill.gameObject.SetActive(true);
                dampFill.rectTransform.localPosition = fill.rectTransform.localPosition;
                dampFill.gameObject.SetActive(false);
                StartCoroutine(DampUpdater());
            }
            else
                dampFill.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The text parameter hides the text field, so this.text is the label component. An empty
    /// template shows "Value/Max". Fill offset is Value/Max times width minus width: Value 30, Max
    /// 100 and width 200 give -140, Value equal to Max gives 0, and Value 0 gives -200.
    /// </summary>
    public void UpdateBar(string text = null)
    {

        if( this.text != null )
        {
            if (string.IsNullOrEmpty(text))
                this.text.text = $"{Value}/{MaxValueBar}";
            else
                this.text.text = text;
        }

        var nextVectorX = 0f;
        nextVectorX = Value / MaxValueBar * background.rectTransform.rect.width - background.rectTransform.rect.width;
        fill.rectTransform.localPosition = new Vector2(nextVectorX, 0);
    }

    public void SetTextTemplate(string template)
    {
        this.template = template;
    }

    /// <summary>
    /// Each frame moves dampFill toward the fill position by Time.deltaTime * SpeedDamp of the
    /// remaining gap, about 1/60 at speed 1 and 60 fps. It snaps onto fill and hides once within
    /// ErrorDampValue, and stops for good when DampEnable becomes false.
    /// </summary>
    IEnumerator DampUpdater()
    {
        var pos = 0f;
        var deltaX = 0f;

        while (DampEnable && dampFill != null)
        {
            deltaX = Mathf.Abs(dampFill.rectTransform.localPosition.x - fill.rectTransform.localPosition.x);
            if (deltaX <= ErrorDampValue)
            {
                dampFill.rectTransform.localPosition = fill.rectTransform.localPosition;
                dampFill.gameObject.SetActive(false);
            }
            else
            {
                dampFill.gameObject.SetActive(true);
                pos = Value / MaxValueBar * dampFill.rectTransform.rect.width - dampFill.rectTransform.rect.width;
                dampFill.rectTransform.localPosition = Vector2.Lerp(dampFill.rectTransform.localPosition, new Vector2(pos, dampFill.rectTransform.localPosition.y), Time.deltaTime * SpeedDamp);
            }
            yield return null;
        }
    }
}
