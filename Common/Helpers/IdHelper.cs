using System;
using System.Collections.Generic;

namespace Common
{
    public static class IdHelper
    {
        /// <summary>A new random id (never 0), taken from a new GUID.</summary>
        public static int GenerateUniqueId()
        {
            while (true)
            {
                var id = BitConverter.ToInt32(Guid.NewGuid().ToByteArray(), 0);
                if (id != 0) return id;
            }
        }

        /// <summary>The id that a GUID stands for (its first four bytes, as GenerateUniqueId takes them): the same GUID gives the same id.</summary>
        public static int ToInt(Guid guid)
        {
            return BitConverter.ToInt32(guid.ToByteArray(), 0);
        }

        /// <summary>The smallest positive id that none of the given ids takes.</summary>
        public static int GenerateUniqueShortId(this ICollection<int> usedIds)
        {
            var id = 1;
            while (usedIds.Contains(id)) id++;
            return id;
        }
    }
}
