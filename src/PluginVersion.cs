/*
 * Works out the plugin's version at run time. GetVersion looks for a packages folder three levels
 * above the assembly's code base and picks the Intel.BCP.Utils.* directory that sorts last by path
 * string. It loads IntelUtils.dll from that directory and calls GetMyVersion through reflection.
 * When CI_PIPELINE_IID holds an integer, that number replaces the revision part of the version. If
 * the package or DLL is missing, or a folder in the path is not found, it falls back to the file
 * version of this assembly.
 */
using System;
using System.Linq;

using System.Reflection;
using System.Diagnostics;
using System.IO;

namespace UniteAudioCameraHubModule
{
    public static class PluginVersion {
        private static Version GetFileVersion() {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(executingAssembly.Location);
            return new Version(fvi.FileVersion);
        }

        public static Version GetVersion() {
            try {
                // Get the packages dir
                string packagesDir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).AbsolutePath) + @"\..\..\..\packages";
                
                // Get all versions of the package
                string highestBcpVersion = Directory.GetDirectories(packagesDir, @"Intel.BCP.Utils.*").OrderByDescending(d => d).FirstOrDefault();
                if (string.IsNullOrEmpty(highestBcpVersion)) {
                    // Failed to find the package
                    return GetFileVersion();
                }

                // Get the utils plugin
                string systemIoDll = Directory.GetFiles(highestBcpVersion, "IntelUtils.dll", SearchOption.AllDirectories).FirstOrDefault();
                if (!string.IsNullOrEmpty(systemIoDll)) {
                    // Found the dll - load the assembly in runtime and invoke the desired method
                    Assembly asm = Assembly.LoadFile(systemIoDll);
                    Type systemIoType = asm.GetType("Intel.BCP.Utils.Services.SystemIoService");
                    object systemIoObj = Activator.CreateInstance(systemIoType);
                    MethodInfo method = systemIoType.GetMethod("GetMyVersion");
                    object res = method.Invoke(systemIoObj, null);

                    // Get the CI_PIPELINE_IID
                    string pipelineIdEnv = Environment.GetEnvironmentVariable("CI_PIPELINE_IID");
                    int hostPipelineId = -1;
                    // TryParse fails on an unset (null) or non-numeric variable, and -1 then means
                    // there is no pipeline id.
                    if (!int.TryParse(pipelineIdEnv, out hostPipelineId)) {
                        hostPipelineId = -1;
                    }

                    Version bcpVersion = (Version)res;
                    if(hostPipelineId != -1) {
                        bcpVersion = new Version(bcpVersion.Major, bcpVersion.Minor, bcpVersion.Build, hostPipelineId);
                    }

                    return bcpVersion;
                }
            } catch (Exception e) {
                // Only a missing directory falls back; any other failure is rethrown.
                if (e is DirectoryNotFoundException) {
                    return GetFileVersion();
                } else {
                    throw e;
                }
            }

            // Reached when the package folder holds no IntelUtils.dll.
            return GetFileVersion();
        }
    }
}
