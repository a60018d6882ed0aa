/*
 * Extension that walks up from a transform's parent to the root and calls action on every
 * component implementing T, nearest ancestor first. The starting transform itself is skipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public static class FindInterface
{
	public static void DoParentEventSystemHandler<T> (this Transform self, System.Action<T> action) where T : IEventSystemHandler
	{
		for (var parent = self.transform.parent; parent != null; parent = parent.parent)
		{
			foreach (var component in parent.GetComponents<Component>())
			{
				if (component is T)
				{
					action((T)(IEventSystemHandler)component);
				}
			}
		}
	}
}
