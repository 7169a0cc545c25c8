/*
 * Checks the packed helper types against hand-built values. It covers bit fields read from one
 * integer, date and time fields turned into DateTime and TimeSpan, and a native block of GUIDs
 * read back in order. It also checks that KaraokeDataMarshaler reads each karaoke field from its
 * byte offset in a block it allocated itself.
 */
using System;
using System.Runtime.InteropServices;
using DirectShowLib.Dvd;
using Xunit;

public class PackedTests {
	[Fact]
	public void PackedWordsSplitIntoTheirFields() {
		// 0xEB is 11101011 in binary; the expected 1, 21 and 3 match bit 0, bits 1 to 5 and bits 6
		// to 7.
		PackedFlags flags = new PackedFlags { Bits = 0xEB };
		Assert.Equal(1, flags.GetLowBit());
		Assert.Equal(21, flags.GetMiddleBits());
		Assert.Equal(3, flags.GetHighBits());
		// -8 has its low three bits clear and every higher bit set, which fits a kind of 0 with
		// 8191, thirteen set bits, just above it.
		PackedHeader header = new PackedHeader { RawValue = -8 };
		Assert.Equal(0, header.ReadKind());
		Assert.Equal(8191, header.ReadIndex());
		// 0xD5AB exceeds short.MaxValue, so unchecked is needed to store it as a negative short.
		PackedStatus status = new PackedStatus { RawBits = unchecked((short)0xD5AB) };
		Assert.Equal(0x5AB, status.ReadOffset());
		Assert.Equal(1, status.ReadMode());
		Assert.Equal(1, status.ReadFlag());
		Assert.Equal(1, status.ReadHighFlag());
	}

	[Fact]
	public void PackedDateAndTimeConvert() {
		PackedDateTime dateTime = new PackedDateTime { Day = 15, Month = 3, Year = 2012, Hour = 8, Minute = 30, Second = 45 };
		Assert.Equal(new DateTime(2012, 3, 15, 8, 30, 45), dateTime.ToDateTime());
		Assert.Equal(new TimeSpan(1, 2, 3), new PackedTimeSpan { Hours = 1, Minutes = 2, Seconds = 3 }.ToTimeSpan());
		// Day 0 is not a valid DateTime day, so the conversion is expected to throw.
		dateTime.Day = 0;
		Assert.Throws<ArgumentOutOfRangeException>(() => dateTime.ToDateTime());
	}

	[Fact]
	public void NativeGuidArrayReadsEachGuidInOrder() {
		Guid[] guids = new Guid[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
		IntPtr pointer = Marshal.AllocCoTaskMem(16 * guids.Length);
		try {
			for(int i = 0; i < guids.Length; i++) {
				// Each Guid takes 16 bytes, so the i-th one is written at pointer + 16 * i.
				Marshal.StructureToPtr(guids[i], new IntPtr(pointer.ToInt64() + 16 * i), false);
			}
			Assert.Equal(guids, new NativeGuidArray { Count = 3, Pointer = pointer }.ReadGuids());
		} finally {
			Marshal.FreeCoTaskMem(pointer);
		}
		// A zero count must give an empty array, even with a null pointer.
		Assert.Empty(new NativeGuidArray { Count = 0, Pointer = IntPtr.Zero }.ReadGuids());
	}

	[Fact]
	public void KaraokeDataMarshalerReadsEachFieldFromItsOffset() {
		ICustomMarshaler marshaler = KaraokeDataMarshaler.Create(string.Empty);
		KaraokeData data = new KaraokeData();
		// The block's size comes from GetNativeDataSize and must cover the 32 bytes written below;
		// data is kept as the object to fill.
		IntPtr native = marshaler.MarshalManagedToNative(data);
		try {
			// On a little-endian machine the byte at offset 0 is 0x07, so the 0x7F filler above it
			// checks that Version reads only one byte.
			Marshal.WriteInt32(native, 0, 0x7F7F7F07);
			Marshal.WriteInt32(native, 4, 0);
			Marshal.WriteInt32(native, 8, 1);
			Marshal.WriteInt32(native, 12, 5);
			for(int i = 0; i < 8; i++) {
				Marshal.WriteInt16(native, 16 + 2 * i, (short)(100 + i));
			}
			// The marshaler returns null and fills the KaraokeData passed to
			// MarshalManagedToNative, which is checked after the block is freed.
			Assert.Null(marshaler.MarshalNativeToManaged(native));
		} finally {
			marshaler.CleanUpNativeData(native);
		}
		Assert.Equal(7, data.Version);
		Assert.False(data.MasterOfCeremoniesInGuideVocal1);
		Assert.True(data.Duet);
		Assert.Equal((DvdKaraokeAssignment)5, data.ChannelAssignment);
		for(int i = 0; i < 8; i++) {
			Assert.Equal((DvdKaraokeContents)(100 + i), data.ChannelContents[i]);
		}
	}
}
