using UnityEngine;

namespace game.common {

/// <summary>
/// Base of components that have one instance (class LoginBonusSystem : MonoSingleton&lt;LoginBonusSystem&gt;).
/// instance() finds the live one, or makes it on a new object named after T that is kept across
/// scenes.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance_;

	public static T instance() {
		// A destroyed instance compares equal to null, so a new scene's one is looked up again.
		if(instance_ == null) {
			instance_ = FindObjectOfType<T>();
			if(instance_ == null) {
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				instance_ = go.AddComponent<T>();
			}
		}
		return instance_;
	}
}
}
