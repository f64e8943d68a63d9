using System;
using System.Collections.Generic;
using UnityEngine;

public class PhoneContact
{
    public string Number;
    public string Type; //like Mobile, Work, etc
}

public class EmailContact
{
    public string Address;
    public string Type; //like Personal, Work, etc.
}

public class ContactsLoader{

    /// <summary>
    /// Starts empty so callers can add without a null check.
    /// </summary>
    public List<Contact> ToLoad = new List<Contact>();

}
