/*
 * Holds two fixed lookup tables that turn error codes into messages shown to players: one for
 * database error codes and one for authentication error codes. The static constructor fills both
 * tables once, before either field is first read, so callers never see them unset. Lookups match
 * the exact code string, case-sensitively, because the dictionaries use the default string
 * comparer.
 */
using System.Collections.Generic;

namespace Objects
{
	public static class FirebaseErrorStrings
	{
		static FirebaseErrorStrings()
		{
			// Entries are set with the indexer, so a repeated key would overwrite the earlier
			// message instead of throwing as Add would.
			var dictionary = new Dictionary<string, string>();
			dictionary["FIREBASE_DB_ERR_NULL_OBJECT"] = "Error Found in Database! One of your objects has a blank or null value. Please contact us and tell us but do not restart your game.";
			dictionary["FIREBASE_DB_ERR_PERMISSION"] = "You haven't been granted permissions from your account for this thing.";
			dictionary["FIREBASE_DB_ERR_NO_INTERNET"] = "You must have an active internet connection to use this action.";
			// This code maps to the bare word Unknown rather than a full sentence like its
			// neighbours.
			dictionary["FIREBASE_DB_ERR_UNKNOWN"] = "Unknown";
			DatabaseErrors = dictionary;
			var dictionary2 = new Dictionary<string, string>();
			// Several codes share one text: EMAIL_NOT_FOUND, USER_NOT_FOUND and SOME SORT OF CODE
			// ERROR UI give the same restart message, and INVALID_ID_TOKEN, TOKEN_EXPIRED and
			// INVALID_USER_TOKEN give the same expired-session message.
			dictionary2["EMAIL_NOT_FOUND"] = "There was an unexpected error getting your information. Please close and restart your game.";
			dictionary2["INVALID_PASSWORD"] = "Please double check your sign-in credentials. Make sure the password is correct.";
			dictionary2["USER_DISABLED"] = "This account has been disabled. You can contact us if you think this is a mistake.";
			dictionary2["OPERATION_NOT_ALLOWED"] = "Inavlid rquest from the game. This is almost always on our end so please double-check your net connection and try again.";
			dictionary2["TOO_MANY_ATTEMPTS_TRY_LATER"] = "You've made too many failed login requests. Please wait about 30 minutes for the guard to relax.";
			dictionary2["EMAIL_EXISTS"] = "This email already exists in our database. Try using a different email address.";
			dictionary2["INVALID_EMAIL"] = "You must be logged in to purchase items. Please reset your game and try again.";
			dictionary2["USER_NOT_FOUND"] = "There was an unexpected error getting your information. Please close and restart your game.";
			dictionary2["INVALID_ID_TOKEN"] = "This login session has expired. Please close your game, re-open it, and try a new email or phone number to log back in.";
			dictionary2["TOKEN_EXPIRED"] = "This login session has expired. Please close your game, re-open it, and try a new email or phone number to log back in.";
			dictionary2["INVALID_USER_TOKEN"] = "This login session has expired. Please close your game, re-open it, and try a new email or phone number to log back in.";
			dictionary2["FEDERATED_USER_ID_ALREADY_LINKED"] = "This account is already taken.";
			dictionary2["INVALID_PHONE_NUMBER"] = "Please make sure your number is correct.";
			dictionary2["PHONE_NUMBER_EXISTS"] = "This account is already taken";
			dictionary2["INVALID_CODE"] = "Please enter the code again or try using a new one.";
			dictionary2["SESSION_EXPIRED"] = "You took too long to respond. Please get a new code.";
			dictionary2["INVALID_VERIFICATION_PROOF"] = "This account failed to verify. Close your game and try again or contact us.";
			dictionary2["INVALID_SESSION_INFO"] = "Session info cannot be empty. Please check your network and contact support@studio.example if it still doesn't work thank you.";
			dictionary2["SOME SORT OF CODE ERROR UI"] = "There was an unexpected error getting your information. Please close and restart your game.";
			dictionary2["INVALID_VERIFICATION_CODE"] = "The verification code entered was invalid. Please double check that the code is correct and try again.";
			// OTHER is an ordinary key like the rest; reading a code that is not in the table with
			// the indexer throws KeyNotFoundException, so use TryGetValue to test for a code
			// first.
			dictionary2["OTHER"] = "Please close your game, re-open it, and try a new email to log back in. thank you.";
			AuthErrors = dictionary2;
		}
		
		/// <summary>
		/// readonly fixes only the reference; any caller can still add or change entries at run
		/// time.
		/// </summary>
		public static readonly Dictionary<string, string> DatabaseErrors;
		
		public static readonly Dictionary<string, string> AuthErrors;
	}
}
