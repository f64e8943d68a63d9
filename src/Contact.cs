using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry of the device address book; Phones, Emails and PhotoTexture are null when the entry
/// has none.
/// </summary>
public class Contact
{
	public string Name;
	public List<PhoneContact> Phones;
	public List<EmailContact> Emails;
	public Texture2D PhotoTexture;
}
