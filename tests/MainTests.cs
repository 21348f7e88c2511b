using System;
using System.IO;
using Xunit;

namespace p2huff.Tests
{
	//Runs the program as it starts; kept in one class since it swaps Console.Out
	public class MainTests
	{
		//Tree words 258, 130, 67, 66, 65, 256, 257 give A=00, B=01, C=10, 130=11
		private static readonly int[] words = { 258, 130, 67, 66, 65, 256, 257 };
		private const int PREFIX = 5;

		//Writes PREFIX junk bytes, then a TXT2 chunk holding the tree (words unless given) and the stream
		private static string writeFile (byte[] stream, params int[] tree)
		{
			if (tree.Length == 0)
				tree = words;
			int streamStart = 12 + 8 + tree.Length * 4;
			byte[] body = new byte[streamStart + stream.Length];
			body[0] = 12;
			body[8] = (byte)streamStart;
			for (int i=0; i < tree.Length; i++)
				BitConverter.GetBytes(tree[i]).CopyTo(body, 20 + i * 4);
			stream.CopyTo(body, streamStart);

			MemoryStream ms = new MemoryStream();
			ms.Write(new byte[PREFIX], 0, PREFIX);
			ms.Write(new byte[] { (byte)'T', (byte)'X', (byte)'T', (byte)'2', 0, 0, 0, (byte)body.Length }, 0, 8);
			ms.Write(body, 0, body.Length);

			string file = Path.GetTempFileName();
			File.WriteAllBytes(file, ms.ToArray());
			return file;
		}

		//A new instance runs each test, so each gets its own output
		private StringWriter output = new StringWriter();

		private string run (params string[] args)
		{
			TextWriter old = Console.Out;
			Console.SetOut(output);
			try
			{
				MainClass.Main(args);
			}
			finally
			{
				Console.SetOut(old);
			}
			return output.ToString();
		}

		[Fact]
		public void usage ()
		{
			string printed = run("file");
			Assert.Contains("Usage is:", printed);
			Assert.DoesNotContain("Found", printed);
		}

		[Fact]
		public void decode ()
		{
			string file = writeFile(new byte[] { 0x1B, 0x84, 0x1B, 0x84 });
			string printed = run(file, "" + PREFIX);
			File.Delete(file);
			Assert.EndsWith("\nABC\u0082CABAABC\u0082CABA" + Environment.NewLine, printed);
		}

		[Fact]
		public void decodeShortStream ()
		{
			string file = writeFile(new byte[] { 0x1B, 0x84 });
			string printed = run(file, "" + PREFIX);
			File.Delete(file);
			Assert.EndsWith("\nABC\u0082CABA" + Environment.NewLine, printed);
		}

		[Fact]
		public void decodeDropsCodeCutOffByStreamEnd ()
		{
			//Tree words 257, 67, 66, 256, 65 give A=0, B=10, C=11; the last bit starts a B the stream cuts off
			string file = writeFile(new byte[] { 0x01 }, 257, 67, 66, 256, 65);
			string printed = run(file, "" + PREFIX);
			File.Delete(file);
			Assert.EndsWith("\nAAAAAAA" + Environment.NewLine, printed);
		}

		[Fact]
		public void pretty ()
		{
			string file = writeFile(new byte[] { 0x1B, 0x84, 0x1B, 0x84 });
			string printed = run("-pretty", file, "" + PREFIX);
			File.Delete(file);
			Assert.EndsWith("\nABC<130>\r\nCABAABC<130>\r\nCABA" + Environment.NewLine, printed);
		}

		[Fact]
		public void errors ()
		{
			string file = writeFile(new byte[] { 0x1B, 0x84, 0x1B, 0x84 });
			Assert.Throws<WrongChunkException>(() => run(file, "0"));
			File.Delete(file);
			Assert.Contains("ERROR, aborting decompression!", output.ToString());
		}
	}
}
