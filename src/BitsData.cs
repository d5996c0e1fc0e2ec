/*
 * Holds a byte array plus a separate byte count, with index 0 as the least significant byte, so
 * register-style values of 1, 2, 4, 8 or any number of bytes can be handled. Constructors fill the
 * array from integers, integer or byte arrays, or hex text. Readers turn it back into integers,
 * decimal or hex strings, single bits or bit fields. SizeInBytes, not the array length, limits the
 * bit operations, the whole-value strings and the comparisons, while the integer readers are
 * limited by the array length. Both properties are public and can be set on their own, so a caller
 * that replaces Data must keep SizeInBytes in step.
 */
namespace Intel.SSR.Common.Data {
	using System;
	public class BitsData : ICloneable {
		private int _bytesSize = 0;
		private byte[] _data;
		public byte[] Data {
			get {
				return _data;
			}
			set {
				_data = value;
			}
		}
		public int SizeInBytes {
			get {
				return _bytesSize;
			}
			set {
				_bytesSize = value;
			}
		}

		public BitsData() {
		}
		/// <summary>
		/// Hex text is parsed rightmost pair first, so "1A2B3" is padded to "01A2B3" and stored as
		/// B3 A2 01. Passing leftStringLsb true reverses this to 01 A2 B3, treating the leftmost
		/// pair as the low byte.
		/// </summary>
		public BitsData(string hexString, bool leftStringLsb) {
			byte[] arrData= HexStringToByteArray(hexString);
			if (leftStringLsb) {
				Array.Reverse(arrData);
			}
			_bytesSize = arrData.Length;
			_data = new byte[arrData.Length];
			Buffer.BlockCopy(arrData, 0, _data, 0, arrData.Length);
		}
		/// <summary>
		/// BitConverter writes in the platform's byte order, which puts the low byte first on
		/// little-endian hardware.
		/// </summary>
		public BitsData(uint data) {
			_data = BitConverter.GetBytes(data);
			_bytesSize = 4;
		}
		public BitsData(ulong data) {
			_data = BitConverter.GetBytes(data);
			_bytesSize = 8;
		}
		public BitsData(ushort data) {
			_data = BitConverter.GetBytes(data);
			_bytesSize = 2;
		}
		/// <summary>
		/// The two-byte array is kept even when size is 1, so only the low byte counts for bit
		/// operations and string output.
		/// </summary>
		public BitsData(ushort data, int size) {
			if ((size != 1) && (size != 2)) {
				throw new Exception("Size can be: 1 or 2 , BitsData()");
			}
			_data = BitConverter.GetBytes(data);
			_bytesSize = size;
		}
		public BitsData(byte data) {
			_data = new byte[1];
			_data[0] = data;
			_bytesSize = 1;
		}
		/// <summary>
		/// The bytes are copied, so later changes to the source array do not reach this instance.
		/// </summary>
		public BitsData(byte[] data, int offset, int size) {
			if ((offset + size) > data.Length) {
				throw new Exception("Incorrect offset or size! , BitsData()");
			}

			_bytesSize = size;
			_data = new byte[size];
			Buffer.BlockCopy(data, offset, _data, 0, size);
		}
		public BitsData(byte[] data) {
			_bytesSize = data.Length;
			_data = new byte[data.Length];
			Buffer.BlockCopy(data, 0, _data, 0, data.Length);
		}
		public BitsData(uint[] data) {
			_bytesSize = data.Length * 4;
			_data = new byte[_bytesSize];
			for (int d = 0;d < data.Length;d++) {
				Buffer.BlockCopy(BitConverter.GetBytes(data[d]), 0, _data, d * 4, 4);
			}
		}
		/// <summary>
		/// offset and size count uint elements, not bytes, and each element becomes four bytes.
		/// </summary>
		public BitsData(uint[] data, int offset, int size) {
			if ((offset + size) > data.Length) {
				throw new Exception("Incorrect offset or size!");
			}

			_bytesSize = size * 4;
			_data = new byte[_bytesSize];
			for (int d = offset; d < (offset + size); d++) {
				Buffer.BlockCopy(BitConverter.GetBytes(data[d]), 0, _data, (d - offset) * 4, 4);
			}
		}
		/// <summary>
		/// Shares the source's array instead of copying it, so bit changes made through either
		/// instance show in both; Clone gives a separate copy.
		/// </summary>
		public BitsData(BitsData data) {
			_bytesSize = data._bytesSize;
			_data = data.Data;
		}

