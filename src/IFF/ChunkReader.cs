using System;
using System.IO;

namespace p2huff.IFF
{
	public class ChunkReader
	{
		
		private FileStream fs;

		public ChunkReader (FileStream fs)
		{
			this.fs = fs;	
		}
		public byte[] read(String tag)
		{
			byte[] tmp = new byte[4];
			
			// The tag is checked against the literal "TXT2"; the argument is only used in
			// messages.
			if (fs.Read(tmp, 0, tmp.Length) == tmp.Length && tmp[0] == 'T' && tmp[1] == 'X' && tmp[2] == 'T' && tmp[3] == '2')
			{
				//The IFF format is stored as big endian, so the length bytes are joined in reverse order
				if (fs.Read(tmp, 0, tmp.Length) == tmp.Length)
				{
					// IFF lengths are big endian, e.g. 00 00 01 00 gives 256.
					int length = ((tmp[3] & 0xFF) | ((tmp[2] & 0xFF) << 8) | ((tmp[1] & 0xFF) << 16) | ((tmp[0] & 0xFF) << 24));
					Console.WriteLine("Found " + tag + " chunk with length " + length);
					
					byte[] streamBytes = new byte[length];
					// A single Read call must return the whole chunk, otherwise it counts as a
					// wrong chunk.
					if (fs.Read(streamBytes, 0, length) == length)
					{
						//Found chunk
						return streamBytes;
					}
				}				
			}
			
			throw new WrongChunkException(tag);
		}
	}
}
