/*
 * Login message with no payload: it serializes to zero bytes and declares itself fixed-size, so
 * reading and writing do nothing, and any two instances are equal with the same hash of 17. Beyond
 * its type, it carries a set of string constants naming client variable keys, which other code can
 * use without creating an instance.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.login {
	public class RxLogin_GamelaunchClientVars : RxNetMessageBase, IEquatable<RxLogin_GamelaunchClientVars> {
		public const bool fixedSize = true;
		public const int binarySize = 0;

		/// <summary>
		/// These keys are compile-time constants only; none of them is written by ToBinary or
		/// compared in Equals.
		/// </summary>
		public const string CLIENTVAR_IOS_APP_STORE_ID = "iosAppStoreId";
		public const string CLIENTVAR_SUPPORT_URL = "supportUrl";
		public const string CLIENTVAR_REDDIT_URL = "redditUrl";
		public const string CLIENTVAR_GOOGLEPLAY_APP_STORE_ID = "googlePlayAppStoreId";
		public const string CLIENTVARS = "clientvars";
		public const string MINIMUM_FULL_DOWNLOADING_REQUEST_LEVEL = "MinimumFullDownloadingRequestLevel";
		public const string CLIENTVAR_FORUM_URL = "forumUrl";
		public const string CLIENTVAR_CDN_CONTENT_SIZE_MB = "cdnContentSizeMB";

		public RxLogin_GamelaunchClientVars () {
		}

		public override bool IsFixedSize {
			get { return RxLogin_GamelaunchClientVars.fixedSize; }
		}

		public override int GetBinarySize (System.DateTime __referenceDate) {
			return binarySize;
		}

		public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
		}

		public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
		}

		public override string ToString() {
			return "{ " 
			+ "}";
		}
		
		public override bool Equals(object obj) {
			if(obj is RxLogin_GamelaunchClientVars) {
				return Equals((RxLogin_GamelaunchClientVars) obj);
			}
			
			return false;
		}
		
		public bool Equals(RxLogin_GamelaunchClientVars other) {
			// With no fields, every instance of this type equals every other.
			return true;
		}
		
		public override int GetHashCode() {
			int result = 17;
			return result;
		}
	}
}
