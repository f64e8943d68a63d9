// Stand-in of the Moments GIF recorder (namespace Moments): records frames while Recording and saves them as a GIF; with no renderer each frame is blank.
// Compiled into the game's assembly (see Assembly-CSharp.csproj), beside the tree's own Moments/RecorderState.cs, which it uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace Moments
{
	/// <summary>
	/// Keeps the last few seconds of frames while <see cref="State"/> is Recording (at <c>m_FramePerSecond</c>, at most
	/// <c>m_BufferSize</c> seconds). <see cref="Save"/> turns them into an animated GIF on a worker (PreProcessing), then goes back
	/// to Paused and reports the file through <see cref="OnFileSaved"/>. Nothing is rendered here, so every frame is blank (black)
	/// at the set resolution.
	/// </summary>
	public class Recorder : MonoBehaviour
	{
		[SerializeField]
		int m_Width = 320;
		[SerializeField]
		int m_Height = 200;
		[SerializeField]
		int m_FramePerSecond = 15;
		[SerializeField]
		int m_BufferSize = 3;
		/// <summary>-1: play once; 0: loop for ever; n: loop n times.</summary>
		[SerializeField]
		int m_Repeat = 0;

		/// <summary>Called on the main thread when a save is written: the save's number and the file's path.</summary>
		public Action<int, string> OnFileSaved;

		public RecorderState State { get; private set; } = RecorderState.Paused;

		/// <summary>Where the files go; the persistent data folder when empty.</summary>
		public string SaveFolder { get; set; }

		int m_frames;
		float m_timeSinceFrame;
		int m_saveCount;
		Task<string> m_saving;
		int m_savingId;

		/// <summary>Sets the size of the frames; frames recorded at the old size are dropped.</summary>
		public void SetResolution(int width, int height)
		{
			if (State == RecorderState.PreProcessing)
			{
				Debug.LogWarning("Recorder.SetResolution: a save is in progress");
				return;
			}
			m_Width = Math.Max(1, width);
			m_Height = Math.Max(1, height);
			m_frames = 0;
		}

		/// <summary>Starts (or goes on) recording.</summary>
		public void Record()
		{
			if (State == RecorderState.PreProcessing)
			{
				Debug.LogWarning("Recorder.Record: a save is in progress");
				return;
			}
			State = RecorderState.Recording;
		}

		/// <summary>Stops recording without saving.</summary>
		public void Pause()
		{
			if (State == RecorderState.PreProcessing) return;
			State = RecorderState.Paused;
		}

		/// <summary>Stops recording and writes the recorded frames to "<paramref name="filename"/>.gif" in the save folder.</summary>
		public void Save(string filename)
		{
			if (State == RecorderState.PreProcessing)
			{
				Debug.LogWarning("Recorder.Save: a save is already in progress");
				return;
			}
			if (m_frames == 0)
			{
				Debug.LogWarning("Recorder.Save: nothing was recorded");
				State = RecorderState.Paused;
				return;
			}
			if (string.IsNullOrEmpty(filename)) filename = DateTime.Now.ToString("yyyyMMddHHmmssffff");
			string folder = string.IsNullOrEmpty(SaveFolder) ? Application.persistentDataPath : SaveFolder;
			string path = Path.Combine(folder, filename + ".gif");
			int width = m_Width, height = m_Height, frames = m_frames, repeat = m_Repeat;
			int delay = (int)Math.Round(100.0 / Math.Max(1, m_FramePerSecond));
			State = RecorderState.PreProcessing;
			m_frames = 0;
			m_savingId = m_saveCount++;
			m_saving = Task.Run(() =>
			{
				Directory.CreateDirectory(folder);
				File.WriteAllBytes(path, GifWriter.Encode(width, height, frames, delay, repeat));
				return path;
			});
		}

		void Update()
		{
			if (State == RecorderState.Recording)
			{
				float interval = 1f / Math.Max(1, m_FramePerSecond);
				m_timeSinceFrame += Time.unscaledDeltaTime;
				while (m_timeSinceFrame >= interval)
				{
					m_timeSinceFrame -= interval;
					// No renderer: the frame captured is blank. Only the newest m_BufferSize seconds are kept.
					m_frames = Math.Min(m_frames + 1, Math.Max(1, m_FramePerSecond * m_BufferSize));
				}
			}
			else if (State == RecorderState.PreProcessing && m_saving != null && m_saving.IsCompleted)
			{
				Task<string> done = m_saving;
				m_saving = null;
				State = RecorderState.Paused;
				if (done.IsFaulted)
				{
					Debug.LogError("Recorder.Save failed: " + done.Exception.GetBaseException().Message);
					return;
				}
				if (OnFileSaved != null) OnFileSaved(m_savingId, done.Result);
			}
		}

		/// <summary>Writes a GIF89a of identical blank frames (two-colour palette, LZW-compressed).</summary>
		static class GifWriter
		{
			internal static byte[] Encode(int width, int height, int frameCount, int delayCentiseconds, int repeat)
			{
				MemoryStream s = new MemoryStream();
				BinaryWriter w = new BinaryWriter(s);
				w.Write(new[] { (byte)'G', (byte)'I', (byte)'F', (byte)'8', (byte)'9', (byte)'a' });
				w.Write((ushort)width);
				w.Write((ushort)height);
				w.Write((byte)0xF0); // global colour table of 2 entries, 8 bits per primary
				w.Write((byte)0);
				w.Write((byte)0);
				w.Write(new byte[] { 0, 0, 0, 255, 255, 255 });
				if (repeat >= 0)
				{
					w.Write(new byte[] { 0x21, 0xFF, 0x0B });
					w.Write(System.Text.Encoding.ASCII.GetBytes("NETSCAPE2.0"));
					w.Write(new byte[] { 0x03, 0x01 });
					w.Write((ushort)repeat);
					w.Write((byte)0);
				}
				byte[] image = Lzw(new byte[width * height], 2);
				for (int f = 0; f < frameCount; f++)
				{
					w.Write(new byte[] { 0x21, 0xF9, 0x04, 0x04 });
					w.Write((ushort)delayCentiseconds);
					w.Write(new byte[] { 0, 0 });
					w.Write((byte)0x2C);
					w.Write((ushort)0);
					w.Write((ushort)0);
					w.Write((ushort)width);
					w.Write((ushort)height);
					w.Write((byte)0);
					w.Write((byte)2);
					for (int i = 0; i < image.Length; i += 255)
					{
						int n = Math.Min(255, image.Length - i);
						w.Write((byte)n);
						w.Write(image, i, n);
					}
					w.Write((byte)0);
				}
				w.Write((byte)0x3B);
				w.Flush();
				return s.ToArray();
			}

			/// <summary>GIF's variable-width LZW: codes packed least significant bit first.</summary>
			static byte[] Lzw(byte[] pixels, int minCodeSize)
			{
				List<byte> output = new List<byte>();
				int bitBuffer = 0, bitCount = 0;
				int clear = 1 << minCodeSize, end = clear + 1;
				int codeSize = minCodeSize + 1, next = end + 1;
				Dictionary<int, int> table = new Dictionary<int, int>();
				Action<int> emit = code =>
				{
					bitBuffer |= code << bitCount;
					bitCount += codeSize;
					while (bitCount >= 8)
					{
						output.Add((byte)(bitBuffer & 0xFF));
						bitBuffer >>= 8;
						bitCount -= 8;
					}
				};
				emit(clear);
				if (pixels.Length > 0)
				{
					int prefix = pixels[0];
					for (int i = 1; i < pixels.Length; i++)
					{
						int k = pixels[i];
						int key = (prefix << 8) | k;
						int code;
						if (table.TryGetValue(key, out code))
						{
							prefix = code;
							continue;
						}
						emit(prefix);
						if (next < 4096)
						{
							table[key] = next++;
							if (next > (1 << codeSize) && codeSize < 12) codeSize++;
						}
						else
						{
							emit(clear);
							table.Clear();
							codeSize = minCodeSize + 1;
							next = end + 1;
						}
						prefix = k;
					}
					emit(prefix);
				}
				emit(end);
				if (bitCount > 0) output.Add((byte)(bitBuffer & 0xFF));
				return output.ToArray();
			}
		}
	}
}
