using System.Runtime.InteropServices;

namespace TranfsUpload
{
    public class ExpdbStruck
    {
        /* Define the size of structure body */
        public struct db_header
        {
            public uint magic;		/* IPANIC_DB_MAGIC */
            public uint version;		/* IPANIC_DB_VERSION */
        }

        /* Define for data slot */

        public struct ipanic_data_header
        {
            public uint type;		    /* IPANIC_XXX_XXX */
            public uint valid;		    /* data valid */
            public uint offset;		    /* data offset */
            public uint used;		    /* used bytes */
            public uint total;		    /* total bytes */
            public uint encrypt;		    /* encrypt? 1-en 0-no */
            public uint raw;		    /* raw data? 1-raw 0-no */
            public uint compact;		    /* Compact mode */
            /// <summary>
            /// Each slot marshals to 64 bytes: eight uints (32) plus this 32-byte inline name.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray,SizeConst = 32)]
            public byte[] name;                     /* name */
        };


        /* Define for expdb main structure */
        public struct ipanic_header
        {
            public uint magic;		    /* IPANIC_HDR_MAGIC */
            public uint version;		    /* IPANIC_HDR_VERSION */
            public uint size;		    /* size of header struct */
            public uint datas;		    /* count of data slot */
            public uint dhblk;		    /* block number of data header */
            public uint blksize;		    /* block size in bytes */
            public uint partsize;		    /* part size in bytes */
            public uint bufsize;		    /* data buffer size in bytes */
            /// <summary>
            /// Sits at offset 32, already 8-byte aligned, so no padding precedes it.
            /// </summary>
            public ulong buf;                    /* phys address of expdb data buffer */
            /// <summary>
            /// Inline array of 64 slots at 64 bytes each, 4096 bytes. With the 40-byte fixed part
            /// ahead of it, the struct marshals to 4136 bytes. Reordering fields shifts every
            /// marshalled offset.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray,SizeConst = 64)]
            public ipanic_data_header[] data_hdr;//data header slot
        };

        /* Define for expdb main structure
         * with mrdump support
         */
        public struct ipanic_header_1
        {
            public uint magic;            /* IPANIC_HDR_MAGIC */
            public uint version;		    /* IPANIC_HDR_VERSION_1 */
            public uint size;		    /* size of header struct */
            public uint datas;		    /* count of data slot */
            public uint dhblk;		    /* block number of data header */
            public uint blksize;		    /* block size in bytes */
            public uint partsize;		    /* part size in bytes */
            public uint bufsize;		    /* data buffer size in bytes */
            public ulong buf;                    /* phys address of expdb data buffer */
            /// <summary>
            /// Default sequential packing puts three padding bytes after this byte. That places
            /// wdt_status at offset 44 and data_hdr at 48, so the struct marshals to 4144 bytes.
            /// </summary>
            public byte exp_type;		    /* exception type rebooting from */
            public uint wdt_status;		    /* watchdog status */
            [MarshalAs(UnmanagedType.ByValArray,SizeConst = 64)]
            public ipanic_data_header[] data_hdr;//data header slot
        }

        /* mini-rdump misc data */
        public ref struct mrdump_mini_misc_data32
        {
            public uint vaddr;
            public uint paddr;
            public uint start;
            public uint size;
        }
        /// <summary>
        /// Same fields as the 32-bit form widened to ulong, 32 bytes instead of 16.
        /// </summary>
        public ref struct mrdump_mini_misc_data64
        {
            public ulong vaddr;
            public ulong paddr;
            public ulong start;
            public ulong size;
        }
    }


}
