/*
 * Signals inconsistent Huffman tree or stream data, with a fixed message.
 */
using System;

namespace p2huff
{
	public class MalformedHuffmanTreeException : Exception
	{
		public MalformedHuffmanTreeException()
			: base("The huffman tree is inconsistent or corrupted") {}

	}
}
