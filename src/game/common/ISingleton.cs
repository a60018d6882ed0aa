namespace game.common {

/// <summary>
/// Base of plain classes that have one instance for the whole run (class Depot : ISingleton&lt;Depot&gt;).
/// The instance is made on first use.
/// </summary>
public class ISingleton<T> where T : class, new() {

	private static T instance_;

	public static T instance() {
		if(instance_ == null) {
			instance_ = new T();
		}
		return instance_;
	}
}
}
