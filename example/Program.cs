namespace Intel.SSR.Common.Data.Example {
	using System;
	public class Program {
		public static int Main(string[] args) {
			if (args.Length == 0) {
				Console.WriteLine("usage: dotnet run --project example -- <hex text>");
				return (1);
			}
			// The leftmost hex pair is the highest byte, as the constructor gives it with false.
			BitsData bits = new BitsData(args[0], false);
			Console.WriteLine("hex: {0}", bits.ToHexString());
			Console.WriteLine("size in bytes: {0}", bits.SizeInBytes);
			Console.WriteLine("uint32 at byte 0: {0}", bits.ToUInt32(0));
			Console.WriteLine("blank (all 00 or FF): {0}", bits.IsZeroOrFF());
			Console.WriteLine("bits 4..7: {0}", bits.GetField(4, 7));
			bits.SetBitON(0);
			Console.WriteLine("hex after bit 0 on: {0}", bits.ToHexString());
			return (0);
		}
	}
}
