/*
 * Holds three string-keyed maps that link asset names to bundle names, and bundle names to their
 * build and patch records. It has no methods and only carries data.
 */
using System.Collections.Generic;

namespace Fenratro.Resource
{
    public class AssetBundleRecord
    {
        /// <summary>
        /// Assets檔名 / AB檔名
        /// </summary>
        public Dictionary<string, string> assetBuildInfos = new Dictionary<string, string>();

        //AB檔名 / 打包資訊
        public Dictionary<string, BundleBuildInfo> bundleBuildInfos = new Dictionary<string, BundleBuildInfo>();
        
        //AB檔名 / 移轉資訊
        public Dictionary<string, BundlePatchInfo> bundlePatchInfos = new Dictionary<string, BundlePatchInfo>();
    }
}
