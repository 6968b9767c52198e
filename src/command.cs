/*
 * protobuf-net contracts for the messages read after the 4-byte return code. Several replies wrap
 * a udata player record, while MaxRankingListRsp carries ranking nodes and OrderRsp an order id;
 * ProtobufSerializer reads them through the default runtime model.
 */
using System.Collections.Generic;
using ProtoBuf;

// Messages exchanged with the game server (protobuf-net contracts; the field numbers are shared with the server).
namespace command
{
    [ProtoContract]
    public class mapscore
    {
        /// <summary>
        /// The ProtoMember numbers are the wire tags: a field can be renamed, but its number must
        /// stay.
        /// </summary>
        [ProtoMember(1)] public uint mapid;
        [ProtoMember(2)] public uint maxscore;
        [ProtoMember(3)] public uint maxweekscore;
    }

    [ProtoContract]
    public class udata
    {
        [ProtoMember(1)] public uint uid;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public uint golds;
        [ProtoMember(4)] public uint equipid;
        /// <summary>
        /// The initializer gives a fresh message an empty list, so a record sent without items
        /// reads as empty rather than null.
        /// </summary>
        [ProtoMember(5)] public List<uint> items = new List<uint>();
        [ProtoMember(6)] public List<mapscore> scores = new List<mapscore>();
    }

    [ProtoContract]
    public class LoginRsp
    {
        [ProtoMember(1)] public udata udata;
        [ProtoMember(2)] public uint openpay;
    }

    [ProtoContract]
    public class ReviveRsp
    {
        [ProtoMember(1)] public udata udata;
    }

    [ProtoContract]
    public class GameResultRsp
    {
        [ProtoMember(1)] public udata udata;
    }

    [ProtoContract]
    public class RankingNode
    {
        [ProtoMember(1)] public uint uid;
        [ProtoMember(2)] public string name;
        [ProtoMember(3)] public uint score;
    }

    [ProtoContract]
    public class MaxRankingListRsp
    {
        [ProtoMember(1)] public List<RankingNode> nodes = new List<RankingNode>();
        // 1-based position of the caller; 0 = not ranked.
        [ProtoMember(2)] public int rank;
    }

    [ProtoContract]
    public class ModifyNameRsp
    {
        [ProtoMember(1)] public udata udata;
    }

    [ProtoContract]
    public class OrderRsp
    {
        [ProtoMember(1)] public string transid;
    }

    [ProtoContract]
    public class OrderResultRsp
    {
        [ProtoMember(1)] public udata udata;
    }
}
