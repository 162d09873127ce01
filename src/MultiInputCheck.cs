/*
 * Combines several input checks and latches onto the first one that fires, answering later queries
 * from that one alone until Clear resets it.
 */
using UnityEngine;

public class MultiInputCheck : InputCheck
{
	public InputCheck[] InputChecks;

	private InputCheck _activeInput;

	public MultiInputCheck(params InputCheck[] inputChecks)
	{
		InputChecks = inputChecks;
	}

	public void Clear()
	{
		_activeInput = null;
	}

	private InputCheck FindAnyInputDown()
	{
		for (int i = 0; i < InputChecks.Length; i++)
		{
			var input = InputChecks[i];
			if (input.CheckDown())
			{
				return input;
			}
		}
		return null;
	}

	private InputCheck FindAnyInput()
	{
		for (int i = 0; i < InputChecks.Length; i++)
		{
			var input = InputChecks[i];

			if (input.Check())
			{
				return input;
			}
		}
		return null;
	}

	private InputCheck FindAnyInputUp()
	{
		for (int i = 0; i < InputChecks.Length; i++)
		{
			var input = InputChecks[i];

			if (input.CheckUp())
			{
				return input;
			}
		}
		return null;
	}

	public override bool Check()
	{
		// With nothing latched, any held input is latched and counts as true; otherwise only that
		// input's state matters.
		if (_activeInput == null)
		{
			_activeInput = FindAnyInput();
			return _activeInput != null;
		}
		return _activeInput.Check();
	}

	public override bool CheckDown()
	{
		if (_activeInput != null)
		{
			return _activeInput.CheckDown();
		}
		// No new press leaves nothing latched and returns false.
		_activeInput = FindAnyInputDown();
		return _activeInput != null;
	}

	public override bool CheckUp()
	{
		if (_activeInput != null)
		{
			// A latched input alone answers; for example, a latched Z ignores a mouse release
			// until Clear.
			return _activeInput.CheckUp();
		}
		_activeInput = FindAnyInputUp();
		return _activeInput != null;
	}

}
