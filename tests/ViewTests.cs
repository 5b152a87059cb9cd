/*
 * Checks the View base class and its UI subclasses through two small test types: ProbeView records
 * the hooks the base calls, and Slot is a draggable that holds one item. The tests build objects
 * directly, often inactive and with their fields set before SetActive(true), so the components
 * have their references when they activate. Results are read from the recorded calls, the raised
 * events, the sibling order and the captured log.
 */
using System.Collections.Generic;
using DoozyUI;
using Torvoto.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ViewTests : EngineTest
{
    /// <summary>
    /// Rejects string targets and records each hook as text, so Calls shows the order in which the
    /// base calls them.
    /// </summary>
    class ProbeView : View
    {
        public readonly List<string> Calls = new List<string>();

        protected override bool OnValidateTarget(object target) { return !(target is string); }
        protected override void OnTargetSet(object target) { Calls.Add("set " + target); }
        protected override void OnTargetUnset(object target) { Calls.Add("unset " + target); }
        protected override void RefreshOnDirty() { Calls.Add("refresh"); }
    }

    /// <summary>
    /// Keeps its content in Item; Combines decides whether a drop merges, and Combine joins the two
    /// items with a plus.
    /// </summary>
    class Slot : ContentDraggable
    {
        public object Item;
        public bool Combines;

        public override object Content { get { return Item; } }
        public override void Put(object content) { Item = content; }
        public override bool IsCanCombineContent(object content) { return Combines; }
        public override void Combine(object content) { Item = Item + "+" + content; }
    }

    /// <summary>
    /// The object gets a RectTransform before the view is added.
    /// </summary>
    static ProbeView MakeView(Transform parent = null)
    {
        var view = new GameObject("view", typeof(RectTransform)).AddComponent<ProbeView>();
        if (parent != null) view.transform.SetParent(parent, false);
        return view;
    }

    [Fact]
    public void ViewOpensClosesAndRefreshesWhenDirty()
    {
        var parent = new GameObject("parent");
        // A second view under the same parent gives SetFront a sibling to move past.
        var view = MakeView(parent.transform);
        MakeView(parent.transform);
        int opened = 0, closed = 0;
        view.OnOpen += v => opened++;
        view.OnClose += v => closed++;

        // Close on a new view raises OnClose once; ToggleOpen opens the view, and SetOpen(true) on
        // an open view raises nothing more, so opened stays 1.
        view.Close();
        Assert.False(view.IsOpen);
        Assert.Equal(1, closed);
        view.ToggleOpen();
        Assert.True(view.IsOpen);
        view.SetOpen(true);
        Assert.Equal(1, opened);

        // Refresh calls RefreshOnDirty only while the view is dirty: the first call finds it
        // dirty, the second does not, and the call after SetDirty does, for two in all.
        view.Refresh();
        view.Refresh();
        view.SetDirty();
        view.Refresh();
        Assert.Equal(new[] { "refresh", "refresh" }, view.Calls);

        // SetFront makes the view the last sibling, index 1 of two.
        view.SetFront();
        Assert.Equal(view.transform, parent.transform.GetChild(1));
    }

    [Fact]
    public void TargetIsValidatedAndUnsetBeforeSet()
    {
        var view = MakeView();
        // Open(1) sets 1 as the target, and each new target unsets the old one first; a string is
        // refused and logged and leaves 2, and null unsets without a set.
        view.Open(1);
        view.Target = 2;
        view.Target = "two";
        Assert.Equal(2, view.Target);
        Assert.Contains("Error: target two 被拒绝，因为无效", Log.ToString());
        view.Target = null;
        Assert.Equal(new[] { "set 1", "unset 1", "set 2", "unset 2" }, view.Calls);
    }

    [Fact]
    public void ViewUtilsOpenThoseWithTargetsRefreshOpenAndCloseAll()
    {
        var views = new List<ProbeView> { MakeView(), MakeView(), MakeView() };
        // Two targets for three views: the first two views take them and open, and the third stays
        // closed.
        ViewUtils.SetTargetsAndOpen(views, new[] { new object(), new object() });
        Assert.Equal(new[] { true, true, false }, views.ConvertAll(v => v.IsOpen));

        // RefreshOpen refreshes only the open views.
        ViewUtils.RefreshOpen(views);
        Assert.Equal(new[] { 1, 1, 0 }, views.ConvertAll(v => v.Calls.FindAll(c => c == "refresh").Count));

        // More targets than views logs an error.
        ViewUtils.SetTargetsAndOpen(views, new[] { new object(), new object(), new object(), new object() });
        Assert.Contains("Error: View数量不够", Log.ToString());
        ViewUtils.CloseAll(views.ConvertAll(v => (View)v));
        Assert.DoesNotContain(views, v => v.IsOpen);
    }

    [Fact]
    public void PanelShowsAndHidesItsElementAndClosesFromItsButton()
    {
        // The panel's UIElement is on the same object, and its close button is wired before
        // activation.
        var go = MakeInactive("panel", typeof(UIElement), typeof(PanelView));
        var panel = go.GetComponent<PanelView>();
        var close = new GameObject("close");
        close.transform.SetParent(go.transform, false);
        panel.ButtonClose = close.AddComponent<ButtonView>();
        panel.ButtonClose.Button = close.AddComponent<Button>();
        go.SetActive(true);
        var events = new List<string>();
        panel.OnOpen += v => events.Add("open");
        panel.OnClose += v => events.Add("close");

        // The events run close, open, close, from Close, ToggleOpen and SetOpen(false), and
        // opening makes the UIElement visible.
        panel.Close();
        Assert.False(panel.IsOpen);
        panel.ToggleOpen();
        Assert.True(panel.UIElement.IsVisible);
        panel.SetOpen(false);
        Assert.Equal(new[] { "close", "open", "close" }, events);
        panel.Open();
        // The close button's click closes the panel; while IsLock is set, Open leaves it closed.
        panel.ButtonClose.Button.onClick.Invoke();
        Assert.False(panel.IsOpen);
        panel.IsLock = true;
        panel.Open();
        Assert.False(panel.IsOpen);

        // A panel without a UIElement logs an error naming its object and closes by deactivating
        // that object.
        var plain = new GameObject("plain").AddComponent<PanelView>();
        Assert.Contains("Error: 界面plain没有UIElement", Log.ToString());
        plain.Close();
        Assert.False(plain.gameObject.activeSelf);
    }

    [Fact]
    public void WidgetViewsPassOnTheirWidgetsEvents()
    {
        var go = MakeInactive("widgets", typeof(Button), typeof(ButtonView), typeof(Slider), typeof(SliderView), typeof(Toggle), typeof(ToggleView));
        go.GetComponent<ButtonView>().Button = go.GetComponent<Button>();
        go.GetComponent<SliderView>().Slider = go.GetComponent<Slider>();
        go.GetComponent<ToggleView>().Toggle = go.GetComponent<Toggle>();
        go.SetActive(true);
        var events = new List<object>();
        go.GetComponent<ButtonView>().OnClick += () => events.Add("click");
        go.GetComponent<SliderView>().OnValueChanged = v => events.Add(v);
        go.GetComponent<ToggleView>().OnValueChanged = b => events.Add(b);

        // A click, a value set through the SliderView, and a value set on the Toggle itself each
        // reach the view's handler, in that order.
        go.GetComponent<Button>().onClick.Invoke();
        go.GetComponent<SliderView>().Value = 0.4f;
        go.GetComponent<Toggle>().isOn = true;
        Assert.Equal(new object[] { "click", 0.4f, true }, events);
    }

    [Fact]
    public void ToggleGroupOverDupSelectsOneAndCountsActive()
    {
        // The toggle prefab is registered as an asset, and Dup, activated with Count 3, makes
        // three children, so the group added next is the fourth child.
        var prefab = new GameObject("toggle");
        Engine.AddAsset("toggle", prefab);
        prefab.AddComponent<ToggleView>().Toggle = prefab.AddComponent<Toggle>();
        var dup = MakeInactive("dup", typeof(Dup)).GetComponent<Dup>();
        dup.Prefab = prefab;
        dup.Count = 3;
        dup.gameObject.SetActive(true);
        var go = new GameObject("group", typeof(RectTransform));
        go.transform.SetParent(dup.transform, false);
        go.SetActive(false);
        go.AddComponent<ToggleGroup>();
        go.AddComponent<ToggleGroupView>();
        var group = go.GetComponent<ToggleGroupView>();
        group.ToggleGroup = go.GetComponent<ToggleGroup>();
        group.GOsProvider = dup;
        go.SetActive(true);
        var selections = new List<int>();
        group.OnSelectionChanged += selections.Add;

        // The repeated SetSelection(1) raises nothing; switching the third toggle on directly
        // raises 2 and turns toggle 1 off.
        group.SetSelection(1);
        group.SetSelection(1);
        group.Toggles[2].Toggle.isOn = true;
        Assert.Equal(new[] { 1, 2 }, selections);
        Assert.Equal(2, group.SelectedIndex);
        Assert.False(group.Toggles[1].IsOn);
        group.SetFront();
        Assert.Equal(go.transform, dup.transform.GetChild(3));

        // SetActiveCount(2) leaves two active toggles; GetGosComponent still returns three entries
        // and logs an error naming Button, which the copies lack.
        dup.SetActiveCount(2);
        Assert.Equal(2, group.ActiveToggleCount);
        Assert.Equal(3, dup.GetGosComponent<Button>().Length);
        Assert.Contains("Error: 出现脚本<UnityEngine.UI.Button>为空", Log.ToString());
    }

    [Fact]
    public void ScrollbarStepsFollowTheValueAndVirtualStepsSnapOnRelease()
    {
        // With five steps the values are 0, 0.25, 0.5, 0.75 and 1: 0.6 gives step 2 (0.6 × 4 =
        // 2.4), 1 gives step 4, and SetValueByStep(1) gives 0.25.
        var go = MakeInactive("scroll", typeof(Scrollbar), typeof(ScrollbarView));
        var view = go.GetComponent<ScrollbarView>();
        view.Scrollbar = go.GetComponent<Scrollbar>();
        view.NumberOfSteps = 5;
        go.SetActive(true);
        var steps = new List<int>();
        view.OnStepChanged += steps.Add;

        view.Value = 0.6f;
        view.Value = 1;
        view.SetValueByStep(1);
        Assert.Equal(new[] { 2, 4, 1 }, steps);
        Assert.Equal(0.25f, view.Value);

        // With virtual steps the Scrollbar moves freely, so 0.9 stays 0.9 until the pointer is
        // released, and release snaps it to 0.9 × 4 = 3.6, rounded to step 4, value 1.
        view.Scrollbar.numberOfSteps = 0;
        view.IsVirtualNumberOfSteps = true;
        view.NumberOfSteps = 5;
        view.Value = 0.9f;
        Assert.Equal(0.9f, view.Value);
        view.OnPointerUp(new PointerEventData());
        Assert.Equal(1, view.Value);
        Assert.Equal(4, view.Step);
    }

    [Fact]
    public void DraggingPutsCombinesOrSwapsAndTheItemGoesBack()
    {
        // Each slot's item sits under it at local (1, 2, 0), and the canvas is the common parent
        // the drag moves it to.
        var canvas = new GameObject("canvas").AddComponent<Canvas>();
        var slots = new Slot[3];
        for (int i = 0; i < 3; i++)
        {
            slots[i] = MakeInactive("slot" + i, typeof(Slot)).GetComponent<Slot>();
            slots[i].transform.SetParent(canvas.transform, false);
            slots[i].DragTrans = new GameObject("item" + i).transform;
            slots[i].DragTrans.SetParent(slots[i].transform, false);
            slots[i].DragTrans.localPosition = new Vector3(1, 2, 0);
            slots[i].gameObject.SetActive(true);
        }
        slots[0].Item = "a";
        slots[2].Item = "c";

        // Dropping on an empty slot moves the item and dropping on a full slot swaps the two; when
        // the target accepts the content it becomes target + source, here a+c, and the source
        // empties.
        Drag(slots[0], slots[1]);
        Assert.Equal(new object[] { null, "a", "c" }, new[] { slots[0].Item, slots[1].Item, slots[2].Item });
        Drag(slots[1], slots[2]);
        Assert.Equal(new object[] { null, "c", "a" }, new[] { slots[0].Item, slots[1].Item, slots[2].Item });
        slots[2].Combines = true;
        Drag(slots[1], slots[2]);
        Assert.Equal(new object[] { null, null, "a+c" }, new[] { slots[0].Item, slots[1].Item, slots[2].Item });
    }

    /// <summary>
    /// During the drag the item moves under the canvas and stops blocking raycasts; when the drag
    /// ends it returns under its slot at its old local position with raycasts restored.
    /// </summary>
    void Drag(Slot from, Slot to)
    {
        var data = new PointerEventData();
        from.OnBeginDrag(data);
        Assert.Equal(from.GetComponentInParent<Canvas>().transform, from.DragTrans.parent);
        Assert.False(from.DragTrans.GetComponent<CanvasGroup>().blocksRaycasts);
        // Engine.Click(5, 5) comes before OnDrag, and the drop target is set directly as the
        // current raycast hit before OnEndDrag.
        Engine.Click(5, 5);
        from.OnDrag(data);
        data.pointerCurrentRaycast.gameObject = to.DragTrans.gameObject;
        from.OnEndDrag(data);
        Assert.Equal(from.transform, from.DragTrans.parent);
        Assert.True(from.DragTrans.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.Equal(new Vector3(1, 2, 0).ToString(), from.DragTrans.localPosition.ToString());
    }
}
