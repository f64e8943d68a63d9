using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Class that contains useful debugging calls.
/// </summary>
public static class PowerDebug 
{
    /// <summary>
    /// Reports errors to subscribed listeners.
    /// </summary>
    public static event System.Action<string /* MessageText */, string /* Stack */, UnityEngine.Object /* sourceObject */> OnErrorReported;

    /// <summary>
    /// Reports that an error occurred, so that listeners may show it to the user.
    /// </summary>
    public static event System.Action<Func<object /*SAME PARAM TYPE*/,string>, object, string /* Stacktrace */, UnityEngine.Object> OnPopupAlert;	

	/// <summary>
    /// Reports an error if condition is false. Calls to it are only compiled where "TEST_DEBUG_ASSERTS" is defined.
    /// </summary>
    /// <param name="condition">Error will be reported if false.</param>
    /// <param name="message">Message to display when an error occurs. Used by verify calls.</param>
    [System.Diagnostics.Conditional("TEST_DEBUG_ASSERTS")]
	public static void DebugAssert(bool condition, string message = "Unknown Error")
	{
		// Passes one more than RuntimeAssert's default to account for this extra forwarding frame.
		RuntimeAssert(condition, message, 2);
	}
	
    /// <summary>
    /// Asserts even in release - but still goes through the normal error reporting.
    /// </summary>
    /// <param name="condition">Assert if false</param>
    /// <param name="message">Message to go with dialog box</param>
    public static void RuntimeAssert(bool condition, string message = "Unknown Error", int ignoreDepth = 1)
    {
		// ignoreDepth lets forwarding wrappers hide their own frames from the reported call site.
		Verify(condition, message, 2 + ignoreDepth);
    }
    
	
    /// <summary>
    /// Returns the methods on the stack above the current one.
    /// </summary>
    /// <param name="skipFrames">Numbers of extra stack frames to skip. The current method is always skipped.</param>
    /// <param name="depth">How deep to go in stack traces.</param>
    /// <returns>String containing the stack trace Text.</returns>
    public static string CalledFrom(Int32 skipFrames = 0, int depth = 5)
    {
        // Only an initial capacity; the builder still grows if the lines run longer. For example,
        // depth 5 reserves 320 characters.
        StringBuilder stackString = new StringBuilder(depth * 64); //User requested depth times a generous 64 character estimate for a single line
        string newLine = string.Empty;
        // Starting at 1 means frame 0, this method, is never listed. With skipFrames 0 the first
        // line is the direct caller.
        for (int i = 1; i <= depth; ++i)
        {
            StackFrame sFrame = new StackFrame(skipFrames + i, true);
            string fullFileName = sFrame.GetFileName();
            string fileName = (fullFileName != null) ? fullFileName.FileName() : null;
            // Falls back to the full path when the shortened name is null or empty. It stays null
            // when no debug symbols are available.
            if (fileName.IsNullOrEmpty())
            {
                fileName = fullFileName;
            }
            stackString.Append(newLine);
            // The separator is written before each entry after the first, so the text never starts
            // with a newline.
            newLine = "\n";//streamlines string appending, don't make a leading newline
            if (sFrame == null)
            {
                break;
            }
            MethodBase method = sFrame.GetMethod();
            // A frame past the top of the stack has no method, so stop there instead of printing
            // empty entries.
            if (method == null)
            {
                break;
            }
            stackString.Append(method.ToString());
            stackString.Append(" in ");
            stackString.Append(fileName ?? "UNITY_CLASS");//abbreviate native unity classes to not waste as much space
            stackString.Append(':');
            // This is 0 when the frame has no line information.
            stackString.Append(sFrame.GetFileLineNumber());
        }

        return stackString.ToString();
    }//CalledFrom( int, int )

    /// <summary>
    /// Verifies a condition, logging and reporting an error when it is false.
    /// </summary>
    /// <param name="condition">Condition to verify</param>
    /// <param name="skipFrames">How many frames to go into the stack. Shouldn't need to be adjusted unless you have a forwarding method</param>
    /// <returns>The condition.</returns>
    public static bool Verify(bool condition, Int32 skipFrames = 1)
    {
        // Every forwarding overload adds one to skipFrames so the reported frame stays the
        // caller's. For example, Verify(cond, "msg") reaches CalledFrom with 3, so StackFrame(4)
        // is the original caller.
        return Verify(condition, "Unexplained", skipFrames + 1);
    }

    /// <summary>
    /// Verifies a condition, logging and reporting an error when it is false.
    /// </summary>
    /// <param name="condition">Condition to verify</param>
    /// <param name="skipFrames">How many frames to go into the stack. Shouldn't need to be adjusted unless you have a forwarding method</param>
    /// <returns>The condition.</returns>
    public static bool Verify(bool condition, string message, Int32 skipFrames = 1)
    {
        // Wraps the ready-made text in an identity builder so all overloads share one failure
        // path.
        return Verify<string>(condition, (string msgParam) => { return msgParam;  }, message, skipFrames + 1);
    }

    /// <summary>
    /// Verifies a condition, logging and reporting an error when it is false.
    /// </summary>
    /// <param name="condition">Condition to verify</param>
    /// <param name="skipFrames">How many frames to go into the stack. Shouldn't need to be adjusted unless you have a forwarding method</param>
    /// <returns>The condition.</returns>
    public static bool Verify(bool condition, Func<String> messageBuilder, Int32 skipFrames = 1)
    {
        // The builder is invoked only after the condition fails, so costly messages are not built
        // on success.
        return Verify<Func<String>>(condition, (Func<String> messageBuilderParam) => { return messageBuilderParam(); }, messageBuilder, skipFrames + 1);
    }

