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

        /// <summary>The same server as the same user: host (any case), port, user and password alike.</summary>
        public override bool Equals(object obj)
        {
            return obj is ServerConnection other && string.Equals(Host, other.Host, StringComparison.OrdinalIgnoreCase)
                && Port == other.Port && User == other.User && Password == other.Password;
        }

        public override int GetHashCode()
        {
            return (Host?.ToLowerInvariant().GetHashCode() ?? 0) ^ Port ^ (User?.GetHashCode() ?? 0);
        }

        public override string ToString()
        {
            return $"{User}@{Host}:{Port}";
        }
    }
}
