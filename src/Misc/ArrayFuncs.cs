/*
 * Byte-array helpers that fill, copy, duplicate, join and compare ranges with plain index loops.
 * The shorter overloads forward to the fullest one, with a start index of 0 and a length taken
 * from an array. No method checks bounds first, so a range past either array's end throws
 * IndexOutOfRangeException. The comparison is the exception, because it turns that error into
 * false.
 */
namespace P3Tools.Misc {
	/// <summary>
	/// Description of ArrayFuncs.
	/// </summary>
	public class ArrayFuncs {
		private ArrayFuncs()
		{
		}

		public static void FillArrayWithByte(ref byte[] p_ArrayToFill, byte p_FillByte) {
			FillArrayWithByte(ref p_ArrayToFill, 0, p_ArrayToFill.Length, p_FillByte);
		}

		public static void FillArrayWithByte(ref byte[] p_ArrayToFill, int p_Length, byte p_FillByte) {
			FillArrayWithByte(ref p_ArrayToFill, 0, p_Length, p_FillByte);
		}

		public static void FillArrayWithByte(ref byte[] p_ArrayToFill, int p_StartIdx, int p_Length, byte p_FillByte) {
			for (int idx = 0; idx < p_Length; idx++)
				p_ArrayToFill[idx + p_StartIdx] = p_FillByte;
		}

		public static void CopyArrayBytes(byte[] p_Src, ref byte[] p_Dest)
		{
			// Copies p_Src.Length bytes, so p_Dest must be at least as long as p_Src.
			for (int idx = 0; idx < p_Src.Length; idx++)
				p_Dest[idx] = p_Src[idx];
		}

		public static void CopyArrayBytes(byte[] p_Src, ref byte[] p_Dest, int p_StartIdx, int p_Length)
		{
			// The same start index applies to both arrays, so the byte at position k goes to
			// position k.
			for (int idx = 0; idx < p_Length; idx++)
				p_Dest[idx + p_StartIdx] = p_Src[idx + p_StartIdx];
		}

		public static void CopyArrayBytes(byte[] p_Src, int p_SrcStartIdx, ref byte[] p_Dest, int p_DestStartIdx, int p_Length)
		{
			for (int idx = 0; idx < p_Length; idx++)
				p_Dest[idx + p_DestStartIdx] = p_Src[idx + p_SrcStartIdx];
		}


		/// <summary>
		/// Returns a new array, so changes to the copy leave p_Src unchanged.
		/// </summary>
		public static byte[] DuplicateArrayBytes(byte[] p_Src) {
			return DuplicateArrayBytes(p_Src, 0, p_Src.Length);
		}

		public static byte[] DuplicateArrayBytes(byte[] p_Src, int p_Length) {
			return DuplicateArrayBytes(p_Src, 0, p_Length);
		}

		public static byte[] DuplicateArrayBytes(byte[] p_Src, int p_SrcStartIdx, int p_Length) {
			byte[] tempArray = new byte[p_Length];

			for (int idx = 0; idx < p_Length; idx++)
				tempArray[idx] = p_Src[idx + p_SrcStartIdx];

			return tempArray;
		}


		public static byte[] BuildByteArray(params byte[] p_Bytes) {
			// Returns the params array itself. A call with loose bytes gets a fresh array, while a
			// call with an existing array gets that same reference back.
			return p_Bytes;
		}
		public static byte[] ConcatByteArrays(params byte[][] p_Arrays) {
			int totLength = 0;

			foreach (byte[] element in p_Arrays)
				totLength += element.Length;

			byte[] tempArray = new byte[totLength];

			int curIdx = 0;
			foreach (byte[] element in p_Arrays)
				foreach (byte element_2 in element)
					tempArray[curIdx++] = element_2;

			return tempArray;
		}

		public static bool ArrayBytesAreEqual(byte[] p_Src, byte[] p_Dest) {
			// Compares p_Dest.Length bytes. Src {1,2,3} and dest {1,2} are equal, while src {1,2}
			// and dest {1,2,3} read past the end of src and give false.
			return ArrayBytesAreEqual(p_Src, p_Dest, 0, p_Dest.Length);
		}

		public static bool ArrayBytesAreEqual(byte[] p_Src, byte[] p_Dest, int p_StartIdx, int p_Length) {
			return ArrayBytesAreEqual(p_Src, p_StartIdx, p_Dest, p_StartIdx, p_Length);
		}

		public static bool ArrayBytesAreEqual(byte[] p_Src, int p_SrcStartIdx, byte[] p_Dest, int p_DestStartIdx, int p_Length) {
			bool response = true;

			try {
				for (int idx = 0; idx < p_Length; idx++)
					if (p_Dest[idx + p_DestStartIdx] != p_Src[idx + p_SrcStartIdx]) {
						response = false;
						break;
					}
			} catch {
				response = false;
			}

			return response;
		}
	}
}
