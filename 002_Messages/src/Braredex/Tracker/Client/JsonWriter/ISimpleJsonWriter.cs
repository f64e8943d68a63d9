using System;
using System.Collections.Generic;
using Braredex.Tracker.Client.Dto;

namespace Braredex.Tracker.Client.JsonWriter
{
    /// <summary>
    /// The writer a DTO fills in ToJson. Every Write returns the writer itself, so calls chain.
    /// </summary>
    public interface ISimpleJsonWriter
    {
        ISimpleJsonWriter Write(string name, bool value);
        ISimpleJsonWriter Write<T>(string name, IEnumerable<T> array) where T : class, ITrackerDto;
        ISimpleJsonWriter Write(string name, int?[] array);
        ISimpleJsonWriter Write(IEnumerable<ITrackerDto> array);
        ISimpleJsonWriter Write(string name, ITrackerDto obj);
        ISimpleJsonWriter Write(ITrackerDto obj);
        ISimpleJsonWriter Write(string name, DateTime value);
        ISimpleJsonWriter Write(string name, DateTime? value);
        ISimpleJsonWriter Write(string name, string value);
        ISimpleJsonWriter Write(string name, int value);
        ISimpleJsonWriter Write(string name, long value);
        ISimpleJsonWriter Write(string name, double value);
        ISimpleJsonWriter Write(string name, int? value);
        ISimpleJsonWriter Write(string name, long? value);
        ISimpleJsonWriter Write(string name, double? value);
    }
}
