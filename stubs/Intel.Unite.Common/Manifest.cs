// Stand-in for the Intel Unite SDK: the module manifest that the hub reads to install and configure a module.
using System;
using System.Collections.ObjectModel;
using Intel.Unite.Common.Core;

namespace Intel.Unite.Common.Manifest
{
    public enum UniteModuleOwner
    {
        Intel
    }

    public enum ConfigurationSettingType
    {
        Text,
        Numeric
    }

    public class ManifestFile
    {
        public string SourcePath { get; set; }
        public string TargetPath { get; set; }
    }

    public class ManifestOsSet
    {
        public Collection<ManifestFile> Windows { get; set; }
    }

    public class ManifestInstaller
    {
    }

    public class TypeValue
    {
    }

    public class ConfigurationSetting
    {
        public string KeyName { get; set; }
        public ConfigurationSettingType Type { get; set; }
        public string DefaultValue { get; set; }
        public MultiLanguageString Name { get; set; }
        public MultiLanguageString Description { get; set; }
        public MultiLanguageString UnitType { get; set; }
        public bool AllowEmpty { get; set; }
        public Guid CredentialsModuleId { get; set; }
        public string Regex { get; set; }
        public Collection<TypeValue> SelectOptions { get; set; }
    }

    public class ModuleManifest
    {
        public string EntryPoint { get; set; }
        public UniteModuleOwner Owner { get; set; }
        public MultiLanguageString Description { get; set; }
        public ManifestOsSet Files { get; set; }
        public Collection<ManifestInstaller> Installers { get; set; }
        public Version MinimumUniteVersion { get; set; }
        public Guid ModuleId { get; set; }
        public Version ModuleVersion { get; set; }
        public MultiLanguageString Name { get; set; }
        public Collection<ConfigurationSetting> Settings { get; set; }
    }
}
