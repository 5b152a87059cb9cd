using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// 3 state play direction -- forward, reverse, or toggle
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Forward and Reverse are opposite signs around Toggle at 0.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do about the disabled state when enabling the tween component
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// What to do with the target state after the tween is done, if the tweener is left disabled
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Uses the same sign convention as Direction.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// When a tween gets triggered by another event, what happens to it?
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Values are implicit by position. Unity serializes enums as integers, so inserting or
		/// reordering entries changes saved settings.
		/// </summary>
		OnClick,			// UIButton, UIImageButton
		OnHover,			// UIButton, UIImageButton
		OnPress,			// UIButton, UIImageButton
		OnHoverTrue,		// UIButton, UIImageButton
		OnHoverFalse,		// UIButton, UIImageButton
		OnPressTrue,		// UIButton, UIImageButton
		OnPressFalse,		// UIButton, UIImageButton
		OnActivate,			// UIToggle
		OnActivateTrue,		// UIToggle
		OnActivateFalse,	// UIToggle
		OnDoubleClick,		// UIButton, UIImageButton
		OnSelect,			// UIButton, UIImageButton (only neccessary when UICamera.submitKey0/1 are set to something)
		OnSelectTrue,		// UIButton, UIImageButton
		OnSelectFalse,		// UIButton, UIImageButton
	}
}
