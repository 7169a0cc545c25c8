/*
 * Copies Count consecutive Guid values from unmanaged memory at Pointer into a new managed array.
 */
using System;
using System.Runtime.InteropServices;

public struct NativeGuidArray {
    public int Count;
    public IntPtr Pointer;

    public Guid[] ReadGuids() {
        Guid[] guids = new Guid[Count];
        for(int index = 0; index < Count; index++) {
            // Each element lies index times the 16-byte Guid size past Pointer, so element 2
            // starts 32 bytes in.
            IntPtr address = new IntPtr(Pointer.ToInt64() + Marshal.SizeOf(typeof(Guid)) * index);
            guids[index] = (Guid)Marshal.PtrToStructure(address, (typeof(Guid)));
        }

        return guids;
    }
}
