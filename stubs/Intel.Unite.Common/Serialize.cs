// Stand-in for the Intel Unite SDK: the serializer of the message data, handing on to Newtonsoft.Json.
using System.Text;
using Newtonsoft.Json;

namespace Intel.Unite.Common.Command.Serialize
{
    public interface ICommandSerializer
    {
        byte[] Serialize<T>(T command);

        T Deserialize<T>(byte[] data);
    }

    public class JsonCommandSerializer : ICommandSerializer
    {
        public byte[] Serialize<T>(T command) => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(command));

        public T Deserialize<T>(byte[] data) => JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data));
    }
}
