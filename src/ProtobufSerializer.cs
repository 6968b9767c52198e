using System;
using System.IO;
using ProtoBuf.Meta;

/// <summary>
/// Reads the server's protobuf replies into the command messages.
/// </summary>
public sealed class ProtobufSerializer
{
    public object Deserialize(Stream source, object value, Type type)
    {
        return RuntimeTypeModel.Default.Deserialize(source, value, type);
    }
}
