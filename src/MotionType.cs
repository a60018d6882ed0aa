/// <summary>
/// E-mote motions of a character; emoteMotionTest maps each one to its timeline label.
/// </summary>
public enum MotionType
{
	Enter,
	Idle,
	Exit,
	Anger_1,
	Anger_2,
	Blush_1,
	Blush_2,
	Blush_3,
	Blush_4,
	Happy_1,
	Happy_2,
	Happy_3,
	Happy_4,
	Tension_1,
	Tension_2,
	Tension_3,
	Tension_4,
	Tension_5,
	Amaze_1,
	Amaze_2,
	Amaze_3,
	Sorrow,
}
