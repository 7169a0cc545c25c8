using System.Runtime.InteropServices;

/// <summary>
/// 16-bit status word holding a 12-bit offset, a 2-bit mode and two flags.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 2)]
public struct PackedStatus
{
	/// <summary>
	/// A negative RawBits has bit 15 set.
	/// </summary>
	public short RawBits;

	/// <summary>
	/// Lowest twelve bits.
	/// </summary>
	public short ReadOffset()
	{
		return (short)(RawBits & 0x0FFF);
	}

	/// <summary>
	/// Bits 12 and 13.
	/// </summary>
	public short ReadMode()
	{
		return (short)((RawBits & 0x3000) >> 12);
	}

	/// <summary>
	/// Bit 14.
	/// </summary>
	public short ReadFlag()
	{
		return (short)((RawBits & 0x4000) >> 14);
	}

	/// <summary>
	/// Bit 15.
	/// </summary>
	public short ReadHighFlag()
	{
		// Masking first clears the sign-extended bits, so a negative word reads as 1 rather than
		// -1.
		return (short)((RawBits & 0x8000) >> 15);
	}
}
