/*
 * Recorder states backed by int, so default(RecorderState) is Recording.
 */
namespace Moments
{
	public enum RecorderState
	{
		Recording,
		Paused,
		PreProcessing
	}
}
