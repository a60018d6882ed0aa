/*
 * Passes values between scenes by name. Depot is a singleton dictionary from a name to a Parcels
 * bag, Parcels maps each tag to one Parcel, and a Parcel holds a tagged object. Adding under an
 * existing name merges into its bag, with later tags replacing earlier ones. By default get
 * removes the bag, so each delivery is read once.
 */
using System.Collections.Generic;

namespace game.common.delivery {

public class Depot : ISingleton<Depot> {

	private Dictionary<string, Parcels> depot_ = new Dictionary<string, Parcels>();

	public void add(string name, Parcel p) {
		Parcels parcels;
		if(depot_.TryGetValue(name, out parcels)) {
			parcels.add(p);
		}
		else {
			parcels = new Parcels();
			parcels.add(p);
			depot_.Add(name, parcels);
		}
	}

	public void add(string name, Parcels p) {
		Parcels parcels;
		if(depot_.TryGetValue(name, out parcels)) {
			parcels.add(p);
		}
		else {
			// A new name stores the caller's Parcels object itself, so later changes to that
			// object show up in the depot.
			depot_.Add(name, p);
		}
	}
	
	public Parcels get(string name, bool isRemove = true) {
		Parcels parcels;
		if(depot_.TryGetValue(name, out parcels)) {

			if(isRemove) {
				depot_.Remove(name);
			}
		}

		// Returns null when the name is absent.
		return parcels;
	}
}

public class Parcel {
	private readonly string tag_;
	private readonly object item_;

	private Parcel(string tag, object item) {
		this.tag_ = tag;
		this.item_ = item;
	}

	static public Parcel create<T>(string tag, T item) {
		return new Parcel(tag, item);
	}

	public T obtain<T>() {
		// The cast throws if item_ is not a T.
		return (T)item_;
	}
	public T obtain<T>(T defaultValue) {
		// Only a null item falls back to defaultValue; a non-null item of another type still
		// throws.
		return item_ != null ? (T)item_ : defaultValue;
	}

	public string tag {
		get { return tag_; }
	}
}

public class Parcels {
	private Dictionary<string, Parcel> parcels_ = new Dictionary<string, Parcel>();

	public void add(Parcel p) {
		// A parcel with an existing tag replaces the old one.
		this.parcels_[p.tag] = p;
	}

	public void add(Parcels parcels) {
		foreach(KeyValuePair<string,Parcel> i in parcels.parcels_) {
			this.parcels_[i.Key] = i.Value;
		}
	}

	public Parcel get(string tag) {
		Parcel p;
		if(!this.parcels_.TryGetValue(tag, out p)) {
			// A missing tag yields a new Parcel with a null item instead of null, so obtain with a
			// default value still works.
			p = Parcel.create<object>(tag, null);
		}
		return p;
	}

	public bool contains(string tag) {
		return this.parcels_.ContainsKey(tag);
	}
}

} // end namespace game.common.delivery
