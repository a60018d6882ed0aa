/*
 * A serializable part descriptor whose identity, for equality and hashing, is only its asset
 * bundle name.
 */
using System;
using UnityEngine;

[Serializable]
public class PartsInfo
{
    public string assetBundleName = string.Empty;

    public PartsInfo() { }
    public PartsInfo(PartsInfo r)
    {
        this.assetBundleName = r.assetBundleName;
    }

    public override bool Equals(object _obj)
    {
        // Exact runtime type check, so a subclass instance never equals a plain PartsInfo.
        if (_obj == null || this.GetType() != _obj.GetType())
        {
            return false;
        }

        PartsInfo _r = (PartsInfo)_obj;

        if (this.assetBundleName != _r.assetBundleName) { return false; }

        return true;
    }

    public override int GetHashCode()
    {
        // Hashes the same field that Equals compares, so equal objects hash alike; the name must
        // be non-null here.
        return this.assetBundleName.GetHashCode();
    }
}
