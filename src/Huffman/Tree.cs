using System;

namespace p2huff.Huffman
{
	/// <summary>
	/// Prefix-code tree stored as a flat array indexed by node number; numbers below 256 are leaves
	/// holding the output character.
	/// </summary>
	public class Tree
	{
		private const int INBITS = 32;
		
		private Node[] tree;
		public Tree (Byte[] treeNodeBytes)
		{
			if (treeNodeBytes != null && treeNodeBytes.Length > 0 && (treeNodeBytes.Length & 0x3) == 0)
			{
				//Each node is 32-bits long, so we need to convert the byte array into a 32-bit one
				//So that we know the meaning of each byte
				int[] nodeWords = new int[treeNodeBytes.Length/4];
				
				//Join bytes into 32-bits integers
				int j = 0;
				for (int i=0; i < treeNodeBytes.Length; i+=4)
				{
					// Each node word is little endian, e.g. bytes 01 02 00 00 give 0x201.
					nodeWords[j] = ((treeNodeBytes[i] & 0xFF) | ((treeNodeBytes[i+1] & 0xFF) << 8) | ((treeNodeBytes[i+2] & 0xFF) << 16) | ((treeNodeBytes[i+3] & 0xFF) << 24));
					j++;
				}
			
				// The first word is the root number and also the highest index, so the array is
				// sized to hold it.
				tree = new Node[nodeWords[0]+1];
				//Create the tree root node
				tree[nodeWords[0]] = new Node(nodeWords[0]);
				
				//Insert all remaining nodes
				for (int k=nodeWords.Length-1; k >= 1; k--)
				{
					// Nodes are inserted from the last word back to the second, and each fills the
					// first empty child slot found scanning from the highest index; changing
					// either order changes the tree shape.
					insertNode(nodeWords[k]);
				}
			}
			else
			{
				//Invalid tree
				throw new MalformedHuffmanTreeException();
			}
		}
		
		/*
		 * Inserts a node in the tree
		 */
		private void insertNode(int nodeNum)
		{
			for(int i=tree.Length-1; i >= 0; i--)
			{
				if (tree[i] != null)
				{
					for (int j=0; j < tree[i].children.Length; j++)
					{
						if (tree[i].children[j] == Node.EMPTY)
						{
							tree[i].children[j] = nodeNum;
							
							//If there is no children at the nodeNum position, create it
							if (tree[nodeNum] == null)
								tree[nodeNum] = new Node(nodeNum);

							//Node inserted, time to break
							return;
						}
					}
				}
			}
			
			// No free child slot means the word list has more nodes than the tree can hold.
			throw new MalformedHuffmanTreeException();
		}
		
		
		/// <summary>
		/// Reads bits from the most significant end and sets consumed to the number of bits used to
		/// reach a leaf.
		/// </summary>
		public char decode(uint bits, ref int consumed)
		{
			if (tree != null && tree.Length > 0)
			{
				int pos = tree.Length-1;
				for (int i=0; i < INBITS; i++)
				{
					if (pos < 256)
					{
						//Terminal value found
						consumed = i;
						
						return (char) pos;
					}
					
					//Get the MSB of the bits param
					uint msb = (bits >> (INBITS-1)) & 0x1;
					
					//Shift left the MSB so that the next time we get the MSB+1 bit
					bits = bits << 1;
					
					//Get the next node from the tree
					pos = tree[pos].children[msb];
				}
			}

			// Reached when no leaf is found within 32 bits or the tree is empty.
			throw new MalformedHuffmanTreeException();
		}
	}
}
