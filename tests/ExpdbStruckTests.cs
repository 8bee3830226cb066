/*
 * Checks the marshaled layout of the dump structures by filling a buffer where each four-byte word
 * holds its own byte offset plus one, so every field read back shows the offset it came from. Read
 * also asserts that the marshaled size equals the buffer length, which fixes both field order and
 * total size.
 */
using System;
using System.Buffers.Binary;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Xunit;

namespace TranfsUpload.Tests
{
    public class ExpdbStruckTests
    {
        /// <summary>
        /// Writes i + 1 little endian at each byte offset i; the size must be a multiple of four,
        /// or the last write throws for lack of room.
        /// </summary>
        static byte[] Bytes(int size)
        {
            var bytes = new byte[size];
            for (int i = 0; i < size; i += 4)
            {
                BinaryPrimitives.WriteUInt32LittleEndian(bytes.AsSpan(i), (uint)i + 1);
            }
            return bytes;
        }

        /// <summary>
        /// Expected values for count consecutive words starting at byte offset offset, e.g.
        /// Words(40, 2) gives 41 and 45.
        /// </summary>
        static uint[] Words(int offset, int count)
        {
            return Enumerable.Range(0, count).Select(k => (uint)(offset + 4 * k + 1)).ToArray();
        }

        static T Read<T>(byte[] bytes)
        {
            Assert.Equal(bytes.Length, Marshal.SizeOf<T>());
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return Marshal.PtrToStructure<T>(handle.AddrOfPinnedObject());
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// A slot is eight words followed by a 32 byte name, 64 bytes in all.
        /// </summary>
        static void CheckSlot(byte[] bytes, ExpdbStruck.ipanic_data_header slot, int offset)
        {
            Assert.Equal(Words(offset, 8), new[] { slot.type, slot.valid, slot.offset, slot.used, slot.total, slot.encrypt, slot.raw, slot.compact });
            Assert.Equal(bytes[(offset + 32)..(offset + 64)], slot.name);
        }

        [Fact]
        public void DbHeader()
        {
            var h = Read<ExpdbStruck.db_header>(Bytes(8));
            Assert.Equal(Words(0, 2), new[] { h.magic, h.version });
        }

        [Fact]
        public void DataSlot()
        {
            var bytes = Bytes(64);
            CheckSlot(bytes, Read<ExpdbStruck.ipanic_data_header>(bytes), 0);
        }

        [Fact]
        public void IpanicHeader()
        {
            var bytes = Bytes(4136);
            var h = Read<ExpdbStruck.ipanic_header>(bytes);
            Assert.Equal(Words(0, 8), new[] { h.magic, h.version, h.size, h.datas, h.dhblk, h.blksize, h.partsize, h.bufsize });
            // 0x21 is 33 and 0x25 is 37, so buf is one 8 byte value at offset 32, which puts the
            // slots at 40; 40 + 64 × 64 gives 4136.
            Assert.Equal(0x2500000021UL, h.buf);
            CheckSlot(bytes, h.data_hdr[63], 40 + 63 * 64);
        }

        [Fact]
        public void IpanicHeaderWithMrdump()
        {
            var bytes = Bytes(4144);
            var h = Read<ExpdbStruck.ipanic_header_1>(bytes);
            Assert.Equal(Words(0, 8), new[] { h.magic, h.version, h.size, h.datas, h.dhblk, h.blksize, h.partsize, h.bufsize });
            Assert.Equal(0x2500000021UL, h.buf);
            // exp_type at 40 and wdt_status at 44 shift the slot array to 48, hence 4144 bytes.
            Assert.Equal(41, h.exp_type);
            Assert.Equal(45u, h.wdt_status);
            CheckSlot(bytes, h.data_hdr[63], 48 + 63 * 64);
        }

        [Fact]
        public void MiniMiscData()
        {
            var bytes = Bytes(32);
            var m32 = Unsafe.ReadUnaligned<ExpdbStruck.mrdump_mini_misc_data32>(ref bytes[0]);
            Assert.Equal(Words(0, 4), new[] { m32.vaddr, m32.paddr, m32.start, m32.size });
            var m64 = Unsafe.ReadUnaligned<ExpdbStruck.mrdump_mini_misc_data64>(ref bytes[0]);
            // Each 64 bit field joins two words, e.g. vaddr 0x500000001 has low word 1 and high
            // word 5, so the fields sit at 0, 8, 16 and 24.
            Assert.Equal(new[] { 0x500000001UL, 0xD00000009UL, 0x1500000011UL, 0x1D00000019UL }, new[] { m64.vaddr, m64.paddr, m64.start, m64.size });
        }
    }
}
