/*
 * Hub-side module that bridges remote clients to the local audio volume and a USB camera. The
 * constructor loads embedded icon and HTML resources, starts WMI watchers for USB hub changes and
 * a repeating timer that broadcasts volume, then builds the manifest. Load allocates a quick
 * access icon and panel on each display, and the panel's AllocateChildControls event later
 * allocates presentation views. Allocation callbacks store each returned view in a dictionary
 * keyed by the control's Guid, and open, select and deallocate handlers look views up there.
 * Client messages move or zoom the camera and set volume and mute, while outgoing messages report
 * camera presence and volume.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Management;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Intel.Unite.Common.Command.Serialize;
using Intel.Unite.Common.Context;
using Intel.Unite.Common.Core;
using Intel.Unite.Common.Display;
using Intel.Unite.Common.Display.Hub;
using Intel.Unite.Common.Logging;
using Intel.Unite.Common.Manifest;
using Intel.Unite.Common.Module.Common;
using Intel.Unite.Common.Module.Feature.Hub;
using UniteAudioCameraHubModule.Constants;
using UniteAudioCameraHubModule.Models;
using UniteAudioCameraHubModule.UI;
using UniteAudioHelper;
using UniteCameraHelper;
using Timer = System.Timers.Timer;

namespace UniteAudioCameraHubModule
{
    /// <summary>
    /// Hub feature module whose state is the module metadata, the allocated views per display and
    /// one shared volume view model.
    /// </summary>
    [Serializable]
    public class UniteAudioCameraHandlerModule : HubFeatureModuleBase
    {
        /// <summary>
        /// Built by SetupManifest and returned through the ModuleManifest override.
        /// </summary>
        private ModuleManifest _moduleManifest;
        /// <summary>
        /// Must be built before anything else, since every log call in the catch blocks reads its
        /// Id and Name.
        /// </summary>
        private ModuleInfo _moduleInfo;
        /// <summary>
        /// Presentation views returned by allocation, keyed by the Guid placed in the allocation
        /// Tag.
        /// </summary>
        private readonly Dictionary<Guid, DisplayView> _dictionaryViewsPresentation = new Dictionary<Guid, DisplayView>();
        /// <summary>
        /// Quick access content views, keyed by the Guid shared by an icon and its content control.
        /// </summary>
        private readonly Dictionary<Guid, DisplayView> _dictionaryQuickAccess = new Dictionary<Guid, DisplayView>();
        /// <summary>
        /// Read only as the optional second view passed to ShowAllocatedUi, and nothing in this
        /// class adds to it.
        /// </summary>
        private readonly Dictionary<Guid, DisplayView> _dictionaryViewsRibbon = new Dictionary<Guid, DisplayView>();
        /// <summary>
        /// Quick access icon views keyed by the same Guid as their content control in
        /// _dictionaryQuickAccess.
        /// </summary>
        private readonly Dictionary<Guid, DisplayView> _dictionaryQuickAccessIcon = new Dictionary<Guid, DisplayView>();
        /// <summary>
        /// Camera name read from the DefaultCamera module property in the constructor and handed to
        /// each quick access control.
        /// </summary>
        private string _defaultCamera;
        private UniteCameraPresentationViewControl _presentationUserControl;
        private UniteAudioCameraQuickAccessControl _quickAccessControl;
        private UniteCameraQuickAccessIcon _quickAccessControlIcon;
        /// <summary>
        /// One camera helper shared by the USB events, client connects and incoming pan, tilt and
        /// zoom commands.
        /// </summary>
        private readonly UniteCameraHelper.UniteCameraHelper _uniteCameraHelper = new UniteCameraHelper.UniteCameraHelper();
        /// <summary>
        /// One audio helper that supplies volume and mute for the HTML template, the broadcasts and
        /// SetVolume.
        /// </summary>
        private UniteAudioHelper.UniteAudioHelper _uniteAudioHelper = new UniteAudioHelper.UniteAudioHelper();
        /// <summary>
        /// Remains null when the parameterless constructor is used, because only the runtime
        /// context constructor assigns it.
        /// </summary>
        private readonly ICommandSerializer _serializer;
        /// <summary>
        /// Single view model set as the DataContext of every quick access control, so each
        /// SendVolumeUpdate reaches all of them.
        /// </summary>
        private VolumeSliderViewModel sharedSliderViewModel = new VolumeSliderViewModel();
        /// <summary>
        /// Fallback page returned by HtmlUrlOrContent for as long as ReadHtmlContentAsync has not
        /// finished successfully.
        /// </summary>
        private string _html = "<!DOCTYPE html><html><head><title>Error</title><script type='text/javascript'>window.onload=function(){alert();}</script></head><body onclick='alert()'><div>If you're reading this, something went wrong.</div></body></html>";

        /// <summary>
        /// Blocks on each async step with Wait, so construction does not return until the image and
        /// HTML are loaded. Any exception past SetupModuleInfo is logged, and the instance is left
        /// partly set up.
        /// </summary>
        public UniteAudioCameraHandlerModule(IModuleRuntimeContext runtimeContext)
            : base(runtimeContext)
        {
            // Runs outside the try so _moduleInfo exists for the LogException call in the catch
            // below.
            SetupModuleInfo();
            try
            {
                // Marks the module as headless to the host.
                FeatureModuleType = FeatureModuleType.Headless;
                _serializer = new JsonCommandSerializer();
                // The task is awaited synchronously, and a missing image yields an empty array
                // rather than an exception.
                var imageProcess = GetModuleImageAsync();
                imageProcess.Wait();
                ModuleImage = new UniteImage()
                {
                    DataType = UniteImageType.Png,
                    Data = imageProcess.Result
                };

                // First build of _html. Its volume and mute placeholders take whatever the audio
                // helper reports before the volume setup below.
                ReadHtmlContentAsync().Wait();

                // Register for device change events
                try
                {
                    // WQL event query that polls every 2 seconds (WITHIN 2) for new Win32_USBHub
                    // instances. A camera plugged in or removed shows up as a USB hub change.
                    var insertWatcher = new ManagementEventWatcher(
                        new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'"));
                    // WMI raises EventArrived on a worker thread, which is why the handlers
                    // marshal their UI work through the dispatcher.
                    insertWatcher.EventArrived += DeviceInsertedEvent;
                    insertWatcher.Start();

                    // Matching deletion query, so unplugging also triggers a camera recheck.
                    var removeWatcher = new ManagementEventWatcher(
                        new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_USBHub'"));
                    removeWatcher.EventArrived += DeviceRemovedEvent;
                    removeWatcher.Start();
                }
                catch (Exception e)
                {
                    // A watcher failure is logged and not rethrown, so the module still loads
                    // without hot-plug detection.
                    RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error setting up WQL event queries", e);
                }

                // Initialize system volume and start polling
                var currentVolume = _uniteAudioHelper.volAsync.Result;
                // Calls vol_down and then vol_up with the same amount, taken from volAsync, before
                // the first broadcast.
                _uniteAudioHelper.vol_down(currentVolume);
                _uniteAudioHelper.vol_up(currentVolume);
                // Seeds the shared view model and sends the first volume message to clients.
                SendVolumeUpdate();

                // System.Timers.Timer with AutoReset true fires Elapsed every UpdateInterval
                // milliseconds on a thread pool thread until it is stopped.
                var volumetimer = new Timer(ModuleConstants.UpdateInterval) { AutoReset = true };
                volumetimer.Elapsed += BroadcastVolume;
                volumetimer.Start();

                // The key must match the DefaultCamera setting declared in SetupManifest. A
                // missing property surfaces as an exception in the outer catch.
                _defaultCamera = RuntimeContext.ConfigurationManager.GetModuleProperty(
                    Guid.Parse(ModuleConstants.ModuleId), "DefaultCamera").Property.Value;

                // Rebuilds _html after the volume setup so the template's initial values reflect
                // the helper's state at this point.
                ReadHtmlContentAsync().Wait();
                // Last step, so a failure earlier in the try leaves _moduleManifest null.
                SetupManifest();
            }
            catch (Exception e)
            {
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error in constructor", e);
            }
        }

        /// <summary>
        /// Builds only the metadata. It creates no serializer, WMI watchers, timer or HTML, so
        /// _html keeps its fallback value.
        /// </summary>
        public UniteAudioCameraHandlerModule()
        {
            SetupModuleInfo();
            SetupManifest();
        }

        #region Registrations
        /// <summary>
        /// Rechecks the camera whenever any USB hub appears, pushes the result to clients and
        /// updates the quick access panel's connected message.
        /// </summary>
        private void DeviceInsertedEvent(object sender, EventArrivedEventArgs e)
        {
            RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "USB Device Inserted");
            try
            {
                // SendCameraStatus calls CheckForCamera again before reading AverCameraConnected.
                _uniteCameraHelper.CheckForCamera();
                SendCameraStatus();
                // Invoke runs the block synchronously on the UI thread. _quickAccessControl exists
                // only after Load has run ShowQuickAccessControlIcon, and any exception here is
                // logged by the catch.
                CurrentUiDispatcher.Invoke(() =>
                {
                    _quickAccessControl.setConnectedMessage(_uniteCameraHelper.AverCameraConnected);
                    _quickAccessControl.InvalidateVisual();
                });
            }
            catch (Exception exp)
            {
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "USB Device Insertion Error", exp);
            }
        }

        /// <summary>
        /// Mirror of DeviceInsertedEvent for hub removal. It rechecks the camera so clients and the
        /// panel see it disappear.
        /// </summary>
        private void DeviceRemovedEvent(object sender, EventArrivedEventArgs e)
        {
            RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "USB Device Removed");
            try
            {
                _uniteCameraHelper.CheckForCamera();
                SendCameraStatus();
                CurrentUiDispatcher.Invoke(() =>
                {
                    _quickAccessControl.setConnectedMessage(_uniteCameraHelper.AverCameraConnected);
                    _quickAccessControl.InvalidateVisual();
                });
            }
            catch (Exception exp)
            {
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "USB Device Removal Error", exp);
            }
        }

        /// <summary>
        /// Fills the HTML template from three embedded resources. If a resource read returns null,
        /// the Replace call on it throws, the catch logs it, and _html keeps its previous value.
        /// </summary>
        private async Task ReadHtmlContentAsync()
        {
            try
            {
                var initVolume = _uniteAudioHelper.vol;
                // A null replacement makes string.Replace delete the {checked} placeholder, so the
                // checkbox renders unchecked when not muted.
                string initMuted = _uniteAudioHelper.mute ? "checked" : null;
                var sitecss = await GetFileContentAsStringAsync("UniteAudioCameraHubModule.ClientUI.Source.css.site.css");
                // Replaces CSS custom property references with fixed colours. For example, every
                // "var(--branding-dark)" in site.css becomes "#8A1414" before the CSS is inlined.
                sitecss = sitecss.Replace("var(--branding-dark)", "#8A1414")
                    .Replace("var(--main-bg-color)", "#FFFFFF")
                    .Replace("var(--branding-light)", "#CE9C9C")
                    .Replace("var(--branding-grey)", "#B1BABF")
                    .Replace("var(--branding-dark-grey)", "#53565A");

                var audioCameraControlJs = await GetFileContentAsStringAsync("UniteAudioCameraHubModule.ClientUI.Source.js.UniteAudioCameraControl.js");
                var html = await GetFileContentAsStringAsync("UniteAudioCameraHubModule.ClientUI.Source.HtmlContent.html");
                // Inlines the CSS and script into the page and sets the starting slider value. For
                // example, a volume of 35 turns {initvalue} into 35.
                _html = html.Replace("{sitecss}", sitecss)
                    .Replace("{UniteAudioCameraControlJS}", audioCameraControlJs)
                    .Replace("{initvalue}", initVolume.ToString())
                    .Replace("{checked}", initMuted);
            }
            catch (Exception e)
            {
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error reading HTML content", e);
            }
        }

        /// <summary>
        /// Reads a manifest resource of this assembly as text. The name must be the full
        /// namespace-qualified resource name, and any failure is logged and returns null.
        /// </summary>
        private async Task<string> GetFileContentAsStringAsync(string resource)
        {
            try
            {
                var currentAssembly = Assembly.GetExecutingAssembly();
                // A missing resource gives a null stream, which makes the StreamReader constructor
                // throw and land in the catch.
                using (var sr = new StreamReader(currentAssembly.GetManifestResourceStream(resource)))
                {
                    return await sr.ReadToEndAsync();
                }
            }
            catch (Exception e)
            {
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error reading " + resource, e);
                return null;
            }
        }

        /// <summary>
        /// Returns the embedded PNG icon bytes. A missing or unreadable resource gives an empty
        /// array, and null is returned only if the outer block fails.
        /// </summary>
        private async Task<byte[]> GetModuleImageAsync()
        {
            try
            {
                var resource = "UniteAudioCameraHubModule.Images.icon-client.png";
                using (var ms = new MemoryStream())
                {
                    try
                    {
                        // If the resource is absent, ?. yields null and awaiting it throws, which
                        // the inner catch logs before the empty stream is returned.
                        await Assembly.GetExecutingAssembly().GetManifestResourceStream(resource)?.CopyToAsync(ms);
                    }
                    catch (Exception e)
                    {
                        RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error loading resource ", e);
                    }
                    return ms.ToArray();
                }
            }
            catch (Exception e)
            {
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error streaming Module Image", e);
                return null;
            }
        }

        /// <summary>
        /// Describes the module to the host, including its files, minimum platform version,
        /// identity and the two admin settings.
        /// </summary>
        private void SetupManifest()
        {
            _moduleManifest = new ModuleManifest
            {
                EntryPoint = ModuleConstants.ModuleEntryPoint,
                Owner = UniteModuleOwner.Intel,
                Description =
                    new MultiLanguageString(_moduleInfo.Name),
                Files = new ManifestOsSet()
            };

            // The Windows file list is copied from ModuleConstants.ManifestFiles into a new
            // collection.
            _moduleManifest.Files.Windows = new Collection<ManifestFile>(ModuleConstants.ManifestFiles);
            _moduleManifest.Installers = new Collection<ManifestInstaller>();
            _moduleManifest.MinimumUniteVersion = Version.Parse(ModuleConstants.ManifestMinimumUniteVersion);
            // The same ModuleId string feeds ModuleInfo.Id and the configuration lookup, so all
            // three agree.
            _moduleManifest.ModuleId = Guid.Parse(ModuleConstants.ModuleId);
            _moduleManifest.ModuleVersion = PluginVersion.GetVersion();

            _moduleManifest.Name = new MultiLanguageString(_moduleInfo.Name);

            _moduleManifest.Settings = new Collection<ConfigurationSetting>
            {
                new ConfigurationSetting
                {
                    // The constructor reads this key back with GetModuleProperty. Renaming it in
                    // one place means the other no longer matches.
                    KeyName = "DefaultCamera",
                    Type = ConfigurationSettingType.Text,
                    DefaultValue = "",
                    Name = new MultiLanguageString("Default Camera"),
                    Description = new MultiLanguageString(
                        "This is the name of the default camera that will be loaded on startup. You can get the camera names from the drop drown menu in the plugin. Camera names are case sensitive"),
                    UnitType = new MultiLanguageString(),
                    AllowEmpty = true,
                    CredentialsModuleId = Guid.Empty,
                    Regex = string.Empty,
                    SelectOptions = new Collection<TypeValue>()
                },
                new ConfigurationSetting
                {
                    KeyName = "CameraIncrement",
                    Type = ConfigurationSettingType.Numeric,
                    DefaultValue = "10",
                    Name = new MultiLanguageString("Camera Increment"),
                    Description = new MultiLanguageString(
                        "This is the increment we want to move the camera with each action. This is usually the percentage of total range, but several cameras use different precision. Adjust accordingly"),
                    UnitType = new MultiLanguageString(),
                    AllowEmpty = true,
                    CredentialsModuleId = Guid.Empty,
                    Regex = string.Empty,
                    SelectOptions = new Collection<TypeValue>()
                }
            };
        }

        /// <summary>
        /// Builds the identity that every log call and allocation uses as ModuleOwnerId.
        /// </summary>
        private void SetupModuleInfo()
        {
            _moduleInfo = new ModuleInfo
            {
                Description = ModuleConstants.Description,
                Copyright = "Intel Corporation 2018",
                Id = Guid.Parse(ModuleConstants.ModuleId),
                Name = ModuleConstants.Name,
                Version = PluginVersion.GetVersion(),
                SupportedPlatforms = ModuleSupportedPlatform.Android | ModuleSupportedPlatform.IOs |
                                     ModuleSupportedPlatform.Linux | ModuleSupportedPlatform.OsX |
                                     ModuleSupportedPlatform.Windows | ModuleSupportedPlatform.WebMeeting
            };
        }
        #endregion

        #region UI Functions
        /// <summary>
        /// For each available display, creates an icon and a content panel that share one Guid and
        /// requests a hub allocation for both. The fields are overwritten on each pass, so
        /// afterwards they refer to the last display's controls.
        /// </summary>
        private void ShowQuickAccessControlIcon()
        {
            foreach (var physicalDisplay in RuntimeContext.DisplayManager.AvailableDisplays)
            {
                // The WPF controls are created on the UI thread through the dispatcher, because
                // they must belong to that thread.
                CurrentUiDispatcher.Invoke(() =>
                {
                    _quickAccessControlIcon = new UniteCameraQuickAccessIcon();
                    _quickAccessControlIcon.ShowQuickAccessArea += OnOpenQuickAccess;
                    // A fresh Guid per display becomes the Tag, and so the dictionary key, for
                    // both the icon and its content panel.
                    _quickAccessControlIcon.ControlIdentifier = Guid.NewGuid();
                });

                CurrentUiDispatcher.Invoke(() =>
                {
                    RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name,
                        "_defaultCamera is " + _defaultCamera);
                    // Panel events tie back into this class: AllocateChildControls triggers
                    // presentation allocation, Deallocated releases quick access views, and
                    // HideQuickAccess closes the menu.
                    _quickAccessControl = new UniteAudioCameraQuickAccessControl(RuntimeContext);
                    _quickAccessControl.DefaultCamera = _defaultCamera;
                    _quickAccessControl.AllocateChildControls += OnAllocateChildControls;
                    _quickAccessControl.Deallocated += OnDeAllocateViewQuickAccess;
                    _quickAccessControl.HideQuickAccess += OnHideQuickAccess;
                    // Copying the icon's identifier lets OnOpenQuickAccess use the icon's Guid to
                    // find the content view in _dictionaryQuickAccess.
                    _quickAccessControl.ControlIdentifier = _quickAccessControlIcon.ControlIdentifier;
                    _quickAccessControl.DataContext = sharedSliderViewModel;
                });

                // The icon goes into the moderator quick access menu slot of this physical
                // display.
                var iconAllInfo = new HubAllocationInfo()
                {
                    PhysicalDisplay = physicalDisplay,
                    ModuleOwnerId = ModuleInfo.Id,
                    ViewType = HubDisplayViewType.ModeratorQuickAccessMenu,
                    FriendlyName = "Audio Camera Module Quick Access Icon",
                    Tag = _quickAccessControlIcon.ControlIdentifier
                };

                // Same display and Tag as the icon, but allocated as the menu content view.
                var contentAllInfo = new HubAllocationInfo()
                {
                    PhysicalDisplay = physicalDisplay,
                    ModuleOwnerId = ModuleInfo.Id,
                    ViewType = HubDisplayViewType.ModeratorQuickAccessMenuContent,
                    FriendlyName = "Audio Camera Quick Access",
                    Tag = _quickAccessControlIcon.ControlIdentifier
                };
                // Allocation is asynchronous. The callbacks later store the views under the Tag
                // Guid, and a failure on one display is logged before the loop continues.
                try
                {
                    AllocatedControl(_quickAccessControlIcon, iconAllInfo, AllocateCallBackQuickAccessIcon);
                    AllocatedControl(_quickAccessControl, contentAllInfo, AllocateCallBackQuickAccess);
                }
                catch (Exception ex)
                {
                    RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name,
                        "Error Allocating Control UniteAudioCameraQuickAccessControl", ex);
                }
            }
        }

        /// <summary>
        /// Allocates one presentation view control per display, each with its own Guid. It is
        /// started from the quick access panel's AllocateChildControls event rather than from Load.
        /// </summary>
        private void ShowOtherViewsControl()
        {
            foreach (var physicalDisplay in RuntimeContext.DisplayManager.AvailableDisplays)
            {
                CurrentUiDispatcher.Invoke(() =>
                {
                    _presentationUserControl = new UniteCameraPresentationViewControl();
                    _presentationUserControl.DeallocateView += OnDeallocateViewPresentationRibbon;
                    // Clicking the presentation control shows its allocated view through
                    // SelectElement.
                    _presentationUserControl.MouseDown += SelectElement;
                    _presentationUserControl.ControlIdentifier = Guid.NewGuid();
                });

                var allInfo = new HubAllocationInfo()
                {
                    PhysicalDisplay = physicalDisplay,
                    ModuleOwnerId = ModuleInfo.Id,
                    ViewType = HubDisplayViewType.Presentation,
                    FriendlyName = "Presentation View",
                    Tag = _presentationUserControl.ControlIdentifier
                };
                try
                {
                    AllocatedControl(_presentationUserControl, allInfo, AllocatePresentationCallback);
                }
                catch (Exception e)
                {
                    RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name,
                        "Error Allocating Control ShowPresentationControl", e);
                }
            }
        }

        /// <summary>
        /// Wraps the control with CreateContract and asks the display manager to allocate it. The
        /// outcome arrives later through callBack, not as a return value.
        /// </summary>
        private void AllocatedControl(FrameworkElement userControl, HubAllocationInfo allInfo, Action<HubAllocationResult> callBack)
        {
            RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "Allocation as ModuleProxyImplementation.ModuleProxyRemote " + userControl.GetType());
            var contract = CreateContract(userControl);
            RuntimeContext.DisplayManager.AllocateUiInHubDisplayAsync(contract, allInfo, callBack);
        }

        /// <summary>
        /// Records a successful allocation under the Guid carried in the Tag. Failed results,
        /// missing allocation info, a null Tag and repeated Guids leave the dictionary unchanged.
        /// </summary>
        private void AllocateUserControl(Dictionary<Guid, DisplayView> dictionary, HubAllocationResult hubAllocationResult)
        {
            try
            {
                RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Trace, _moduleInfo.Name,
                    "AllocateUserControl was -> " + hubAllocationResult.Success + " UI" + hubAllocationResult.AllocatedView.Id);
                if (hubAllocationResult.Success && hubAllocationResult.AllocatedView.HubAllocationInfo != null)
                {
                    if (hubAllocationResult.AllocatedView.HubAllocationInfo.Tag != null)
                    {
                        // The return value of TryParse is ignored, so a Tag that is not a Guid is
                        // stored under Guid.Empty.
                        Guid.TryParse(hubAllocationResult.AllocatedView.HubAllocationInfo.Tag.ToString(), out var tag);
                        if (!dictionary.ContainsKey(tag))
                        {
                            dictionary.Add(tag, hubAllocationResult.AllocatedView);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error Allocating Control", e);
            }
        }

        /// <summary>
        /// Shows the clicked control's presentation view, with the ribbon view if one is stored
        /// under the same Guid.
        /// </summary>
        private void SelectElement(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            var currentUc = (UniteCameraPresentationViewControl)sender;
            if (currentUc != null)
            {
                // The indexer requires that AllocatePresentationCallback has already stored this
                // control's Guid.
                var view = _dictionaryViewsPresentation[currentUc.ControlIdentifier];
                if (view != null)
                {
                    // TryGetValue leaves ribbonView null when there is no entry, and that null is
                    // passed straight to ShowAllocatedUi.
                    _dictionaryViewsRibbon.TryGetValue(currentUc.ControlIdentifier, out var ribbonView);
                    RuntimeContext.DisplayManager.ShowAllocatedUi(view, ribbonView);
                }
            }
        }

        /// <summary>
        /// Allocation callback that routes presentation results into _dictionaryViewsPresentation.
        /// </summary>
        public void AllocatePresentationCallback(HubAllocationResult hubAllocationResult)
        {
            AllocateUserControl(_dictionaryViewsPresentation, hubAllocationResult);
        }

        /// <summary>
        /// Allocation callback for quick access content. Its entries are what OnOpenQuickAccess and
        /// OnHideQuickAccess look up.
        /// </summary>
        public void AllocateCallBackQuickAccess(HubAllocationResult hubAllocationResult)
        {
            AllocateUserControl(_dictionaryQuickAccess, hubAllocationResult);
        }

        public void AllocateCallBackQuickAccessIcon(HubAllocationResult hubAllocationResult)
        {
            AllocateUserControl(_dictionaryQuickAccessIcon, hubAllocationResult);
        }

        /// <summary>
        /// Requests deallocation of all presentation views and then forgets them. The quick access
        /// views are also released, but their dictionary entries stay.
        /// </summary>
        private void OnDeallocateViewPresentationRibbon(object sender, EventArgs eventArgs)
        {
            DeAllocateUserControl(_dictionaryViewsPresentation, eventArgs);
            // Cleared right after the requests are made, without waiting for DeallocateUiCallback.
            _dictionaryViewsPresentation.Clear();
            DeAllocateUserControl(_dictionaryQuickAccess, eventArgs);
        }

        public void OnDeAllocateViewQuickAccess(object sender, EventArgs eventArgs)
        {
            DeAllocateUserControl(_dictionaryQuickAccess, eventArgs);
        }

        /// <summary>
        /// Asks the display manager to deallocate every stored view that this module owns. The
        /// dictionary is not modified, and eventArgs is not used.
        /// </summary>
        public void DeAllocateUserControl(Dictionary<Guid, DisplayView> dictionary, EventArgs eventArgs)
        {
            try
            {
                foreach (var displayView in dictionary.Values)
                {
                    // Views owned by other modules are skipped by comparing the owner id with this
                    // module's id.
                    if (displayView.HubAllocationInfo.ModuleOwnerId == ModuleInfo.Id)
                    {
                        RuntimeContext.DisplayManager.DeallocateUiFromHubDisplayAsync(displayView, DeallocateUiCallback);
                    }
                }
            }
            catch (Exception e)
            {
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error deallocating", e);
            }
        }

        /// <summary>
        /// Results of deallocation are only logged on failure, and nothing is retried.
        /// </summary>
        public void DeallocateUiCallback(HubAllocationResult result)
        {
            if (!result.Success)
            {
                RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Trace, _moduleInfo.Name, " Failed to DeAllocate Control");
            }
        }
        # endregion

        /// <summary>
        /// Moves the system volume to an absolute level by stepping from the current reading, then
        /// sets mute. For example, current 40 and requested 65 call vol_up(25), requested 30 calls
        /// vol_down(10), and requested 40 calls vol_down(0).
        /// </summary>
        public void SetVolume(int volume, bool muted)
        {
            try
            {
                int currentVol = _uniteAudioHelper.vol;
                if (volume > currentVol)
                {
                    _uniteAudioHelper.vol_up(volume - currentVol);
                }
                else
                {
                    _uniteAudioHelper.vol_down(currentVol - volume);
                }

                _uniteAudioHelper.mute = muted;
            }
            catch (Exception e)
            {
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error in SetVolume", e);
            }
        }

        /// <summary>
        /// Starts presentation view allocation when the quick access panel raises
        /// AllocateChildControls.
        /// </summary>
        private void OnAllocateChildControls(object sender, EventArgs eventArgs)
        {
            ShowOtherViewsControl();
        }

        /// <summary>
        /// Shows the quick access content for the clicked icon, using the icon's Guid as the key
        /// into _dictionaryQuickAccess.
        /// </summary>
        private void OnOpenQuickAccess(object sender, EventArgs e)
        {
            var control = (IParametersUserControl)sender;
            if (control != null)
            {
                var view = _dictionaryQuickAccess[control.ControlIdentifier];
                if (view != null)
                {
                    RuntimeContext.DisplayManager.ShowAllocatedUi(view, null);
                }
            }
        }

        /// <summary>
        /// Closes the hub menu on the display where this panel's view was allocated, found through
        /// its Guid.
        /// </summary>
        private void OnHideQuickAccess(object sender, EventArgs e)
        {
            var control = (UniteAudioCameraQuickAccessControl)sender;
            if (sender is UniteAudioCameraQuickAccessControl)
            {
                var view = _dictionaryQuickAccess[control.ControlIdentifier];
                if (view != null)
                {
                    this.RuntimeContext.DisplayManager.CloseMenu(view.HubAllocationInfo.PhysicalDisplay.Id);
                }
            }
        }

        /// <summary>
        /// Timer handler running on a thread pool thread. Each tick rereads and resends the volume
        /// so clients follow changes made on the hub itself.
        /// </summary>
        private void BroadcastVolume(object sender, System.Timers.ElapsedEventArgs e)
        {
            SendVolumeUpdate();
        }

        #region IModule
        /// <summary>
        /// Returns the built page, or the fallback page if the template read failed.
        /// </summary>
        public override string HtmlUrlOrContent => _html;

        public override bool OkToSleepDisplay()
        {
            return true;
        }

        public override ModuleManifest ModuleManifest => _moduleManifest;

        public override ModuleInfo ModuleInfo => _moduleInfo;

        /// <summary>
        /// Set from outside this class. Every UI step in this module goes through it, so it must be
        /// assigned before Load or any USB event.
        /// </summary>
        public override Dispatcher CurrentUiDispatcher { get; set; }

        /// <summary>
        /// Only the quick access icons and panels are allocated here, and presentation views follow
        /// later from the panel's event.
        /// </summary>
        public override void Load()
        {
            RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Trace, _moduleInfo.Name, "UniteCameraModule.OnLoad");

            ShowQuickAccessControlIcon();
        }

        /// <summary>
        /// Logs only. The watchers and timer started in the constructor are not stopped here.
        /// </summary>
        public override void Unload()
        {
            RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Trace, _moduleInfo.Name, "UniteCameraModule.UnLoad");
        }

        public override void SessionKeyChanged(KeyValuePair sessionKey)
        {
            RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Trace, _moduleInfo.Name, "UniteCameraModule.SessionKeyChanged");
        }

        /// <summary>
        /// Rechecks the camera so a newly connected client receives the current camera status.
        /// </summary>
        public override void UserConnected(UserInfo userInfo)
        {
            _uniteCameraHelper.CheckForCamera();
            SendCameraStatus();
            RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Trace, _moduleInfo.Name, "UniteCameraModule.UserConnected - " + userInfo.Name);
        }

        public override void UserInfoChanged(UserInfo userInfo)
        {
            RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Trace, _moduleInfo.Name, "UniteCameraModule.UserInfoChanged");
        }

        public override void UserDisconnected(UserInfo userInfo)
        {
            RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Trace, _moduleInfo.Name, "UniteCameraModule.UserDisconnected");
        }

        public override void HubConnected(HubInfo hubInfo)
        {
            RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Trace, _moduleInfo.Name, "UniteCameraModule.HubConnected");
        }

        public override void HubInfoChanged(HubInfo hubInfo)
        {
            RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Trace, _moduleInfo.Name, "UniteCameraModule.HubInfoChanged");
        }

        public override void HubDisconnected(HubInfo hubInfo)
        {
            RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Trace, _moduleInfo.Name, "UniteCameraModule.HubDisconnected");
        }

        #endregion
        #region Messages
        /// <summary>
        /// Refreshes camera detection and sends a Video-type message with the connected flag. A
        /// send or serialization failure is logged.
        /// </summary>
        public void SendCameraStatus()
        {
            try
            {
                _uniteCameraHelper.CheckForCamera();

                var cameraConnected = _uniteCameraHelper.AverCameraConnected;
                var cameraMessage = new UniteCameraResponse(_serializer)
                {
                    IsCameraConnected = cameraConnected,
                    MessageType = ModuleConstants.MessageType.Video
                };
                RuntimeContext.MessageSender.TrySendMessage(cameraMessage.ToMessage());
            }
            catch (Exception e)
            {
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error Sending Camera Status", e);
            }
        }

        /// <summary>
        /// Reads volume and mute once, copies them into the shared view model for the hub UI, then
        /// sends an Audio-type VolumeSync message to clients.
        /// </summary>
        public void SendVolumeUpdate()
        {

            // These reads sit outside the try, so an exception from the audio helper reaches the
            // caller, which is the timer or the constructor.
            var currentVolume = _uniteAudioHelper.vol;
            var mutedValue = _uniteAudioHelper.mute;
            //Initialize Shared View Model. This is how we keep track of the Volume state
            sharedSliderViewModel.IsMuted = mutedValue;
            sharedSliderViewModel.Volume = currentVolume;

            try
            {
                var audioVolumeMessage = new VolumeSync(_serializer)
                {
                    CurrentVolume = currentVolume,
                    IsMuted = mutedValue,
                    MessageType = ModuleConstants.MessageType.Audio
                };

                RuntimeContext.MessageSender.TrySendMessage(audioVolumeMessage.ToMessage());
            }
            catch (Exception e)
            {
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error Volume Update", e);
            }
        }

        /// <summary>
        /// Handles a ClientToHubMessage. It runs at most one camera command, then applies the
        /// message's volume and mute on every call, camera commands included.
        /// </summary>
        public override void IncomingMessage(Intel.Unite.Common.Command.Message message)
        {
            try
            {
                var m = _serializer.Deserialize<ClientToHubMessage>(message.Data);
                if (m.Command != null)
                {
                    // Command strings map to one step of pan, tilt or zoom, and unknown commands
                    // fall to default and are ignored.
                    switch (m.Command)
                    {
                        case "pt_up":
                            _uniteCameraHelper.move_camera(UniteCameraHelper.UniteCameraHelper.Direction.up);
                            break;
                        case "pt_down":
                            _uniteCameraHelper.move_camera(UniteCameraHelper.UniteCameraHelper.Direction.down);
                            break;
                        case "pt_left":
                            _uniteCameraHelper.move_camera(UniteCameraHelper.UniteCameraHelper.Direction.left);
                            break;
                        case "pt_right":
                            _uniteCameraHelper.move_camera(UniteCameraHelper.UniteCameraHelper.Direction.right);
                            break;
                        case "zoom_up":
                            _uniteCameraHelper.zoom_camera(UniteCameraHelper.UniteCameraHelper.Zoom.zoomIn);
                            break;
                        case "zoom_down":
                            _uniteCameraHelper.zoom_camera(UniteCameraHelper.UniteCameraHelper.Zoom.zoomOut);
                            break;
                        default:
                            break;
                    }
                }

                // Runs even when Command is null, so every client message also sets the volume
                // level and mute state.
                SetVolume(m.ClientVolume, m.IsMuted);
                RuntimeContext.LogManager.LogMessage(_moduleInfo.Id, LogLevel.Debug, _moduleInfo.Name, "Changing volume to: : " +
                                                                               m.ClientVolume);
            }
            catch (Exception e)
            {
                RuntimeContext.LogManager.LogException(_moduleInfo.Id, _moduleInfo.Name, "Error in incoming message", e);
            }
        }

        #endregion
    }
}
