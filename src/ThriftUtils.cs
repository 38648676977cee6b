/*
 * Converts Thrift-generated objects to and from byte arrays, and wraps them in TPacket envelopes.
 * The static constructor builds two matching maps between message ids and types from
 * Constants.MSGID_TO_CLASSNAME, skipping any class name that Type.GetType cannot resolve.
 * EncodeMessage serializes with the binary protocol, zlib-compresses the payload when it exceeds
 * MsgCompressMinSize, and tags it with the message id. DecodeMessage reverses those steps.
 * Serialization calls each object's public Write or Read method through reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;

using Thrift.Protocol;
using Thrift.Transport;

using Ionic.Zlib;

using UnityEngine;

public class ThriftUtils
{
    //
    // Class-level methods
    //

    public static Dictionary<Type, int> ClasstypeToMsgId;
    /// <summary>
    /// If two ids name the same type, the later entry wins in ClasstypeToMsgId, but both ids still
    /// decode to that type.
    /// </summary>
    public static Dictionary<int, Type> MsgIdToClasstype;
    //Messages whose length are larger than this should be compressed
    public static int MsgCompressMinSize;

    static ThriftUtils()
    {
        ClasstypeToMsgId = new Dictionary<Type, int>();
        MsgIdToClasstype = new Dictionary<int, Type>();
        // Strictly greater: a 301-byte payload is compressed, while one of exactly 300 bytes is
        // sent raw.
        MsgCompressMinSize = 300;

        foreach (KeyValuePair<int, string> kv in Constants.MSGID_TO_CLASSNAME)
        {
            Type type = Type.GetType(kv.Value);
            if (null != type)
            {
                ClasstypeToMsgId[type] = kv.Key;
                MsgIdToClasstype[kv.Key] = type;
            }
        }
    }

    public static System.Object ObjectFromThriftData(Type type, byte[] binary)
    {
        try
        {
            // The type needs a public parameterless constructor.
            System.Object obj = Activator.CreateInstance(type);
            LoadThriftDataToObject(binary, obj);

            return obj;
        }
        catch (Exception ex)
        {
            string exMessage = string.Format("Error raised from ObjectFromThriftData(), {0}:\n{1}", type, ex);
            HNDebug.LogWarning(exMessage);
            // Logs and then rethrows the same exception, so callers still see the failure.
            throw ex;
        }
    }

    public static byte[] ThriftData(System.Object obj)
    {
        MemoryStream stream = new MemoryStream();
        TStreamTransport transport = new TStreamTransport(stream, stream);
        TProtocol protocol = new TBinaryProtocol(transport);

        MethodInfo mi = obj.GetType().GetMethod("Write");
        // MethodInfo.Invoke wraps exceptions from Write or Read in a TargetInvocationException.
        mi.Invoke(obj, new object[] { protocol });

        return stream.ToArray();
    }

    public static void LoadThriftDataToObject(byte[] binary, System.Object obj)
    {
        MemoryStream stream = new MemoryStream(binary);
        TStreamTransport transport = new TStreamTransport(stream, stream);
        // Read stops at the struct's stop marker, so any extra bytes after it in a larger buffer
        // are left unread.
        TProtocol protocol = new TBinaryProtocol(transport);

        MethodInfo mi = obj.GetType().GetMethod("Read");
        mi.Invoke(obj, new object[] { protocol });
    }

    /// <summary>
    /// Copies by serializing and reading back, so the target can be any type whose Read accepts the
    /// same field ids.
    /// </summary>
    public static System.Object CopyThriftObjectToObject(System.Object tObj, object obj)
    {
        byte[] buffer = ThriftData(tObj);
        LoadThriftDataToObject(buffer, obj);

        return obj;
    }

    public static System.Object DecodeMessage(TPacket packet)
    {
        byte[] payload = packet.Msg_payload;

        Type type = TypeFromMsgId(packet.Msg_id);
        // An unknown id returns null rather than throwing, and callers skip null messages.
        if (null == type)
        {
            string exMessage = string.Format(GameManagerStrings.UnknownMessageId, packet.Msg_id);
            HNDebug.LogWarning(exMessage);
            return null;
        }

        if (packet.Is_compressed)
        {
            payload = ZlibStream.UncompressBuffer(payload);
        }
        
        return ObjectFromThriftData(type, payload);
    }

    public static TPacket EncodeMessage(object msg)
    {
        TPacket tPack = new TPacket();
        tPack.Msg_id = MsgIdFromType(msg.GetType());
        tPack.Is_compressed = false;

        // Thrift obj to byte[]
        byte[] bytes = ThriftData(msg);

        if (bytes.Length > MsgCompressMinSize)
        {
            tPack.Is_compressed = true;
            bytes = ZlibStream.CompressBuffer(bytes);
        }

        tPack.Msg_payload = bytes;
        
        return tPack;
    }

    public static Type TypeFromMsgId(int msgid)
    {
        if (!MsgIdToClasstype.ContainsKey(msgid))
            return null;

        return MsgIdToClasstype[msgid];
    }

    public static int MsgIdFromType(Type type)
    {
        // Throws KeyNotFoundException for an unmapped type, unlike TypeFromMsgId, which returns
        // null.
        return ClasstypeToMsgId[type];
    }
}
