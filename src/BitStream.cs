using System;

namespace p2huff
{
	public class BitStream
	{
		private byte[] stream;
		private int bitPtr;
		private int available;
		public BitStream (byte[] stream)
		{
			if (stream == null)
				throw new NullReferenceException("Bitstream cannot be null!");
			
			this.stream = stream;
			this.bitPtr = 0;
			
			//Calculate number of available bits
			this.available = stream.Length * 8;
		}
		
		/// <summary>
		/// numBits is clamped to the bits still available and returned; the result is
		/// right-aligned.
		/// </summary>
		public uint popBits(ref int numBits)
		{
			uint bits = 0;
			
			if (numBits > available)
				numBits = available;
			
			//Calculate offset from stream and overlap
			int index = bitPtr >> 3;
			int overlap = bitPtr & 0x7;
			
			//Merge 4 bytes starting from index so that we get a 32-bit representation of those bytes
			for (int i=index; i < index + 4; i++)
			{
				byte b = 0;
				// Bytes past the end are read as zeros.
				if (i < stream.Length)
				{
					b = stream[i];
				}
				
				bits = bits << 8;
				bits = bits | (uint)(b & 0xFF);
			}
			
			//Apply overlap
			bits = bits << overlap;
			
			//Fill the low overlap bits from the fifth byte
			if (index + 4 < stream.Length)
				bits = bits | (uint)(stream[index + 4] >> (8 - overlap));
			
			//Apply mask (remove not wanted bits)
			bits = bits >> (32 - numBits);
			
			//Update
			bitPtr+=numBits;
			available-=numBits;
			
			return bits;
		}
	}
}
