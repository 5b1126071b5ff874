using System;
using System.Collections.Generic;
using System.Threading;

using Fusion.Interop;
using FlurryWP7SDK;

namespace Fusion {
    /// <summary>
    /// Wraps the analytics calls so that no failure inside them reaches the game.
    /// </summary>
    class Flurry : IFlurry {

		bool m_session;

		public Flurry ()
		{
			// Asks the SDK to send its data over a secure connection.
			FlurryWP7SDK.Api.SetSecureTransportEnabled();
		}

		public void startSession (string apiKey)
		{
			try
			{
				FlurryWP7SDK.Api.StartSession (apiKey);
			}
			catch (Exception)
			{
				// we don't want to kill the game because of analytics
				//for now ignore any error with the flurry calls
			}
			// Marked as started even if StartSession threw, so logEvent still tries to send.
			m_session = true;
		}

		public void endSession ()
		{
			m_session = false;
			try
			{ 
				FlurryWP7SDK.Api.EndSession ();
			}
			catch (Exception)
			{
				//for now ignore any error with the flurry calls
			}

		}

		/// <summary>
		/// Events are dropped unless a session has been started.
		/// </summary>
		public void logEvent (string eventName, IKeyValueList list)
		{
			if (!m_session)
			{
				return;
			}
			List<FlurryWP7SDK.Models.Parameter> parameters = new List<FlurryWP7SDK.Models.Parameter>();

			// Keys and values longer than 256 characters do not fit these buffers.
			Buffer<char> BKey = new Buffer<char>(256);
			Buffer<char> BVal = new Buffer<char>(256);
			try 
			{
				BKey.Lock ();
				BVal.Lock ();

				int size = list.size ();
				for(int i = 0 ; i < size ; i ++)
				{
					// Sizes go in as capacity and come back as the number of characters written.
					int keySize = BKey.Length;
					int valueSize = BVal.Length;
					list.get (i, BKey.Pointer, ref keySize, BVal.Pointer, ref valueSize); 
					parameters.Add (new FlurryWP7SDK.Models.Parameter (new String(BKey.Data, 0, keySize) , new String(BVal.Data, 0, valueSize)));
				}
			}
			catch (Exception)
			{
				//for now ignore any error with the flurry calls
			}
			finally
			{
				// Runs even after a failure, so neither buffer stays pinned.
				BKey.Unlock();
				BVal.Unlock();
				BKey = null;
				BVal = null;
			}
			try
			{ 
				// Sends whatever parameters were read, even if reading stopped partway.
				FlurryWP7SDK.Api.LogEvent (eventName, parameters);
			}
			catch (Exception)
			{
				//for now ignore any error with the flurry calls
			}
			parameters = null;
		}
	}
}
