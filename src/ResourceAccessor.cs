// Stand-in: the code hides which pictures these are, so each method returns a blank placeholder
// bitmap of the size of the box that shows it.
using System.Drawing;

internal static class ResourceAccessor
{
	/// <summary>The picture of AboutForm's pictureBoxMore, 62 by 62.</summary>
	internal static Bitmap GetMoreBitmap()
	{
		return new Bitmap(62, 62);
	}

	/// <summary>The picture of MainForm's AboutBox, 42 by 42.</summary>
	internal static Bitmap GetAboutBoxBitmap()
	{
		return new Bitmap(42, 42);
	}

	/// <summary>The picture of AboutForm's pictureBoxLogo, 62 by 62.</summary>
	internal static Bitmap GetLogoBitmap()
	{
		return new Bitmap(62, 62);
	}
}
