/*
 * xUnit tests pin down how BitsData stores, reads, prints, compares and edits bytes, each test
 * building its own instances so no state passes between them. Hex text with false puts the
 * rightmost pair at index 0, number constructors match BitConverter output, and integer and text
 * reads treat the byte at the start index as least significant. Several tests expect exactly
 * Exception, and Assert.Throws matches the exact type, so a derived exception type would fail
 * them.
 */
namespace Intel.SSR.Common.Data.Tests {
	using System;
	using Xunit;
	public class BitsDataTests {
		[Fact]
		public void HexTextPutsRightmostPairAtIndexZero() {
			// With false the pairs are reversed, so 3C lands at index 0; with true the text order
			// is kept.
			BitsData bits = new BitsData("1A2B3C", false);
			Assert.Equal(new byte[] { 0x3C, 0x2B, 0x1A }, bits.Data);
			Assert.Equal(3, bits.SizeInBytes);
			Assert.Equal(new byte[] { 0x1A, 0x2B, 0x3C }, new BitsData("1A2B3C", true).Data);
		}

		[Fact]
		public void HexTextPadsOddLengthAndTakesEmpty() {
			// Pairs are taken from the right end, so the odd leading digit 1 becomes the highest
			// byte 0x01.
			Assert.Equal(new byte[] { 0xB3, 0xA2, 0x01 }, new BitsData("1A2B3", false).Data);
			BitsData empty = new BitsData("", false);
			Assert.Empty(empty.Data);
			Assert.Equal(0, empty.SizeInBytes);
		}

		[Fact]
		public void NumbersAndArraysGiveBitConverterBytes() {
			Assert.Equal(BitConverter.GetBytes(0x12345678u), new BitsData(0x12345678u).Data);
			Assert.Equal(4, new BitsData(0x12345678u).SizeInBytes);
			Assert.Equal(BitConverter.GetBytes(0x0102030405060708ul), new BitsData(0x0102030405060708ul).Data);
			Assert.Equal(8, new BitsData(0x0102030405060708ul).SizeInBytes);
			Assert.Equal(BitConverter.GetBytes((ushort)0x1234), new BitsData((ushort)0x1234).Data);
			Assert.Equal(2, new BitsData((ushort)0x1234).SizeInBytes);
			// A byte count keeps only the low bytes, here 0x34 of 0x1234.
			BitsData oneOfShort = new BitsData((ushort)0x1234, 1);
			Assert.Equal(1, oneOfShort.SizeInBytes);
			Assert.Equal(0x34, oneOfShort.Data[0]);
			Assert.Equal(new byte[] { 0xAB }, new BitsData((byte)0xAB).Data);
			Assert.Equal(1, new BitsData((byte)0xAB).SizeInBytes);
			Assert.Equal(new byte[] { 1, 2, 3 }, new BitsData(new byte[] { 1, 2, 3 }).Data);
			// Start 1 and count 2 copy the array's second and third bytes.
			BitsData part = new BitsData(new byte[] { 1, 2, 3, 4 }, 1, 2);
			Assert.Equal(new byte[] { 2, 3 }, part.Data);
			Assert.Equal(2, part.SizeInBytes);
			uint[] words = new uint[] { 0x11223344u, 0x55667788u };
			BitsData all = new BitsData(words);
			Assert.Equal(8, all.SizeInBytes);
			Assert.Equal(0x55667788u, all.ToUInt32(4));
			// For a uint array, start and count are in words, so start 1, count 1 takes the second
			// word as 4 bytes.
			BitsData second = new BitsData(words, 1, 1);
			Assert.Equal(BitConverter.GetBytes(0x55667788u), second.Data);
			Assert.Equal(4, second.SizeInBytes);
		}

		[Fact]
		public void ConstructorsRejectBadSizeAndRange() {
			Assert.Throws<FormatException>(() => new BitsData("1G", false));
			// Size 3 exceeds a ushort's 2 bytes, and both ranges run past the end of their arrays.
			Assert.Throws<Exception>(() => new BitsData((ushort)1, 3));
			Assert.Throws<Exception>(() => new BitsData(new byte[] { 1, 2, 3 }, 2, 2));
			Assert.Throws<Exception>(() => new BitsData(new uint[] { 1, 2 }, 1, 2));
		}

		[Fact]
		public void CopySharesBytesWhileCloneIsIndependent() {
			// The copy constructor shares the byte array, so a bit set through copy shows in
			// original, while Clone gets its own bytes.
			BitsData original = new BitsData((ushort)0);
			BitsData copy = new BitsData(original);
			BitsData clone = (BitsData)original.Clone();
			copy.SetBitON(3);
			Assert.True(original.IsBitON(3));
			Assert.False(clone.IsBitON(3));
			Assert.Equal(2, clone.SizeInBytes);
		}

