// Stand-in for the outside flick-gesture library's event data: the direction of a flick (see FlickGesture).
using System;

public class FlickEventArgs : EventArgs {

	public enum Direction4 {
		None,
		Up,
		Down,
		Left,
		Right,
	}

	public FlickEventArgs(Direction4 direction) {
		Direction = direction;
	}

	public Direction4 Direction { get; private set; }
}
