/*
 * Keeps at most one on-screen status item per ContinuousType, keyed in a dictionary of weak
 * references to the spawned AddStatusListItem objects. AddNormal, and the AddRush and AddStadon
 * wrappers, skip exact duplicates and refresh a Stadon item in place. Otherwise they destroy any
 * item of the same type and spawn a new one at the top. cleanupNotExistingOfNoTimeLimit removes
 * items whose types are absent from a given list, unless they have a time limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AddStatusList : MonoBehaviour
{
		[SerializeField]
		private GameObject itemPrefab;

		/// <summary>
		/// Callers treat a dead reference, or a destroyed item, as absent, but the key stays until
		/// CheckExisting removes it.
		/// </summary>
		private Dictionary<workApi.ContinuousType, WeakReference> statusItemList = new Dictionary<workApi.ContinuousType, WeakReference> ();

		void Start ()
		{
	
		}

		void Update ()
		{
		}

		public void cleanupNotExistingOfNoTimeLimit (workApi.ContinuousType[] itemTypeList)
		{
				// 現状を取得
				workApi.ContinuousType[] itemTypes = statusItemList.Keys.ToArray ();
		
				// 保存されている中からサーバーにはない物を取得
				workApi.ContinuousType[] itemTypesToRemove = itemTypes.Where (
						r => !itemTypeList.Contains (r)
				).ToArray ();

				// タイムアウト時間が設定されていないアイテムを削除
				foreach (workApi.ContinuousType type in itemTypesToRemove) {
						// The keys were snapshotted with ToArray above, so CheckExisting can
						// remove dictionary entries here without breaking the enumeration.
						AddStatusListItem foundItem = FindItem (type);
						if ((foundItem != null) && !foundItem.hasTimeLimit ()) {
								// banner を削除する
								CheckExisting (type);
						}
				}
		}
	

		public void AddNormal (workApi.ContinuousResult drop, bool forceOverwriteIfExists = false)
		{
				workApi.ContinuousType itemType = drop.id;

				// The returned item converts to bool through UnityEngine.Object, so this is true
				// only for a live item whose result matches exactly; forceOverwriteIfExists
				// bypasses the check.
				if (FindExactItem (drop) && !forceOverwriteIfExists) {
						return;
				}

		// 既存のストドン効果がタイムアウトしてなくても、カードから新しいストドン効果が追加された場合は置き換える
				if (drop.id == workApi.ContinuousType.Stadon) {
						AddStatusListItem foundItem = FindItem (workApi.ContinuousType.Stadon);
						if (foundItem != null) {
								foundItem.Reset (drop);
								return;
						}
				}
		
				// Removing the old key first keeps the Dictionary.Add below from throwing on a
				// duplicate key.
				CheckExisting (itemType);
		
				AddStatusListItem statusItem = AddStatusListItem.Spawn (itemPrefab, transform, (c) => {
						c.Init (drop);
				});
				// Index 0 puts the newest item first among its siblings.
				statusItem.transform.SetSiblingIndex (0);
				statusItemList.Add (itemType, new WeakReference (statusItem));
		}
	
		public void AddRush (long rushFlag, bool forceOverwriteIfExists = false)
		{
				workApi.ContinuousResult rush = new workApi.ContinuousResult ();
				rush.id = workApi.ContinuousType.MadonnaRush;
				rush.times = 0.0f;
				rush.endTime = rushFlag;
				AddNormal (rush, forceOverwriteIfExists);
		}
	
		public void AddStadon (long stadonFlag, bool forceOverwriteIfExists = false)
		{
				workApi.ContinuousResult stadon = new workApi.ContinuousResult ();
				stadon.id = workApi.ContinuousType.Stadon;
				stadon.times = 0.0f;
				stadon.endTime = stadonFlag;
				AddNormal (stadon, forceOverwriteIfExists);
		}

		AddStatusListItem FindExactItem (workApi.ContinuousResult drop)
		{
				foreach (WeakReference weakReference in statusItemList.Values) {
						if (weakReference != null) {
								if (weakReference.IsAlive) {
										AddStatusListItem item = weakReference.Target as AddStatusListItem;
										if (item != null) {
												if (item.IsExactContinuousResult(drop)) {
														return item;
												}
										}
								}
						}
				}
				return null;
		}

		AddStatusListItem FindItem(workApi.ContinuousType itemType)
		{
				if (statusItemList.ContainsKey(itemType))
				{
						WeakReference weakReference = statusItemList[itemType];
						if (weakReference != null)
						{
								if (weakReference.IsAlive)
								{
										return weakReference.Target as AddStatusListItem;
								}
						}
				}
				return null;
		}
	
		void CheckExisting (workApi.ContinuousType itemType)
		{
				AddStatusListItem foundItem = FindItem (itemType);
		
				if (foundItem != null) {
						// Destroy takes effect at the end of the frame, while the dictionary entry
						// below is dropped immediately.
						Destroy (foundItem.gameObject);
				}

				if (statusItemList.ContainsKey (itemType)) {
						statusItemList.Remove (itemType);
				}
		}
}
