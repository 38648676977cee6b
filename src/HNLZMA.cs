using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

public class HNLZMA
{
	/// <summary>
	/// Unpacks LZMA data (5 property bytes, the unpacked size as 8 little-endian bytes, then the
	/// stream) into the file dst. Returns 0 on success, 1 when the data cannot be unpacked.
	/// </summary>
	public static int DecodeBytes(byte[] data, string dst)
	{
		const int HEADER_SIZE = 13;
		if (data == null || data.Length < HEADER_SIZE)
		{
			return 1;
		}
		try
		{
			byte[] properties = new byte[5];
			Array.Copy(data, properties, properties.Length);
			long size = BitConverter.ToInt64(data, properties.Length);
			using (MemoryStream input = new MemoryStream(data, HEADER_SIZE, data.Length - HEADER_SIZE))
			using (LzmaStream lzma = new LzmaStream(properties, input, data.Length - HEADER_SIZE, size))
			using (FileStream output = File.Create(dst))
			{
				lzma.CopyTo(output);
			}
			return 0;
		}
		catch (Exception e)
		{
			HNDebug.LogError(string.Format("[HNLZMA] decode to {0} failed: {1}", dst, e.Message));
			return 1;
		}
	}
}
