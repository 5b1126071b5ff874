/*
 * Opens audio output by passing the channel count, sample rate and fill callback to a new
 * AudioOutput.
 */
using System;
using Fusion.Interop;

namespace Fusion
{
	public class AudioDevice : IAudioDevice
	{
		public IAudio OpenAudioOutput(Int32 argChannels, Int32 argSampleRate, IAudioCallback argCallback)
		{
			return new AudioOutput(argChannels, argSampleRate, argCallback);
		}
	}
}
