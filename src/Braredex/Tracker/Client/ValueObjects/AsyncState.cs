/*
 * Carries the request, the serialized body and the caller's callbacks between TrackerClient's
 * asynchronous callbacks.
 */
using System;
using System.Net;

namespace Braredex.Tracker.Client.ValueObjects
{
	internal class AsyncState
	{
		public HttpWebRequest WebRequest;
		public string Input;
		public Action OnComplete;
		public Action<Exception> OnError;
	}
}
