/// <summary>
/// Two byte-packed structs mirror fixed binary layouts of a date-time (7 bytes, with a 2-byte Year)
/// and a duration (3 bytes) and convert them to DateTime and TimeSpan.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
public struct PackedDateTime {
    public byte Day;
    public byte Month;
    public short Year;
    public byte Hour;
    public byte Minute;
    public byte Second;
    public System.DateTime ToDateTime() {
        // Throws ArgumentOutOfRangeException when the fields form no valid date, such as a zeroed
        // struct with Month 0.
        return new System.DateTime(Year, Month, Day, Hour, Minute, Second);
    }
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
public struct PackedTimeSpan {
    public byte Hours;
    public byte Minutes;
    public byte Seconds;
    public System.TimeSpan ToTimeSpan() {
        // Out-of-range fields carry over rather than throw; Minutes 90 yields 1:30:00.
        return new System.TimeSpan(Hours, Minutes, Seconds);
    }
}
