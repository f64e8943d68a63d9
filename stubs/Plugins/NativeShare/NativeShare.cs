// Stand-in of the NativeShare plug-in: there is no share sheet here, so a share is logged.
using UnityEngine;

public class NativeShare : MonoBehaviour
{
	/// <summary>Shares a file with a text; here it writes what would be shared to the log.</summary>
	public void ShareWithText(string filePath, string text)
	{
		Debug.Log("NativeShare.ShareWithText: file '" + filePath + "', text '" + text + "' (no share sheet here)");
	}
}
