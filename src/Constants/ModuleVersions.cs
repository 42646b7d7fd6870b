namespace UniteAudioCameraHubModule.Constants
{
    /// <summary>
    /// Hub module versions
    /// </summary>
    /// <remarks>
    /// This static class is merely a convenience class to isolate constants from other class code. Primarily the
    /// purpose of this class is to keep track of version numbers, so that your code can internally log/track
    /// the specific version. This constant should ideally match the "Version" of
    /// this module's manifest.
    /// </remarks>
    public static class ModuleVersions
    {
        /// <summary>
        /// The module version
        /// </summary>
        public const string Version = "1.0.0.7";
    }
}
