/*
 * Streams sound by pulling PCM bytes from a callback into a dynamic sound effect on a worker
 * thread. StartOutput starts playback and the FeedAudio thread, which keeps three buffers queued.
 * StopOutput stops playback, which ends that loop, and then joins the thread.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework.Audio;
using Fusion.Interop;

namespace Fusion
{
	internal class AudioOutput : IAudio
	{
		public AudioOutput(int channels, int sampleRate, IAudioCallback callback)
		{
			if (channels > 2 || channels < 1)
			{
				throw new ArgumentOutOfRangeException("Only mono and stereo are supported");
			}

			if (sampleRate < 8000 || sampleRate > 48000)
			{
				throw new ArgumentOutOfRangeException("Sample rate must be between 8kHz and 48kHz");
			}

			if (callback == null)
			{
				throw new ArgumentException("Callback cannot be null");
			}

			m_audioEffectInstance = new DynamicSoundEffectInstance(sampleRate, channels == 2 ? AudioChannels.Stereo : AudioChannels.Mono);

			// This is the byte size of 0.04 s of audio: at 44100 Hz stereo 16-bit that is 1764
			// frames of 4 bytes, or 7056 bytes.
			int bufferSize = m_audioEffectInstance.GetSampleSizeInBytes(TimeSpan.FromSeconds(bufferTime));
			m_audioBuffer = new Buffer<byte>(bufferSize);
			m_callback = callback;
		}

		public void FeedAudio()
		{
			while (m_audioEffectInstance != null && m_audioEffectInstance.State != SoundState.Stopped)
			{
				if (m_audioEffectInstance.PendingBufferCount >= 3)
				{
					// Sleeps for one buffer's length (40 ms) while three buffers are already
					// queued.
					Thread.Sleep((int)(bufferTime * 1000));
				}
				else
				{
					// Pinning keeps Pointer valid while the callback writes into the array.
					m_audioBuffer.Lock();
					while (m_audioEffectInstance.PendingBufferCount < 3)
					{
						m_callback.Fill(m_audioBuffer.Pointer, m_audioBuffer.Length);
						m_audioEffectInstance.SubmitBuffer(m_audioBuffer.Data);
					}
					m_audioBuffer.Unlock();
				}
			}
		}

		public void StartOutput()
		{
			m_audioEffectInstance.Play();
			m_fillThread = new Thread(FeedAudio);
			m_fillThread.Start();
		}

		public void StopOutput()
		{
			m_audioEffectInstance.Stop();
			// Join waits until FeedAudio sees the Stopped state and returns.
			m_fillThread.Join();
			m_fillThread = null;
		}

		DynamicSoundEffectInstance m_audioEffectInstance;
		IAudioCallback m_callback;
		Buffer<byte> m_audioBuffer;
		Thread m_fillThread;

		double bufferTime = 0.04;
	}
}
