/*
 * Holds one tree node: its index and two child indices, left EMPTY until Tree fills them.
 */
namespace p2huff
{
	public class Node
	{
		public const int EMPTY = -1;
		public Node (int val)
		{
			this.val = val;
			
			children = new int[2];
			children[0] = EMPTY;
			children[1] = EMPTY;
		}
		
		public int val { get; set; }
		public int[] children { get; set; }
				
	}
}
