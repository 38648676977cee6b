using System.Runtime.InteropServices;


public class MurmurHash2
{
    // 'm' and 'r' are mixing constants generated offline.
	// They're not really 'magic', they just happen to work well.
    const uint m = 0x5bd1e995;
    const int r = 24;
 
    public MurmurHash2() { }
	
	public static uint Hash(byte[] data)
	{
	    return Hash(data, 0xc58f1a7b);
	}
 
 
    public static uint Hash(byte[] data, uint seed)
	{
		int length = data.Length;
        // Empty input hashes to 0 whatever the seed.
        if (length == 0)
            return 0;

		// Initialize the hash to a 'random' value
		uint h = seed ^ (uint)length;
 
      	// Mix 4 bytes at a time into the hash
		int currentIndex = 0;
		// Overlays the byte array as a uint array without copying. Words use the machine byte
		// order, and the loop is bounded by the byte count.
		uint[] uints = new BytetoUInt32Converter { Bytes = data }.UInts;
 
		while (length >= 4)
		{
            uint k = uints[currentIndex++];
			k *= m;
            k ^= k >> r;
			k *= m;
			
			h *= m;
			h ^= k;
            length -= 4;
		}
		
		// Handle the last few bytes of the input array
		currentIndex *= 4; // fix the length
        switch (length)
        {
        case 3: 
            h ^= (ushort)(data[currentIndex++] | data[currentIndex++] << 8);
            h ^= ((uint)data[currentIndex]) << 16;
            h *= m;
			break;
        case 2:
            h ^= (ushort)(data[currentIndex++] | data[currentIndex] << 8);
            h *= m;
            break;
        case 1:
            h ^= data[currentIndex];
            h *= m;
            break;
        default:
            break;
        }

        // Do a few final mixes of the hash to ensure the last few
        // bytes are well-incorporated.
        h ^= h >> 13;
        h *= m;
        h ^= h >> 15;
 
        return h;
    }
    
    [StructLayout(LayoutKind.Explicit)]
    private struct BytetoUInt32Converter
    {
      [FieldOffset(0)]
      public byte[] Bytes;
 
      [FieldOffset(0)]
      public uint[] UInts;
    }
}
