/*
 * Defines a protocol version constant and a session message that carries a numeric code and text
 * over the networking layer.
 */
using UnityEngine.Networking;

public class NetworkMessages {
  public const short ProtocolVersion = 48;

  public class SessionMessage : MessageBase {
    public short MessageCode;
    public string MessageText;
    public override void Serialize(NetworkWriter writer) {
      // The short goes out as a packed unsigned int and is cast back on read, so Deserialize must
      // read fields in this same order.
      writer.WritePackedUInt32((uint)MessageCode);
      writer.Write(MessageText);
    }
    public override void Deserialize(NetworkReader reader) {
      MessageCode = (short)reader.ReadPackedUInt32();
      MessageText = reader.ReadString();
    }
  }
}