		/// <summary>
		/// Takes the string two characters at a time from its end and fills result from index 0
		/// upward. A non-hex pair makes Byte.Parse throw, and that exception is rethrown. Null or
		/// empty input gives an empty array.
		/// </summary>
		private byte[] HexStringToByteArray(string str) {
			byte[] result = new byte[0];
			try {
				if ((str == String.Empty) || (str == null)) {
					return result;
				}
				if ((str.Length % 2) != 0) {
					str = "0" + str;
				}
				int index = 0;
				result = new byte[str.Length / 2];
				while (true) {
					if ((str == String.Empty) || (str == null)) {
						break;
					}
					result[index++] = Byte.Parse(str.Substring(str.Length - 2, 2),System.Globalization.NumberStyles.HexNumber);
					str = str.Remove(str.Length - 2, 2);
				}
				return result;
			} catch (Exception ex) {
				throw (ex);
			}
		}

		/// <summary>
		/// When fewer than four bytes remain, the tail is copied into a zeroed buffer, so the
		/// missing high bytes read as zero. With six bytes and startIndex 4, only bytes 4 and 5
		/// contribute.
		/// </summary>
		public uint ToUInt32(int startIndex) {
			if ((_data == null) || (_data.Length == 0)) {
				throw new Exception("Internal buffer is empty!");
			}
			if (startIndex >= _data.Length) {
				throw new Exception("StartIndex must be < than buffer length!");
			}
			if ((startIndex + 4) <= _data.Length) {
				return(BitConverter.ToUInt32(_data, startIndex));
			}
			else {
				byte[] buffer = new byte[4];
				Buffer.BlockCopy(_data, startIndex, buffer, 0, _data.Length - startIndex);
				return(BitConverter.ToUInt32(buffer, 0));
			}
		}

		/// <summary>
		/// Reads two bytes with the same zero padding as ToUInt32 and returns them widened to uint.
		/// </summary>
		public uint ToUInt16(int startIndex) {
			if ((_data == null) || (_data.Length == 0)) {
				throw new Exception("Internal buffer is empty!");
			}
			if (startIndex >= _data.Length) {
				throw new Exception("StartIndex must be < than buffer length!");
			}
			if ((startIndex + 2) <= _data.Length) {
				return (BitConverter.ToUInt16(_data, startIndex));
			}
			else {
				byte[] buffer = new byte[2];
				Buffer.BlockCopy(_data, startIndex, buffer, 0, _data.Length - startIndex);
				return (BitConverter.ToUInt16(buffer, 0));
			}		
		}

		/// <summary>
		/// Prepends each byte's decimal value with no separator, starting from the low byte, so the
		/// highest byte comes out first.
		/// </summary>
		public override string ToString() {
			string result = string.Empty;
			for (int d = 0; d < _bytesSize; d++) {
				result = string.Format("{0}", this.Data[d]) + result;
			}
			return (result);
		}

		/// <summary>
		/// These formatters read straight from the array with no padding, so the requested range
		/// must fit inside it.
		/// </summary>
		public string ToUInt16String(int startIndex) {
			return (string.Format("{0}", BitConverter.ToUInt16(_data, startIndex)));
		}

		public string ToUInt32String(int startIndex) {
			return (string.Format("{0}", BitConverter.ToUInt32(_data, startIndex)));
		}

		public string ToUInt64String(int startIndex) {
			return (string.Format("{0}", BitConverter.ToUInt64(_data, startIndex)));
		}

		public string ToUInt16StringHex(int startIndex) {
			return (string.Format("{0:x4}", BitConverter.ToUInt16(_data, startIndex)));
		}

		public string ToUInt32StringHex(int startIndex) {
			return (string.Format("{0:x8}", BitConverter.ToUInt32(_data, startIndex)));
		}

		public string ToUInt64StringHex(int startIndex) {
			return (string.Format("{0:x16}", BitConverter.ToUInt64(_data, startIndex)));
		}

		/// <summary>
		/// Writes two lowercase hex digits per byte, highest byte first, so bytes B3 A2 01 give
		/// "01a2b3". This undoes the hex constructor when leftStringLsb is false.
		/// </summary>
		public string ToHexString() {
			string result = string.Empty;
			for (int d = 0; d < _bytesSize; d++) {
				result = string.Format("{0:x2}", this.Data[d]) + result;
			}
			return (result);
		}
		public ulong ToUInt64(int startIndex) {
			if ((_data == null) || (_data.Length == 0)) {
				throw new Exception("Internal buffer is empty!");
			}
			if (startIndex >= _data.Length) {
				throw new Exception("StartIndex must be < than buffer length!");
			}
			if ((startIndex + 8) <= _data.Length) {
				return (BitConverter.ToUInt64(_data, startIndex));
			} else {
				byte[] buffer = new byte[8];
				Buffer.BlockCopy(_data, startIndex, buffer, 0, _data.Length - startIndex);
				return (BitConverter.ToUInt64(buffer, 0));
			}
		}

		/// <summary>
		/// Checks each byte on its own, so a mix such as 00 FF still returns true, and a size of
		/// zero returns true.
		/// </summary>
		public bool IsZeroOrFF() {
			for (int d = 0; d < _bytesSize; d++) {
				if ((this.Data[d] != 0xff) && (this.Data[d] != 0)) {
					return(false);
				}
			}
			return(true);
		}

