// Stand-in for Unity's AssetBundleRequest: an asynchronous asset load from a bundle, here done at once.
namespace UnityEngine
{
	public class AssetBundleRequest : ResourceRequest
	{
		internal AssetBundleRequest(Object asset, Object[] allAssets)
		{
			m_Asset = asset;
			this.allAssets = allAssets;
			m_IsDone = true;
			m_Progress = 1f;
		}

		public Object[] allAssets { get; }
	}
}
