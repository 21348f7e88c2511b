/*
 * Splits a TXT2 chunk body into Huffman tree node bytes and an encoded bit stream, using two
 * little-endian offsets read from the chunk's own header.
 */
using System;

namespace p2huff
{
	public class HuffmanChunk
	{
		private byte[] chunk;
		private int treeStart;
		private int streamStart;
		private int treeLength;
		private int streamLength;
		
		public HuffmanChunk(byte[] chunk)
		{
			this.chunk = chunk;

			treeStart = ((chunk[0] & 0xFF) | ((chunk[1] & 0xFF) << 8) | ((chunk[2] & 0xFF) << 16) | ((chunk[3] & 0xFF) << 24));
			streamStart = ((chunk[8] & 0xFF) | ((chunk[9] & 0xFF) << 8) | ((chunk[10] & 0xFF) << 16) | ((chunk[11] & 0xFF) << 24));
			// Example: treeStart 16 and streamStart 43 give 27, which the next step rounds down to
			// 24 so Tree receives whole 4-byte words.
			treeLength = streamStart - treeStart;

			//Adjust length for alignment (must be multiple of 4)
			treeLength = treeLength >> 2 << 2;
			
			streamLength = chunk.Length - streamStart;

		}
		
		public byte[] getTreeBytes()
		{
			// The first 8 bytes of the tree region are skipped, so treeLength must exceed 8 or the
			// tree counts as malformed.
			if (treeLength > 8)
			{
				byte[] treeBytes = new byte[treeLength-8];
				
				Array.Copy(chunk, treeStart+8, treeBytes, 0, (treeLength-8));
				
				return treeBytes;
			}
			
			throw new MalformedHuffmanTreeException();
		}
		
		public byte[] getStream()
		{
			if (streamLength > 0)
			{
				byte[] streamBytes = new byte[streamLength];

				Array.Copy(chunk, streamStart, streamBytes, 0, streamLength);
				
				return streamBytes;
			}

			throw new MalformedHuffmanTreeException();
		}

	}
}
