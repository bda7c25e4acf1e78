namespace Fenratro.Resource
{
    /// <summary>
    /// 檔案紀錄資訊
    /// </summary>
    public class FileRecord
    {
        /// <summary>
        /// 時間
        /// </summary>
        public long LastTimeTick { get; set; }

        /// <summary>
        /// 時間轉字串
        /// </summary>
        public string LastWriteTime
        {
            // "G" formats with the current culture, so the same tick count can read differently on
            // another machine.
            get { return TimeChanger.GetDateTime(LastTimeTick).ToString("G"); }
        }
    }

    #region Build
    public class AssetBuildInfo
    {
        /// <summary>
        /// 要打包的AssetBundle名稱
        /// </summary>
        public string AssetBundleName { get; set; }
    }

    public class BundleBuildInfo
    {
        /// <summary>
        /// AssetBundle Group
        /// </summary>
        public string AssetBundleGroup { get; set; }
        /// <summary>
        ///  Unity Manifest
        /// </summary>
        public int PackNumber;   //UnityManifest pack buildAssetBundleOptions
    }

    #endregion

    #region Patch
    /// <summary>
    /// Patch entry: a bundle name together with the last-write time inherited from FileRecord.
    /// </summary>
    public class BundlePatchInfo : FileRecord
    {
        /// <summary>
        /// AssetBundle名稱
        /// </summary>
        public string AssetBundleName { get; set; }
    }
    #endregion
}
