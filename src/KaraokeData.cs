using DirectShowLib.Dvd;

public sealed class KaraokeData {
	public byte apk;
	public bool apl;
	public bool apm;
	public DvdKaraokeAssignment apn;
	public DvdKaraokeContents[] apo;
}
