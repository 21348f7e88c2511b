using Xunit;
using p2huff.Huffman;

namespace p2huff.Tests
{
	public class RuleTests
	{
		[Fact]
		public void popBitsClampsAndReadsPastEndAsZeros ()
		{
			BitStream stream = new BitStream(new byte[] { 0xAB, 0xCD });
			int numBits = 12;
			Assert.Equal(0xABCu, stream.popBits(ref numBits));
			numBits = 8;
			Assert.Equal(0xDu, stream.popBits(ref numBits));
			Assert.Equal(4, numBits);
		}

		[Fact]
		public void malformedInputThrows ()
		{
			//Tree words must be 4 bytes each
			Assert.Throws<MalformedHuffmanTreeException>(() => new Tree(new byte[6]));

			//A stream offset at the end of the body leaves an empty stream
			byte[] body = new byte[20];
			body[8] = 20;
			Assert.Throws<MalformedHuffmanTreeException>(() => new HuffmanChunk(body).getStream());
		}
	}
}
