/*
 * Holds karaoke settings that KaraokeDataMarshaler fills in place from native memory.
 */
using DirectShowLib.Dvd;

public sealed class KaraokeData {
	public byte Version;
	public bool MasterOfCeremoniesInGuideVocal1;
	public bool Duet;
	public DvdKaraokeAssignment ChannelAssignment;
	public DvdKaraokeContents[] ChannelContents;
}
