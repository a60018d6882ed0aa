// Stand-in for Unity's AnimatorStateInfo: a snapshot of an Animator's current state (hashes, name check, normalized time).
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		private readonly string shortName;
		private readonly string fullPath;

		internal AnimatorStateInfo(string shortName, string fullPath, int shortNameHash, int fullPathHash, float normalizedTime)
		{
			this.shortName = shortName;
			this.fullPath = fullPath;
			this.shortNameHash = shortNameHash;
			this.fullPathHash = fullPathHash;
			this.normalizedTime = normalizedTime;
		}

		// Hash of "<layer>.<state>", e.g. StringToHash("Base Layer.Idle").
		public int fullPathHash { get; }
		// Hash of the state name alone, e.g. StringToHash("Idle").
		public int shortNameHash { get; }
		// The old name of fullPathHash (the game compares it with StringToHash("Base Layer.X")).
		public int nameHash => fullPathHash;
		// Whole part = passes completed, fractional part = progress in the current pass.
		public float normalizedTime { get; }
		public float length => 1f;

		public bool IsName(string name)
		{
			if (name == null) return false;
			if (shortName != null && (name == shortName || name == fullPath)) return true;
			var h = Animator.StringToHash(name);
			return h == shortNameHash || h == fullPathHash;
		}
	}
}
