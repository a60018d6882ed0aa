/// <summary>
/// What the truck camera follows: the cabin, the driver's head, a bird's-eye view from above the
/// cabin, a free drift around the truck, the boss battle framing, or nothing (it stays where it is).
/// </summary>
public enum DP_camera_follow_type
{
	cabin,
	avatar,
	birdview,
	free,
	bossbattle,
	no_follow,
}
