using System.Runtime.InteropServices;

/// <summary>
/// 16-bit header word holding a 3-bit kind and a 13-bit index.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 2)]
public struct PackedHeader
{
	public short RawValue;

	/// <summary>
	/// Lowest three bits.
	/// </summary>
	public short ReadKind()
	{
		return (short)(RawValue & 0x0007);
	}

	/// <summary>
	/// Upper thirteen bits.
	/// </summary>
	public short ReadIndex()
	{
		// Masking with 0xFFF8 drops sign extension, so raw -8 yields 8191, not -1.
		return (short)((RawValue & 0xFFF8) >> 3);
	}
}
