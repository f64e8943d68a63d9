// Stand-in of Firebase (Firebase, Firebase.Messaging): the app's dependency check and the messaging events, which nothing here ever raises.
using System;
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus
	{
		Available,
		UnavailableOther
	}

	public static class FirebaseApp
	{
		/// <summary>Nothing Firebase needs is missing on this platform (no Google Play services to check): Available.</summary>
		public static DependencyStatus CheckDependencies()
		{
			return DependencyStatus.Available;
		}

		/// <summary>There is nothing to fix: a task already complete, with Available.</summary>
		public static Task<DependencyStatus> FixDependenciesAsync()
		{
			return Task.FromResult(CheckDependencies());
		}
	}
}

namespace Firebase.Messaging
{
	/// <summary>Cloud messaging. No messaging service is reached here, so neither event is ever raised by itself.</summary>
	public static class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
	}

	public sealed class TokenReceivedEventArgs : EventArgs
	{
		public TokenReceivedEventArgs(string token) { Token = token; }

		public string Token { get; private set; }
	}

	public sealed class MessageReceivedEventArgs : EventArgs
	{
		public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }

		public FirebaseMessage Message { get; private set; }
	}

	public sealed class FirebaseMessage
	{
		public string From { get; set; }
	}
}
