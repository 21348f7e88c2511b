using System.Text;

namespace p2huff.Huffman
{
	public class HuffDecode
	{
		private Tree tree;
		
		public HuffDecode(Tree tree)
		{
			if (tree == null)
				throw new MalformedHuffmanTreeException();
			
			this.tree = tree;
		}
		
		public string decStream(BitStream stream)
		{
			StringBuilder sb = new StringBuilder(1024*200);
			
			
			// The decoder keeps a 32-bit window left-aligned in bits; ptr counts how many of those
			// bits are real.
			int ptr = 32;
			uint bits = stream.popBits(ref ptr);
			//ptr now holds the number of bits actually read
			//A short read is right-aligned, so move it to the top of the window
			bits = bits << (32 - ptr);
			
			while(ptr > 0)
			{
				int consumed = 0;
				char character = tree.decode(bits, ref consumed);
				
				//A code that runs past the real bits was read partly from padding, so it is dropped
				if (consumed > 0 && consumed <= ptr)
				{
					sb.Append(character);
					
					//Prepare for next decode
					bits = bits << consumed;
					
					//Update the ptr position
					ptr = ptr - consumed;
					
					//Get the next 'consumed' number of bits from the stream
					int nextConsumedCount = consumed;
					
					uint nextConsumed = stream.popBits(ref nextConsumedCount);
					 
					//The count could be different if there is no available bits left
					ptr = ptr + nextConsumedCount;
					
					//If we got less bits than what we asked for, we need to shift
					//the total amout consumed such as to leave a sufficient # of zeros padded
					if (nextConsumedCount < consumed)
					{
						// A short refill is shifted so its bits stay directly under the remaining
						// ones, with zeros filling the bottom of the window.
						nextConsumed = nextConsumed << (consumed - nextConsumedCount);
					}
					
					//Update
					bits = bits | nextConsumed;
					
				}
				else
				{
					// consumed is zero only if the root itself is a leaf, and a code past the real bits
					// ends the text too, so stop rather than loop forever.
					break;
				}
			}
			
			return sb.ToString();
		}
	}
}
