/*
 * Base for custom marshalers: MarshalManagedToNative keeps the managed object and returns an
 * unfilled CoTaskMem block of GetNativeDataSize bytes, which subclasses read back into that
 * object.
 */
using System;
using System.Runtime.InteropServices;

internal abstract class MarshalerBase : ICustomMarshaler {
	protected object managedObject;

	protected MarshalerBase(string q) {
	}

	public IntPtr MarshalManagedToNative(object q) {
		this.managedObject = q;
		return Marshal.AllocCoTaskMem(this.GetNativeDataSize());
	}

	public abstract object MarshalNativeToManaged(IntPtr q);

	public void CleanUpNativeData(IntPtr q) {
		Marshal.FreeCoTaskMem(q);
	}

	public void CleanUpManagedData(object q) {
	}

	public abstract int GetNativeDataSize();
}
