using System.Diagnostics;
using UnityEngine;
using System;

/// <summary>
/// Holds no members; the weak reference types below are declared at top level and do not depend on
/// it.
/// </summary>
public class DebugTools
{//Generic debug tools
}//class Debug Tools

#region WeakRef
/// <summary>
/// A strongly typed helper class building off the System.WeakReference type, using
/// CovariantEnforcingWeakReference below to make sure only values of the given type are ever set.
/// For more details on Covariance in general, wikipedia has a decent definition of it.
/// http://en.wikipedia.org/wiki/Covariance_and_contravariance_(computer_science)
/// </summary>
public class WeakReference<T> : CovariantEnforcingWeakReference<T> where T : class
{
    /// <summary>
    /// Constructor for a weak reference without a target.
    /// </summary>
    public WeakReference() : base(null, false) { }

    /// <summary>
    /// Constructor that sets up a weak reference to some other referenced object without tracking
    /// that object's resurrection.
    /// </summary>
    /// <param name="target"></param>
    public WeakReference(T target) : base(target, false) { }

    /// <summary>
    /// Constructor that sets up a weak reference to some other referenced object
    /// </summary>
    /// <param name="target">What object to reference</param>
    /// <param name="trackResurrection">Whether the target is still tracked after finalization</param>
    public WeakReference( T target, bool trackResurrection ) : base(target, trackResurrection) { }

    /// <summary>
    /// Unit testing for the WeakRef s.
    /// </summary>
    public static void UnitTest()
    {
        //Strongly typed Weak Ref
        WeakReference<string> strongTypedRef = new WeakReference<string>( "test" );
        strongTypedRef.Target = null;
        strongTypedRef.Target = "testAgain";
        string targettedValue = strongTypedRef.Target;
        UnityEngine.Debug.LogWarning("targetValue=" + targettedValue + " expected 'testAgain'");

        //Weakly Typed caller
        System.WeakReference weakTypedRef = strongTypedRef;
        weakTypedRef.Target = "anotherString";
        UnityEngine.Debug.LogWarning("objRef.Target==" + weakTypedRef.Target + " expected : 'anotherString'");

        // Assigning a plain object through the base type goes through the overridden setter, whose
        // cast to T throws InvalidCastException.
        try
        {
            weakTypedRef.Target = new object();
        }
        catch( Exception ex )
        {
            UnityEngine.Debug.LogError("Threw expected exception " + ex);
        }
    }

    /// <summary>
    /// Value of the weak reference, disables to you to directly violate the covariance outside of this class
    /// </summary>
    public new T Target
	{
		// Reads null once the target has been collected, so callers must check the result each
		// time.
		get { return (T)base.Target; }
		set { SetTypedTarget( value ); }
	}

	//Necessary for using the weak reference variable interchangeably between strong types.

	/// <summary>
	/// Implicitly casting the internal representation of a strongly typed version of the weak ref into the generic Reference with a target value
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	public static implicit operator WeakReference<T>( T value )
	{
		// The new reference holds the value only weakly; if nothing else keeps it alive, Target
		// can become null at any collection.
		return new WeakReference<T>( value );
	}
	
	/// <summary>
	/// Retrieves the strongly typed value when casting
	/// </summary>
	/// <param name="weakReference"></param>
	/// <returns></returns>
	public static implicit operator T( WeakReference<T> weakReference )
	{
		// Casting to object forces a plain reference test instead of going through the implicit
		// conversions. A null wrapper converts to null rather than throwing.
		return ((object)weakReference != null) ? weakReference.Target : (default(T));
	}
}

/// <summary>
/// Covariance enforcing weak reference. Ensures strong typing, but allows the Get/Set with flexibility of a
/// weakly typed class.
/// </summary>
[Obsolete("Use WeakReference<T> Instead")]
public class CovariantEnforcingWeakReference<T> : WeakReference where T : class
{
    /// <summary>
    /// Default constructor, sets up a new weak reference for a target of this type. Makes the object available for
    /// garbage collection.
    /// </summary>
    /// <param name="target">The value that is weakly referenced</param>
    protected CovariantEnforcingWeakReference(T target) :base(target, false)
    { }

    /// <summary>
    /// Constructor for the covariance enforcing type, ensures the value is of a particular type. Allows polymorphic
    /// types
    /// </summary>
    /// <param name="target">Target type object</param>
    /// <param name="trackResurrection">Whether the target is still tracked after finalization</param>
    protected CovariantEnforcingWeakReference(T target, bool trackResurrection) : base(target, trackResurrection)
    { }

    /// <summary>
    /// Implicitly casting the internal representation of a strongly typed version of the weak ref into the generic Reference with a target value
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static implicit operator CovariantEnforcingWeakReference<T>( T value )
    {
        // Always builds the derived WeakReference<T>, so values converted through this older type
        // still get the typed Target property.
        return new WeakReference<T>(value);
	}
    
    /// <summary>
    /// Setter overriden to ensure that a weakly typed set always has the strongly typed value set. 
    /// </summary>
    public override object Target
    {
        // Only the setter is overridden and the getter is inherited. Null passes the cast, and any
        // non-T value throws InvalidCastException.
        set { base.Target = (T)(value);  }
    }

	/// <summary>
	/// Set the typed target.
	/// </summary>
	/// <param name="value"></param>
	protected void SetTypedTarget(T value)
	{
		// base.Target here is System.WeakReference's setter, which bypasses the casting override
		// above because the value is already typed.
		base.Target = (object)value;
	}
}
#endregion //WeakRef
