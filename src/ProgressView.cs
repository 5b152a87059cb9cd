/*
 * View that writes a progress value into an Image's fillAmount. AutoFill picks the first Image and
 * Text in the hierarchy when those fields are empty.
 */
using Torvoto.UI;
using Torvoto.Validations;
using UnityEngine;
using UnityEngine.UI;

public class ProgressView : View
{
    [Tooltip("标签， 可选")]
    public Text Label;
    [Tooltip("进度条的图片，需设置模式成fill")]
    public Image ImageProgress;

    public float Progress {
        set {
            // Write-only property; Unity clamps fillAmount to the range 0 to 1, so values outside
            // it show as an empty or a full bar.
            ImageProgress.fillAmount = value;
        }
    }

    protected override void OnValidate()
    {
        base.OnValidate();
        Check.IsTrue(ImageProgress, this, "请设置ImageProgress");
    }

    protected override void AutoFill()
    {
        base.AutoFill();
        
        if (ImageProgress == null) {
            // GetComponentInChildren also searches this object itself, so an Image on this object
            // is chosen before any Image on a child.
            ImageProgress = GetComponentInChildren<Image>();
        }

        if (Label == null) {
            Label = GetComponentInChildren<Text>();
        }
    }
}
