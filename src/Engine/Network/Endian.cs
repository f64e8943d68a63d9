/*
 * Reverses the byte order of integers; each wider overload byte-swaps both halves with the
 * narrower one and exchanges them.
 */
namespace Engine.Network
{
	public static class Endian
	{
		public static short Swap(short v)
		{
			return (short)((((v & 0xff) << 8) | ((v >> 8) & 0xff)));
		}

		public static ushort Swap(ushort v)
		{
			return (ushort)((((v & 0xff) << 8) | ((v >> 8) & 0xff)));
		}

		public static int Swap(int v)
		{
			// Masking the swapped upper half with 0xffff stops its sign extension from overwriting
			// bits 16 to 31.
			return (Swap((short)v) << 16) | (Swap((short)(v >> 16)) & 0xffff);
		}

		public static uint Swap(uint v)
		{
			return ((uint)Swap((ushort)v) << 16) | Swap((ushort)(v >> 16));
		}

		public static long Swap(long v)
		{
			return (((long)Swap((int)v) << 32) | (Swap((int)(v >> 32)) & 0xffffffff));
		}

		public static ulong Swap(ulong v)
		{
			return ((ulong)Swap((uint)v) << 32) | Swap((uint)(v >> 32));
		}

	}
}
