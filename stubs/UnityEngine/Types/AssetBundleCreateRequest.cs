// Stand-in for Unity's AssetBundleCreateRequest: an asynchronous bundle load, here done at once.
namespace UnityEngine
{
	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundleCreateRequest(AssetBundle bundle)
		{
			assetBundle = bundle;
			m_IsDone = true;
			m_Progress = 1f;
		}

		public AssetBundle assetBundle { get; }
	}
}
