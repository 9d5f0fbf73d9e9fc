/*
 * Wraps a byte array in a readable memory stream and passes null through as null.
 */
namespace LanmeLia.Helpers;

public static class MediaUtils
{
	public static Stream ByteArrayToStream(byte[] data) => data == null ? null : new MemoryStream(data);
}