		[Fact]
		public void IntegersReadMissingHighBytesAsZero() {
			BitsData bits = new BitsData(new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06 });
			Assert.Equal(0x0201u, bits.ToUInt16(0));
			Assert.Equal(0x04030201u, bits.ToUInt32(0));
			// Only bytes 05 and 06 remain after index 4, and missing high bytes read as zero,
			// giving 0x0605.
			Assert.Equal(0x0605u, bits.ToUInt32(4));
			Assert.Equal(0x06u, bits.ToUInt16(5));
			Assert.Equal(0x060504030201ul, bits.ToUInt64(0));
			Assert.Equal(0x0102030405060708ul, new BitsData(0x0102030405060708ul).ToUInt64(0));
		}

		[Fact]
		public void ReadsRejectEmptyBufferAndStartPastEnd() {
			// Reads throw on an empty buffer, including one from the parameterless constructor,
			// and when the start is at or past the size.
			BitsData empty = new BitsData(new byte[0]);
			Assert.Throws<Exception>(() => empty.ToUInt16(0));
			Assert.Throws<Exception>(() => empty.ToUInt32(0));
			Assert.Throws<Exception>(() => new BitsData().ToUInt64(0));
			BitsData bits = new BitsData(new byte[] { 1, 2 });
			Assert.Throws<Exception>(() => bits.ToUInt16(2));
			Assert.Throws<Exception>(() => bits.ToUInt32(2));
			Assert.Throws<Exception>(() => bits.ToUInt64(3));
		}

		[Fact]
		public void TextPrintsHighestIndexFirst() {
			BitsData bits = new BitsData("0102030405060708", false);
			// ToString prints each byte without zero padding from the highest index, so 01 to 08
			// give 12345678; ToHexString keeps two digits.
			Assert.Equal("12345678", bits.ToString());
			Assert.Equal("0102030405060708", bits.ToHexString());
			// ToUInt16String(0) reads 0x0708, which is 1800.
			Assert.Equal("1800", bits.ToUInt16String(0));
			Assert.Equal("84281096", bits.ToUInt32String(0));
			Assert.Equal("72623859790382856", bits.ToUInt64String(0));
			Assert.Equal("0708", bits.ToUInt16StringHex(0));
			Assert.Equal("05060708", bits.ToUInt32StringHex(0));
			Assert.Equal("0102030405060708", bits.ToUInt64StringHex(0));
		}

		[Fact]
		public void BlankCheckTakesOnlyZeroAndFF() {
			Assert.True(new BitsData("FF00FF", false).IsZeroOrFF());
			Assert.False(new BitsData("FF01FF", false).IsZeroOrFF());
			BitsData bits = new BitsData("7F00FF", false);
			// A count of 2 checks only FF and 00 at indexes 0 and 1; a count of 3 also takes 7F.
			Assert.True(bits.IsZeroOrFF(2));
			Assert.False(bits.IsZeroOrFF(3));
		}

		[Fact]
		public void SingleBitsSetClearAndRead() {
			BitsData bits = new BitsData((ushort)0);
			bits.SetBitON(10);
			// Bit 10 is bit 2 of byte 1 (10 = 8 + 2), so byte 1 becomes 0x04; bit 16 is past two
			// bytes.
			Assert.Equal(0x04, bits.Data[1]);
			Assert.True(bits.IsBitON(10));
			Assert.False(bits.IsBitON(9));
			bits.SetBitOFF(10);
			Assert.False(bits.IsBitON(10));
			Assert.Throws<Exception>(() => bits.SetBitON(16));
			Assert.Throws<Exception>(() => bits.SetBitOFF(16));
			Assert.Throws<Exception>(() => bits.IsBitON(16));
		}

		[Fact]
		public void FieldsGetRightAlignedAndSetFromSamePosition() {
			BitsData bits = new BitsData((byte)0xA5);
			// GetField shifts the field down, while SetField takes the value at the field's own
			// position, so 0x30 replaces the high nibble.
			Assert.Equal(0xAu, bits.GetField(4, 7));
			Assert.Equal(0x5u, bits.GetField(0, 3));
			bits.SetField(4, 7, 0x30);
			Assert.Equal(0x35, bits.Data[0]);
		}

		[Fact]
		public void CompareTakesBytesAndSize() {
			BitsData a = new BitsData("1234", false);
			BitsData b = new BitsData("1234", false);
			BitsData longer = new BitsData("FF1234", false);
			Assert.True(a == b);
			Assert.False(a != b);
			Assert.False(a == longer);
			Assert.False(a == new BitsData("1235", false));
			// IsEqual compares only the first n bytes; at 3 the longer value has FF where a has no
			// byte.
			Assert.True(BitsData.IsEqual(a, longer, 2));
			Assert.False(BitsData.IsEqual(a, longer, 3));
			Assert.False(BitsData.IsEqual(a, new BitsData("1334", false), 2));
			Assert.True(BitsData.IsNull(null));
			Assert.False(BitsData.IsNull(a));
		}
	}
}
