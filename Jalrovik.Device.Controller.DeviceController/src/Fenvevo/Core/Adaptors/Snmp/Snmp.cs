using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Fenvevo.Core.Adaptors.Interfaces;

namespace Fenvevo.Core.Adaptors.Snmp
{
    public static class SnmpWrapper
    {
        /// <summary>
        /// The outcome of a request: the SNMP error-status of the reply (SUCCESS and SE_NO_ERROR
        /// both mean no error), or that no reply came or it could not be read.
        /// </summary>
        public enum OperationStatus
        {
            SUCCESS = 0,
            SE_NO_ERROR = 0,
            SE_TOO_BIG = 1,
            SE_NO_SUCH_NAME = 2,
            SE_BAD_VALUE = 3,
            SE_READ_ONLY = 4,
            SE_GEN_ERR = 5,
            SE_TIMEOUT = 100,
            SE_ERROR = 101
        }
    }

    /// <summary>
    /// The settings of a target, as a Hashtable for SnmpTarget.
    /// </summary>
    public class SnmpParams
    {
        public string Address { get; set; }
        public int Port { get; set; } = SnmpTarget.DEFAULT_PORT;
        public string Community { get; set; } = SnmpTarget.DEFAULT_COMMUNITY;

        public Hashtable ToHashtable()
        {
            return new Hashtable { { "address", Address }, { "port", Port }, { "community", Community } };
        }
    }

    /// <summary>
    /// The agent a request goes to: address, UDP port (161), community ("public"), timeout and retries.
    /// </summary>
    public class SnmpTarget
    {
        internal const int DEFAULT_PORT = 161;
        internal const string DEFAULT_COMMUNITY = "public";

        public SnmpTarget(Hashtable settings)
        {
            Address = (string)settings["address"];
            Port = settings["port"] == null ? DEFAULT_PORT : Convert.ToInt32(settings["port"]);
            Community = (string)settings["community"] ?? DEFAULT_COMMUNITY;
            Timeout = settings["timeout"] == null ? 2000 : Convert.ToInt32(settings["timeout"]);
            Retries = settings["retries"] == null ? 1 : Convert.ToInt32(settings["retries"]);
        }

        public string Address { get; }
        public int Port { get; }
        public string Community { get; }
        public int Timeout { get; }
        public int Retries { get; }
    }

    /// <summary>
    /// One value of a reply: its BER type and content.
    /// </summary>
    public class SnmpValue
    {
        private const byte INTEGER = 0x02;
        private const byte OCTET_STRING = 0x04;
        private const byte COUNTER32 = 0x41;
        private const byte GAUGE32 = 0x42;
        private const byte TIMETICKS = 0x43;

        internal SnmpValue(byte type, byte[] content)
        {
            Type = type;
            Octet = content;
        }

        public byte Type { get; }

        /// <summary>
        /// The raw content, e.g. the bytes of an OCTET STRING.
        /// </summary>
        public byte[] Octet { get; }

        /// <summary>
        /// The number of an INTEGER (signed) or Counter32, Gauge32, TimeTicks (unsigned); 0 otherwise.
        /// </summary>
        public long Num
        {
            get
            {
                if (Type != INTEGER && Type != COUNTER32 && Type != GAUGE32 && Type != TIMETICKS)
                {
                    return 0;
                }
                long number = Type == INTEGER && Octet.Length > 0 && (Octet[0] & 0x80) != 0 ? -1 : 0;
                foreach (byte b in Octet)
                {
                    number = (number << 8) | b;
                }
                return number;
            }
        }

        /// <summary>
        /// A number as its digits, an OCTET STRING as its text.
        /// </summary>
        public override string ToString()
        {
            return Type == OCTET_STRING ? Encoding.UTF8.GetString(Octet) : Num.ToString();
        }
    }

    /// <summary>
    /// The reply to a request: its status and the values of its variable bindings.
    /// </summary>
    public class SnmpData
    {
        private readonly List<SnmpValue> values;

        internal SnmpData(SnmpWrapper.OperationStatus status, List<SnmpValue> values)
        {
            OpStatus = status;
            this.values = values;
        }

        public SnmpWrapper.OperationStatus OpStatus { get; }

        /// <summary>
        /// The value of the index-th variable binding, or null.
        /// </summary>
        public SnmpValue ToValue(int index)
        {
            return index < values.Count ? values[index] : null;
        }
    }

    /// <summary>
    /// SNMP v1 GET and GETNEXT over UDP.
    /// </summary>
    public class SnmpAdaptor : ISnmpAdaptor
    {
        private const byte SEQUENCE = 0x30;
        private const byte INTEGER = 0x02;
        private const byte OCTET_STRING = 0x04;
        private const byte NULL = 0x05;
        private const byte OBJECT_IDENTIFIER = 0x06;
        private const byte GET_REQUEST = 0xA0;
        private const byte GET_NEXT_REQUEST = 0xA1;
        private const byte GET_RESPONSE = 0xA2;

        private static int requestId = new Random().Next();

        public SnmpData SendGet(SnmpTarget target, string oid)
        {
            return Send(target, GET_REQUEST, oid);
        }

        public SnmpData SendGetNext(SnmpTarget target, string oid)
        {
            return Send(target, GET_NEXT_REQUEST, oid);
        }

