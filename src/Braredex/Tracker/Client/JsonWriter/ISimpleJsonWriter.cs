using System;
using System.Collections.Generic;
using Braredex.Tracker.Client.Dto;

namespace Braredex.Tracker.Client.JsonWriter
{
    /// <summary>
    /// Writes a DTO's fields as JSON. Every Write returns the writer, so fields chain. Null values,
    /// and zero ints, longs and doubles, are left out.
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
