// Plain stand-in for the console: the remote's buttons.
namespace UnityEngine
{
	/// <summary>A button of the remote, one bit each. The scripts spell some buttons several ways; every
	/// spelling of one button has that button's value.</summary>
	public enum WiiButton
	{
		/// <summary>The A button.</summary>
		A = 1 << 0,
		/// <summary>The B trigger.</summary>
		B = 1 << 1,
		/// <summary>The + button.</summary>
		PLUS = 1 << 2,
		/// <summary>The − button.</summary>
		MINUS = 1 << 3,
		/// <summary>The HOME button.</summary>
		HOME = 1 << 4,
		/// <summary>The 1 button.</summary>
		ONE = 1 << 5,
		/// <summary>The 2 button.</summary>
		TWO = 1 << 6,
		/// <summary>The cross pad's up.</summary>
		UP = 1 << 7,
		/// <summary>The cross pad's down.</summary>
		DOWN = 1 << 8,
		/// <summary>The cross pad's left.</summary>
		LEFT = 1 << 9,
		/// <summary>The cross pad's right.</summary>
		RIGHT = 1 << 10,

		/// <summary>A, as UiStartup spells it.</summary>
		BUTTON_A = A,
		/// <summary>B, as UiStartup spells it.</summary>
		BUTTON_B = B,
		/// <summary>A, as RewardSequence spells it.</summary>
		kButtonA = A,
		/// <summary>A, as WiiLoadTransition spells it.</summary>
		PAD_A = A,
		/// <summary>B, as WiiMemoryStatus spells it.</summary>
		PAD_B = B,
		/// <summary>−, as WiiMemoryStatus spells it.</summary>
		PAD_MINUS = MINUS,
		/// <summary>The cross pad's left, as WiiMemoryStatus spells it (the remote has no L trigger).</summary>
		PAD_L = LEFT,
		/// <summary>HOME, as UiResults spells it.</summary>
		Home = HOME,
		/// <summary>The cross pad's down, as JetpackGame spells it.</summary>
		Down = DOWN,
	}
}
