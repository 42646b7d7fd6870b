using System.Windows;
using Intel.Unite.Common.Manifest;

namespace UniteAudioCameraHubModule.Constants
{
    /// <summary>
    /// Module constants
    /// </summary>
    /// <remarks>
    /// This static class is merely a convenience class to isolate constants from other class code.
    /// </remarks>
    public class ModuleConstants
    {
        /// <summary>
        /// The Module Id Associated with this module.
        /// </summary>
        /// <remarks>
        /// This GUID value must match the Module Id specified in the module manifest.These constants are automatically
        /// generated for you when using the Unite SDK's Create-UniteModule script.
        /// When distributed, this value MUST be unique, otherwise, if another published module has the same ModuleID
        /// your software will not function.
        /// </remarks>
        public const string ModuleId = "B544AF36-71B1-405D-8323-269EE631B029";
        /// <summary>
        /// The manifest minimum unite version
        /// </summary>
        public const string ManifestMinimumUniteVersion = "4.0.0.0";
        /// <summary>
        /// The plugin description.
        /// </summary>
        public const string Description = "Intel Unite® PTZ Plugin for AVer Camera";
        /// <summary>
        /// The copyright.
        /// </summary>
        public const string Copyright = "Example Vendor 2018";
        /// <summary>
        /// The Plugin Name
        /// </summary>
        public const string Name = "AVer PTZ Camera and Audio Plugin";
        /// <summary>
        /// The Plugin Vendor.
        /// </summary>
        public const string Vendor = "Example Vendor";
        /// <summary>
        /// The module entry point for loading the plugin.
        /// </summary>
        public const string ModuleEntryPoint = "UniteAudioCameraHubModule.dll";
        /// <summary>
        /// The Control Name.
        /// </summary>
        public const string ControlName = "AVer Camera and Audio Controls";
        /// <summary>
        /// The Device Name
        /// </summary>
        public const string DeviceName = "";
        /// <summary>
        /// The Device Drop Down visibility in the UX
        /// </summary>
        public const Visibility DeviceDropDownVisibility = Visibility.Visible;
        /// <summary>
        /// The required files during Plugin load.
        /// </summary>
        public static readonly ManifestFile[] ManifestFiles =
        {
            new ManifestFile
            {
                SourcePath = "UniteAudioCameraHubModule.dll",
                TargetPath = "UniteAudioCameraHubModule.dll"
            },
            new ManifestFile
            {
                SourcePath = "UniteCameraHelper.dll",
                TargetPath = "UniteCameraHelper.dll"
            },
            new ManifestFile
            {
                SourcePath =@"Dependencies\CameraHelper.exe",
                TargetPath = "CameraHelper.exe"
            },
            new ManifestFile
            {
                SourcePath = "UniteAudioHelper.dll",
                TargetPath = "UniteAudioHelper.dll"
            },
            new ManifestFile
            {
                SourcePath = "NAudio.dll",
                TargetPath = "NAudio.dll"
            },
            new ManifestFile
            {
                SourcePath = "AudioControlLib.DLL",
                TargetPath = "AudioControlLib.DLL"
            },
            new ManifestFile
            {
                SourcePath = "AverCameraHelper.exe",
                TargetPath = "AverCameraHelper.exe"
            }
        };

        /// <summary>
        /// The starting volume of the mixer entry in Unite client.
        /// </summary>
        public const int StartVolume = 0;
        /// <summary>
        /// The default message type.
        /// </summary>
        public enum MessageType
        {
            Audio,
            Video,
        };
        /// <summary>
        /// The update interval in milliseconds to sync the volume.
        /// </summary>
        public const int UpdateInterval = 2000;
    }
}
