/*
 * Abstracts held, pressed and released input so keys, mouse buttons and their combinations answer
 * through one interface.
 */
using UnityEngine;

public abstract class InputCheck
{
	public abstract bool Check();

	public abstract bool CheckDown();

	public abstract bool CheckUp();
}

/// <summary>
/// Maps the three checks onto Unity's key queries for whatever key a subclass returns.
/// </summary>
public abstract class GeneralKeyCheck : InputCheck
{
	public abstract KeyCode Key { get; }

	public override bool Check()
	{
		return Input.GetKey(Key);
	}
	public override bool CheckDown()
	{
		return Input.GetKeyDown(Key);
	}
	public override bool CheckUp()
	{
		return Input.GetKeyUp(Key);
	}
}

/// <summary>
/// Same three checks for a mouse button index: 0 left, 1 right, 2 middle.
/// </summary>
public abstract class GeneralMouseButtonCheck : InputCheck
{
	public abstract int ButtonIndex { get; }

	public override bool Check()
	{
		return Input.GetMouseButton(ButtonIndex);
	}
	public override bool CheckDown()
	{
		return Input.GetMouseButtonDown(ButtonIndex);
	}
	public override bool CheckUp()
	{
		return Input.GetMouseButtonUp(ButtonIndex);
	}
}

public class MouseButtonCheck : GeneralMouseButtonCheck
{
	/// <summary>
	/// Defaults to 0 when built with the parameterless constructor.
	/// </summary>
	[SerializeField]
	private int _buttonIndex;
	public override int ButtonIndex { get { return _buttonIndex; } }

	public MouseButtonCheck() { }

	public MouseButtonCheck(int buttonIndex)
		: this()
	{
		_buttonIndex = buttonIndex;
	}
}

public class KeyCheck : GeneralKeyCheck
{
	/// <summary>
	/// Defaults to KeyCode.None, the zero value, with the parameterless constructor.
	/// </summary>
	[SerializeField]
	private KeyCode _key;

	public override KeyCode Key { get { return _key; } }

	public KeyCheck() { }

	public KeyCheck(KeyCode key)
		: this()
	{
		_key = key;
	}
}