        private static SnmpData Send(SnmpTarget target, byte pdu, string oid)
        {
            int id = Interlocked.Increment(ref requestId) & 0x7FFFFFFF;
            byte[] request = Tlv(SEQUENCE,
                Tlv(INTEGER, Integer(0)),
                Tlv(OCTET_STRING, Encoding.ASCII.GetBytes(target.Community)),
                Tlv(pdu,
                    Tlv(INTEGER, Integer(id)),
                    Tlv(INTEGER, Integer(0)),
                    Tlv(INTEGER, Integer(0)),
                    Tlv(SEQUENCE, Tlv(SEQUENCE, Tlv(OBJECT_IDENTIFIER, Oid(oid)), Tlv(NULL)))));
            try
            {
                using (UdpClient udp = new UdpClient())
                {
                    udp.Client.ReceiveTimeout = target.Timeout;
                    udp.Connect(target.Address, target.Port);
                    for (int attempt = 0; attempt <= target.Retries; attempt++)
                    {
                        udp.Send(request, request.Length);
                        try
                        {
                            IPEndPoint from = null;
                            SnmpData reply = Parse(udp.Receive(ref from), id);
                            if (reply != null)
                            {
                                return reply;
                            }
                        }
                        catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut)
                        {
                        }
                    }
                }
                return new SnmpData(SnmpWrapper.OperationStatus.SE_TIMEOUT, new List<SnmpValue>());
            }
            catch (Exception)
            {
                // Unreachable address, refused port or an unreadable reply.
                return new SnmpData(SnmpWrapper.OperationStatus.SE_ERROR, new List<SnmpValue>());
            }
        }

        /// <summary>
        /// A GetResponse with this request id, or null for any other message.
        /// </summary>
        private static SnmpData Parse(byte[] message, int id)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(message));
            Read(reader, SEQUENCE);
            Read(reader, INTEGER);
            Read(reader, OCTET_STRING);
            if (Read(reader, GET_RESPONSE) == null || new SnmpValue(INTEGER, Read(reader, INTEGER)).Num != id)
            {
                return null;
            }
            SnmpWrapper.OperationStatus status = (SnmpWrapper.OperationStatus)new SnmpValue(INTEGER, Read(reader, INTEGER)).Num;
            Read(reader, INTEGER);
            Read(reader, SEQUENCE);
            List<SnmpValue> values = new List<SnmpValue>();
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                Read(reader, SEQUENCE);
                Read(reader, OBJECT_IDENTIFIER);
                byte type = reader.ReadByte();
                values.Add(new SnmpValue(type, reader.ReadBytes(Length(reader))));
            }
            return new SnmpData(status, values);
        }

        /// <summary>
        /// Reads a TLV of the expected type: the content of a primitive type, or nothing (the
        /// reader steps inside) for a constructed one; null when another type stands there.
        /// </summary>
        private static byte[] Read(BinaryReader reader, byte type)
        {
            if (reader.ReadByte() != type)
            {
                return null;
            }
            int length = Length(reader);
            return (type & 0x20) != 0 ? new byte[0] : reader.ReadBytes(length);
        }

        private static int Length(BinaryReader reader)
        {
            int first = reader.ReadByte();
            if (first < 0x80)
            {
                return first;
            }
            int length = 0;
            for (int i = 0; i < (first & 0x7F); i++)
            {
                length = (length << 8) | reader.ReadByte();
            }
            return length;
        }

        private static byte[] Tlv(byte type, params byte[][] contents)
        {
            byte[] content = contents.SelectMany(c => c).ToArray();
            List<byte> tlv = new List<byte> { type };
            if (content.Length < 0x80)
            {
                tlv.Add((byte)content.Length);
            }
            else
            {
                byte[] length = BitConverter.GetBytes(content.Length).Reverse().SkipWhile(b => b == 0).ToArray();
                tlv.Add((byte)(0x80 | length.Length));
                tlv.AddRange(length);
            }
            tlv.AddRange(content);
            return tlv.ToArray();
        }

        /// <summary>
        /// The shortest two's complement of a non-negative number.
        /// </summary>
        private static byte[] Integer(int value)
        {
            byte[] bytes = BitConverter.GetBytes(value).Reverse().SkipWhile(b => b == 0).ToArray();
            return bytes.Length == 0 || (bytes[0] & 0x80) != 0 ? new byte[] { 0 }.Concat(bytes).ToArray() : bytes;
        }

        /// <summary>
        /// BER of a dotted OID ("1.3.6.1..." or ".1.3.6.1..."): 40 * first + second, then each
        /// arc in base 128.
        /// </summary>
        private static byte[] Oid(string oid)
        {
            uint[] arcs = oid.Trim('.').Split('.').Select(uint.Parse).ToArray();
            List<byte> bytes = new List<byte> { (byte)(arcs[0] * 40 + arcs[1]) };
            foreach (uint arc in arcs.Skip(2))
            {
                List<byte> base128 = new List<byte> { (byte)(arc & 0x7F) };
                for (uint rest = arc >> 7; rest > 0; rest >>= 7)
                {
                    base128.Insert(0, (byte)(0x80 | (rest & 0x7F)));
                }
                bytes.AddRange(base128);
            }
            return bytes.ToArray();
        }
    }
}
