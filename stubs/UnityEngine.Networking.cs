// Stand-in for the parts of Unity's old networking layer (UnityEngine.Networking) that the scripts
// call: message serialization and a manager that only records whether it runs.
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class MessageBase
    {
        public virtual void Serialize(NetworkWriter writer)
        {
        }

        public virtual void Deserialize(NetworkReader reader)
        {
        }
    }

    public class NetworkWriter
    {
        readonly MemoryStream stream = new MemoryStream();

        public void WritePackedUInt32(uint value)
        {
            while (value >= 0x80)
            {
                stream.WriteByte((byte)(value | 0x80));
                value >>= 7;
            }
            stream.WriteByte((byte)value);
        }

        public void Write(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            WritePackedUInt32((uint)bytes.Length);
            stream.Write(bytes, 0, bytes.Length);
        }

        public byte[] ToArray()
        {
            return stream.ToArray();
        }
    }

    public class NetworkReader
    {
        readonly byte[] buffer;
        int position;

        public NetworkReader(byte[] buffer)
        {
            this.buffer = buffer;
        }

        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte part = buffer[position++];
                value |= (uint)(part & 0x7f) << shift;
                if (part < 0x80)
                {
                    return value;
                }
            }
        }

        public string ReadString()
        {
            int length = (int)ReadPackedUInt32();
            string value = Encoding.UTF8.GetString(buffer, position, length);
            position += length;
            return value;
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public string networkAddress;
        public GameObject playerPrefab;
        public bool isNetworkActive { get; private set; }

        /// <summary>
        /// Only sets the flag; in Unity, StartClient and StartHost start a connection or a local
        /// host and return a NetworkClient.
        /// </summary>
        public void StartClient()
        {
            isNetworkActive = true;
        }

        public void StartHost()
        {
            isNetworkActive = true;
        }

        public void StopClient()
        {
            isNetworkActive = false;
        }

        public void StopServer()
        {
            isNetworkActive = false;
        }
    }
}
