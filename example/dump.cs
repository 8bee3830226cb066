/*
 * Maps the start of the file named by the first argument onto the panic header and prints its
 * fields and each valid slot.
 */
#:project ../src/TranfsUpload.csproj
using System.Runtime.InteropServices;
using System.Text;
using TranfsUpload;

var bytes = File.ReadAllBytes(args[0]);
var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
var header = Marshal.PtrToStructure<ExpdbStruck.ipanic_header>(handle.AddrOfPinnedObject());
handle.Free();
Console.WriteLine($"magic 0x{header.magic:x8} version {header.version} size {header.size} datas {header.datas}");
foreach (var slot in header.data_hdr)
{
    if (slot.valid != 0)
    {
        // The name field is NUL padded, so only the text before the first NUL is printed.
        Console.WriteLine($"{Encoding.ASCII.GetString(slot.name).Split('\0')[0]} offset {slot.offset} used {slot.used}");
    }
}
