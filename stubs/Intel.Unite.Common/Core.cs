// Stand-in for the Intel Unite SDK: plain values that the hub and a module pass each other.
namespace Intel.Unite.Common.Core
{
    public class KeyValuePair
    {
    }

    public class UserInfo
    {
        public string Name { get; set; }
    }

    public class HubInfo
    {
    }

    public class MultiLanguageString
    {
        public MultiLanguageString()
        {
        }

        public MultiLanguageString(string value)
        {
            Value = value;
        }

        public string Value { get; set; }
    }

    public enum UniteImageType
    {
        Png
    }

    public class UniteImage
    {
        public UniteImageType DataType { get; set; }
        public byte[] Data { get; set; }
    }
}
