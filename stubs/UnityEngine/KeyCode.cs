// Plain stand-in for the engine: keyboard keys.
namespace UnityEngine
{
	/// <summary>Keyboard keys that the game reads.</summary>
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, BackQuote, Equals, Minus, KeypadPlus, KeypadMinus, LeftAlt,
		UpArrow, DownArrow, LeftArrow, RightArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}
}
