using UnityEngine;

/// <summary>
/// Debug-only leak: each instance holds one block of memory for as long as its object lives. The
/// "Cause Memory Crash" option adds one per frame on objects that are never destroyed.
/// </summary>
public class DebugMemoryAllocator : MonoBehaviour
{
	private const int BLOCK_SIZE_BYTES = 1024 * 1024;

	private byte[] _block;

	private void Awake()
	{
		_block = new byte[BLOCK_SIZE_BYTES];
		// Writing every page makes the block count as used memory, not only reserved.
		for (int i = 0; i < _block.Length; i += 4096)
		{
			_block[i] = 1;
		}
	}
}
