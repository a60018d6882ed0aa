using System;

/// <summary>
/// A flick gesture on the screen.
/// </summary>
public class FlickEventArgs : EventArgs {

	public enum Direction4 {
		None,
		Up,
		Down,
		Left,
		Right,
	}
}
