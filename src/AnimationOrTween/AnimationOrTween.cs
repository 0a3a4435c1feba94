/*
 * Declares shared enums naming UI triggers, tween play directions, and whether to enable an object
 * before playing or disable it afterward.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse
	}

	public enum Direction
	{
		Reverse = -1,
		Toggle,
		Forward = 1
	}

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay
	}

	public enum DisableCondition
	{
		/// <summary>
		/// DoNotDisable is 0, and the -1 and 1 values match Reverse and Forward in Direction.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable,
		DisableAfterForward
	}
}
