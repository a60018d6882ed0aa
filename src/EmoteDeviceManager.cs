/*
 * Tracks whether the EmotePlayer device is held, so repeated Load or Unload calls act only once;
 * the finalizer releases the device if it is still held.
 */
using UnityEngine;
public class EmoteDeviceManager
{
	private bool _loaded;

	public bool loaded => _loaded;

	public EmoteDeviceManager()
	{
	}

	~EmoteDeviceManager()
	{
		Unload();
	}

	public void Load()
	{
		if (!_loaded)
		{
			EmotePlayer.requireDevice();
			_loaded = true;
		}
	}

	public void Unload()
	{
		if (_loaded)
		{
			EmotePlayer.releaseDevice();
			_loaded = false;
		}
	}
}
