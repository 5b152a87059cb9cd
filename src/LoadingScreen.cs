/*
 * Loading panel whose progress bar mirrors TreeLevelLoader's progress. The value is copied in
 * RefreshAlways, through the Refresh call made on every LateUpdate.
 */
using Torvoto.UI;
using Torvoto.Validations;
using UnityEngine;

public class LoadingScreen : PanelView
{
	public ProgressView Progress;

    protected override void OnValidate()
    {
        base.OnValidate();
        Check.IsTrue(Progress, this, "请设置Progress");
    }

    void LateUpdate() {
        Refresh();
    }

    protected override void RefreshAlways()
    {
        base.RefreshAlways();
        Progress.Progress = TreeLevelLoader.Ins.Progress;
    }
}
