/*
 * Converts a Guid to a long: ToGuidLong reads the Guid's first eight bytes, while ToLong reads
 * eight bytes at a random offset from 0 to 7 of a newly made Guid.
 */
using System;

namespace IxsaVik.Core
{
    public static class GuidExtender
    {
        public static long ToLong(this Guid guid)
        {
            var _guid = Guid.NewGuid();
            var random = new Random();
            return BitConverter.ToInt64(_guid.ToByteArray(), random.Next(0, 8));
        }
        public static long ToGuidLong(this Guid guid)
        {
            return BitConverter.ToInt64(guid.ToByteArray(), 0);
        }

    }
}
