// Stand-in for DirectShowLib, which no package registry here serves: only the two DVD karaoke
// enums that KaraokeDataMarshaler casts to.
namespace DirectShowLib.Dvd {
	public enum DvdKaraokeAssignment {
	}

	public enum DvdKaraokeContents : short {
	}
}
