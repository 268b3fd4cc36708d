// Stand-in for Unity's SystemInfo, QualitySettings and AssetBundle: fixed device answers; there are no asset bundles here.
using System;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 0;
	}

	public class AssetBundle : Object
	{
		public Object mainAsset { get { return null; } }

		public static AssetBundleCreateRequest CreateFromMemory(byte[] pBinary) { return new AssetBundleCreateRequest(); }
		public static AssetBundle CreateFromFile(string pPath) { return null; }
		public void Unload(bool pUnloadAllLoadedObjects) { }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get { return null; } }
	}
}