    /// <summary>
    /// Verifies a condition, logging and reporting an error when it is false.
    /// </summary>
    /// <param name="condition">Condition to verify</param>
    /// <param name="skipFrames">How many frames to go into the stack. Shouldn't need to be adjusted unless you have a forwarding method</param>
    /// <returns>The condition.</returns>
    public static bool Verify<T>(bool condition, Func<T,string> messageBuilder, T messageParam, Int32 skipFrames = 1)
    {	
        return Verify<T>(condition, messageBuilder, messageParam, null, skipFrames + 1);
    }

	/// <summary>
	/// Verify with more explicit control of the reported error
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="condition"></param>
	/// <param name="messageBuilder"></param>
	/// <param name="messageParam"></param>
	/// <param name="responsibleObject"></param>
	/// <param name="skipFrames"></param>
	/// <returns></returns>
    public static bool Verify<T>(Boolean condition, Func<T,String> messageBuilder, T messageParam, UnityEngine.Object responsibleObject, Int32 skipFrames = 1 )
    {
        if( !condition )
        {
            //Defer evaluation of the message until the condition has failed.
            String messageText = messageBuilder( messageParam );
            // The summary covers at most five frames above the verifying call.
            string calledFrom = CalledFrom( skipFrames, 5);

            LogError(responsibleObject, "Verification failed at: ", calledFrom, "\n", messageText );
			
			string stackFrom = calledFrom ?? CalledFrom( skipFrames, 5 );
			OnErrorReported.SafeInvoke( messageText, stackFrom, responsibleObject );
			// The popup receives a formatter together with the raw message, so each listener
			// decides when to produce the final text.
			OnPopupAlert.SafeInvoke( ( object paramMessage ) => { return "Verification Failed: " + paramMessage; }, messageText, stackFrom, responsibleObject );
       }

        // Returning the condition lets callers write if (!Verify(...)) return; at the point of
        // failure.
        return condition;
    }

    /// <summary>
    /// General purpose call to show an alert through the popup listeners.
    /// </summary>
    /// <param name="message">Message to relay to the dialog</param>
    /// <param name="stack">Stacktrace </param>
    public static void Alert(String message, String stack, UnityEngine.Object responsibleObject = null )
    {
		// Invoking an event with no subscribers throws, so without listeners the alert falls back
		// to the error log.
		if( OnPopupAlert != null )
		{
			OnPopupAlert.Invoke( ( stringMsg ) => { return (string)stringMsg; }, message, stack, responsibleObject);
		}
		else
		{
			Debug.LogError( "Popups are not enabled: " + message + "\nstack:" + stack, responsibleObject );
		}
	}
 
    /// <summary>
    /// Prints a warning request to standard out.
    /// </summary>
    /// <param name="sourceObject">The object that is responsible for the log entry</param>
    /// <param name="logInfo">List of things to print</param>
    public static void LogWarning(UnityEngine.Object sourceObject, params object[] logInfo)
    {
        string logText;
        // One argument is used as is, and several are joined with no separator. For example,
        // ("hp=", 5) logs "hp=5".
        if (logInfo.Length == 1)
        {
            logText = logInfo[0].ToString();
        }
        else
		{
			logText = string.Concat(logInfo);
        }

        // Unity's overloaded equality treats destroyed objects as null, so their entries are
        // logged without a context object.
        if (sourceObject != null)
        {
            Debug.LogWarning(logText, sourceObject);
        }
        else
        {
            Debug.LogWarning(logText);
        }
    }

    /// <summary>
    /// Prints a warning request to standard out.
    /// </summary>
    /// <param name="sourceObject">The object that is responsible for the log entry</param>
    /// <param name="stringLogInfo">List of things to print</param>
    public static void LogWarning(UnityEngine.Object sourceObject, params string[] stringLogInfo)
    {
        string logText;
        if (stringLogInfo.Length == 1)
        {
            logText = stringLogInfo[0];
        }
        else
        {
			logText = string.Concat(stringLogInfo);
        }

        if (sourceObject != null)
        {
            Debug.LogWarning(logText, sourceObject);
        }
        else
        {
            Debug.LogWarning(logText);
        }
    }//LogWarning()



	/// <summary>
	/// Arguments are joined with no separator and no context object, and null elements become empty
	/// text.
	/// </summary>
	public static void LogError(params object[] stringLogInfo)
	{
		Debug.LogError(string.Concat(stringLogInfo));
	}


    public static void LogError(params string[] stringLogInfo)
    {
        // Passing the array whole binds to the overload that takes a source object, with null
        // meaning no context.
        LogError(null, stringLogInfo);
    }

    /// <summary>
    /// Prints an error to standard output, with the intent of failing.
    /// </summary>
    public static void LogError(UnityEngine.Object sourceObject, params string[] stringLogInfo)
    {
        string logText;
        if (stringLogInfo.Length == 1)
        {
            logText = stringLogInfo[0];
        }
		else
		{
			logText = string.Concat(stringLogInfo);
		}

        // A destroyed Unity object compares equal to null here as well, so the entry is logged
        // without context.
        if (sourceObject != null)
        {
            Debug.LogError(logText, sourceObject);
        }
        else
        {
            Debug.LogError(logText);
        }
    }//LogError()
}//class PowerDebug
