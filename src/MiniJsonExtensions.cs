/*
 * Extension methods that forward to MiniJSON; the decode methods return null when the decoded
 * value is not of the requested collection type.
 */
using System.Collections;
using System.Collections.Generic;

public static class MiniJsonExtensions
{
	public static string toJson( this System.Collections.Hashtable obj )
	{
		return MiniJSON.jsonEncode( obj );
	}
	public static string toJson( this System.Collections.Generic.Dictionary<string,string> obj )
	{
		return MiniJSON.jsonEncode( obj );
	}
	
	public static ArrayList arrayListFromJson( this string json )
	{
		return MiniJSON.jsonDecode( json ) as ArrayList;
	}
	
	public static Hashtable hashtableFromJson( this string json )
	{
		return MiniJSON.jsonDecode( json ) as Hashtable;
	}
}
