/*
 * Posts tracking events as JSON to one HTTP endpoint and names the event in a "server-method"
 * header. Each public Track method goes through Call, which serializes the DTO with
 * SimpleJsonWriter and logs it. Call then either blocks in CallSync or chains
 * BeginGetRequestStream, GetRequestStreamCallback, BeginGetResponse and GetResponseCallback,
 * carrying the request, body and callbacks in an AsyncState. On both paths onComplete runs only
 * after a response arrives, and exceptions raised inside the try blocks go to onError rather than
 * to the caller.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using Braredex.Tracker.Client.JsonWriter;
using Braredex.Tracker.Client.ValueObjects;
using Braredex.Tracker.Client.Dto;
using UnityEngine;

namespace Braredex.Tracker.Client
{
	public class TrackerClient : ITrackerClient
	{
		private const string DefaultUrl = "http://203.0.113.10/tracker/tracker.ashx";

		/// <summary>
		/// Passing false leaves out the UTF-8 byte order mark, so the request body starts directly
		/// with the JSON text.
		/// </summary>
		private readonly System.Text.Encoding _requestEncoding = new System.Text.UTF8Encoding(false);
		
		public TrackerClient() : this(DefaultUrl)
		{
		}

		public TrackerClient(string url)
		{
			Url = url;
		}

		private string Url { get; set; }

		/// <summary>
		/// Reads and writes the ServicePoint that ServicePointManager keeps for this URL, so the
		/// limit also applies to other requests made to the same host in the process.
		/// </summary>
		public int ConnectionLimit
		{
			get { return ServicePointManager.FindServicePoint(new Uri(Url)).ConnectionLimit; }
			set { ServicePointManager.FindServicePoint(new Uri(Url)).ConnectionLimit = value; }
		}

		public virtual void TrackUserSignedIn(TrackerUserSignedInDto dto, bool sync = false, Action onComplete = null, Action<Exception> onError = null)
		{
			Call("TrackUserSignedIn", dto, sync, onComplete, onError);
		}

		public virtual void TrackUserUpdated(TrackerUserUpdatedDto dto, bool sync = false, Action onComplete = null, Action<Exception> onError = null)
		{
			Call("TrackUserUpdated", dto, sync, onComplete, onError);
		}

		public virtual void TrackUserUidUpdated(TrackerUserUidUpdatedDto dto, bool sync = false, Action onComplete = null, Action<Exception> onError = null)
		{
			Call("TrackUidUpdated", dto, sync, onComplete, onError);
		}

		public virtual void TrackUserDeposit(TrackerUserUpdatedDto dto, bool sync = false, Action onComplete = null, Action<Exception> onError = null)
		{
			Call("TrackUserDeposit", dto, sync, onComplete, onError);
		}

		private void Call(string methodName, ITrackerDto dto, bool sync, Action onComplete, Action<Exception> onError)
		{
			var input = BuildInput(dto);
			Debug.Log("Braredex - Tracking DTO: \n" + input);
			if (sync)
			{
				CallSync(methodName, input, onComplete, onError);
			}
			else
			{
				CallAsync(methodName, input, onComplete, onError);
			}
		}

		private void CallSync(string methodName, string input, Action onComplete, Action<Exception> onError)
		{
			try
			{
				var webRequest = BuildWebRequest(methodName);

				using (var requestStream = webRequest.GetRequestStream())
				{
					// Disposing the writer flushes the body and closes the request stream, which
					// has to happen before GetResponse is called.
					using (var requestWriter = new StreamWriter(requestStream, _requestEncoding))
					{
						requestWriter.Write(input);
					}
				}

				// The response body is ignored. The response is fetched only so that an error
				// status surfaces as a WebException, and it is disposed to free the connection.
				using (var webResponce = (HttpWebResponse) webRequest.GetResponse())
				{
				}

				if (onComplete != null)
				{
					onComplete();
				}
			}
			catch (Exception ex)
			{
				if (onError != null)
				{
					onError(ex);
				}
			}
		}

		private void CallAsync(string methodName, string input, Action onComplete, Action<Exception> onError)
		{
			// Unlike the later steps, creating the request and starting BeginGetRequestStream sit
			// outside any try, so exceptions here reach the caller directly.
			var webRequest = BuildWebRequest(methodName);

			var state = new AsyncState
			{
				WebRequest = webRequest,
				Input = input,
				OnComplete = onComplete,
				OnError = onError
			};

			webRequest.BeginGetRequestStream(GetRequestStreamCallback, state);
		}

		private void GetRequestStreamCallback(IAsyncResult asynchronousResult)
		{
			var state = (AsyncState) asynchronousResult.AsyncState;

			try
			{
				using (var requestStream = state.WebRequest.EndGetRequestStream(asynchronousResult))
				{
					using (var requestWriter = new StreamWriter(requestStream, _requestEncoding))
					{
						requestWriter.Write(state.Input);
					}
				}

				// The response is requested only after the body is written and its stream is
				// closed, and the chain continues in GetResponseCallback.
				state.WebRequest.BeginGetResponse(GetResponseCallback, state);
			}
			catch (Exception ex)
			{
				if (state.OnError != null)
				{
					state.OnError(ex);
				}
			}
		}

		/// <summary>
		/// Static because everything it needs travels in the AsyncState.
		/// </summary>
		private static void GetResponseCallback(IAsyncResult asynchronousResult)
		{
			var state = (AsyncState) asynchronousResult.AsyncState;

			try
			{
				using (var productsResponce = (HttpWebResponse) state.WebRequest.EndGetResponse(asynchronousResult))
				{
				}

				if (state.OnComplete != null)
				{
					state.OnComplete();
				}
			}
			catch (Exception ex)
			{
				if (state.OnError != null)
				{
					state.OnError(ex);
				}
			}
		}

		private HttpWebRequest BuildWebRequest(string methodName)
		{
			var webRequest = (HttpWebRequest) WebRequest.Create(Url);
			webRequest.Method = "POST";
			webRequest.Headers.Add("server-method", methodName);

			return webRequest;
		}

		/// <summary>
		/// Internal, so other code in the assembly can produce the same JSON string that Call
		/// posts.
		/// </summary>
		internal static string BuildInput(ITrackerDto dto)
		{
			var writer = new SimpleJsonWriter();

			dto.ToJson(writer);

			return writer.ToString();
		}

		private static string BuildInput(IEnumerable<ITrackerDto> dto)
		{
			var writer = new SimpleJsonWriter();

			writer.Write(dto);

			return writer.ToString();
		}
	}
}
