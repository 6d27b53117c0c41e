/*
 * Caller-facing options holding a local user id and an index, converted into the internal struct
 * below.
 */
using System;

namespace Epic.OnlineServices.TitleStorage
{
    public struct CopyFileMetadataAtIndexOptions
    {
        public ProductUserId LocalUserId { get; set; }

        public uint Index { get; set; }
    }
}
