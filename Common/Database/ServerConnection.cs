using System;
using ProtoBuf;

namespace Common
{
    /// <summary>
    /// The PostgreSQL server a database lives on: host, port, user and password.
    /// A new one points at the server on this machine (127.0.0.1:5432, user postgres).
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ServerConnection
    {
        [ProtoMember(1)] public string Host = "127.0.0.1";
        [ProtoMember(2)] public int Port = 5432;
        [ProtoMember(3)] public string User = "postgres";
        [ProtoMember(4)] public string Password = "dbpass";

        public override string ToString()
        {
            return $"{User}@{Host}:{Port}";
        }
    }
}
