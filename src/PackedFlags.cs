/*
 * Splits one byte into three fields: bit 0, bits 1 to 5, and bits 6 to 7.
 */
using System.Runtime.InteropServices;

// Helper struct representing a byte with bit-level accessors
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PackedFlags
{
    public byte Bits;

    public byte GetLowBit()
    {
        return (byte)(Bits & 1);
    }

    public byte GetMiddleBits()
    {
        // Mask 62 keeps bits 1 to 5, so 255 gives 31.
        return (byte)((Bits & 62) >> 1);
    }

    public byte GetHighBits()
    {
        // Result ranges from 0 to 3.
        return (byte)((Bits & 192) >> 6);
    }
}