		/// <summary>
		/// Uses the given count in place of SizeInBytes.
		/// </summary>
		public bool IsZeroOrFF(int sizeInBytes) {
			for (int d = 0; d < sizeInBytes; d++) {
				if ((this.Data[d] != 0xff) && (this.Data[d] != 0)) {
					return (false);
				}
			}
			return (true);
		}

		/// <summary>
		/// Bit n is bit n%8 of byte n/8, so bit 9 is mask 0x02 in byte 1.
		/// </summary>
		public void SetBitON(int bitNumber){
			if (bitNumber >= _bytesSize * 8) {
				throw new Exception(string.Format("Bit number must be less than {0} ({1})",_bytesSize * 8,"SetBitON function"));
			}
			_data[bitNumber / 8] |= ((byte)(1 << (bitNumber % 8)));
		}

		public void SetBitOFF(int bitNumber){
			if (bitNumber >= _bytesSize * 8) {
				throw new Exception(string.Format("Bit number must be less than {0} ({1})",_bytesSize * 8,"SetBitOFF function"));
			}
			_data[bitNumber / 8] &= ((byte)~(1 << (bitNumber % 8))); 
		}

		public bool IsBitON(int bitNumber){
			if (bitNumber >= _bytesSize * 8) {
				throw new Exception(string.Format("Bit number must be less than {0} ({1})",_bytesSize * 8,"IsBitON function"));
			}
			if ((_data[bitNumber / 8] & (byte)(1 << (bitNumber % 8))) != 0) {
				return (true);
			}
			return (false);
		}

		/// <summary>
		/// Copies the bits of data at the same positions, without shifting them down. SetField(4,
		/// 7, 0xF0) turns bits 4 to 7 on, while SetField(4, 7, 0x0F) turns them off.
		/// </summary>
		public void SetField(int startBit, int endBit,uint data){
			for (int numbit=startBit; numbit <= endBit; numbit++) {
				if ((data & (1 << numbit)) != 0) {
					SetBitON(numbit);
				}else {
					SetBitOFF(numbit);
				}
			}
		}

		/// <summary>
		/// Unlike SetField, the result is right-aligned: bits startBit to endBit land in bits 0
		/// upward. Bits 4 to 7 holding 1010 give 0xA.
		/// </summary>
		public uint GetField(int startBit, int endBit){
			uint returnVal = 0;
			int cnt = 0;
			for (int numbit = startBit; numbit <= endBit; numbit++) {
				if (IsBitON(numbit)) {
					returnVal |= (uint)(1 << cnt) ;
				}else {
					returnVal &= (uint)(~(1 << cnt)) ;
				}
				cnt++;
			}
			return (returnVal);
		}

		/// <summary>
		/// Compares only the first size bytes. A size larger than either operand gives false
		/// instead of an exception.
		/// </summary>
		public static bool IsEqual(BitsData a, BitsData b, int size) {
			try {
				if ((size > a.SizeInBytes) || (size > b.SizeInBytes)) {
					return (false);
				}
				int d;
				for (d = 0; d < (size); d++) {
					if (a.Data[d] != b.Data[d]) {
						return (false);
					}	
				}
				return (true);
			} catch (Exception ex) {
				throw (ex);
			}
		}

		/// <summary>
		/// Two nulls or the same instance count as equal, and the object casts keep the null tests
		/// from calling this operator again. The sizes must match, then the bytes up to that size
		/// are compared.
		/// </summary>
		public static bool operator == (BitsData a, BitsData b) {
			try {
				if (Object.ReferenceEquals(a, b)) {
					return (true);
				}
				if (((object)a == null) || ((object)b == null)) {
					return (false);
				}
				if (a.SizeInBytes != b.SizeInBytes) {
					return (false);
				}
				int d;
				for (d = 0; d < a.SizeInBytes; d++) {
					if (a.Data[d] != b.Data[d]) {
						return (false);
					}	
				}
				return (true);
			} catch (Exception ex) {
				throw (ex);
			}
		}

		public static bool operator != (BitsData a, BitsData b) {
			try {
				return !(a == b);
			} catch (Exception ex) {
				throw (ex);
			}
		}

		/// <summary>
		/// Uses the overloaded ==, which is true only when a is null.
		/// </summary>
		public static bool IsNull(BitsData a) {
			return(a == null);
		}

		/// <summary>
		/// Copies the whole array, including any bytes beyond SizeInBytes, so the clone shares
		/// nothing with this instance.
		/// </summary>
		public object Clone() {
			BitsData result = new BitsData();
			result._bytesSize = _bytesSize;
			result._data = new byte[_data.Length];
			Buffer.BlockCopy(_data, 0, result._data, 0, _data.Length);
			return (result);
		}

	}
}
