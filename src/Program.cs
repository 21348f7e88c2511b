/*
 * Command-line entry point that takes a file name, a byte offset and an optional -pretty flag. It
 * seeks to the offset, reads a TXT2 chunk, builds the Huffman tree from it, decodes the stream and
 * prints the text.
 */
using System;
using System.IO;
using p2huff.Huffman;
using p2huff.IFF;

namespace p2huff
{
	class MainClass
	{
		
		
		public static void Main (string[] args)
		{
			bool pretty = false;
			string file = null;
			uint offset = 0;
			
			Console.WriteLine("Privateer 2 Huffman Text Decompressor - By Sam Rivera");
			Console.WriteLine();
			
			if (args.Length < 2)
			{
				Console.WriteLine("Usage is: p2huff <file name> <offset> [-pretty]");
				Console.WriteLine("Example: p2huff booth.iff 7917400 -pretty");
				Console.WriteLine();
				return;
			}
			
			// argPos counts positional arguments apart from i, so -pretty may appear anywhere, and
			// positionals beyond the second are ignored.
			int argPos = 0;
			for (int i=0; i < args.Length; i++)
			{
				if (args[i].Equals("-pretty"))
				{
					pretty = true;
					continue;
				}
				
				
				switch (argPos)
				{
				case 0:
					file = args[i];
					argPos++;
					break;
				case 1:
					// uint.Parse throws on a negative or non-numeric offset; this runs before the
					// try below, so the exception goes out without the ERROR line.
					offset = uint.Parse(args[i]);
					argPos++;
					break;
				}
			}
			
			FileStream fs = null;
				
			try
			{
				fs = File.OpenRead(file);
				fs.Seek(offset, SeekOrigin.Begin);
				ChunkReader chReader = new ChunkReader(fs);
				byte[] streamBytes = chReader.read("TXT2");
				
				HuffmanChunk hChunk = new HuffmanChunk(streamBytes);
				
				Tree huffTree = new Tree(hChunk.getTreeBytes());
				
				BitStream bStream = new BitStream(hChunk.getStream());
				
				HuffDecode huffDec = new HuffDecode(huffTree);
				
				string decomp = huffDec.decStream(bStream);
				
				if (pretty)
				{
					//Output each terminal in separate lines
					for (int t=128; t < 256; t++)
					{
						// Each char from 128 to 255 becomes its number in angle brackets plus a
						// line break, so char 200 prints as <200> at the end of its line.
						decomp = decomp.Replace(""+(char)t, "<"+t+">\r\n");
					}
				}
				
				Console.WriteLine(decomp);
			}
		  	catch (Exception ex)
			{
				Console.WriteLine("ERROR, aborting decompression! Exception was: " + ex);
				// The exception is rethrown after printing, so the process still fails, and
				// finally closes the file either way.
				throw;
			}
			finally
			{
				if (fs != null) fs.Close();
			}
		}
	}
}
