/*
 * Thrown when the expected IFF chunk tag, length or data cannot be read.
 */
using System;

namespace p2huff
{
	public class WrongChunkException : Exception
	{
		public WrongChunkException(String tag)
			: base("Wrong IFF chunk found, expecting " + tag){}
	}
}
