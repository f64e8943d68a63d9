/*
 * Background-task entry points with no work behind them: BeginBackgroundTask always returns 0 and
 * EndBackgroundTask ignores its ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class VelmeTixIOSApplicationAdditions : MonoBehaviour
{

    private static HashSet<long> backgroundTasks = null;
    public static event Action<long> OnBackgroundTaskWithIDDidExpire;

    #region BeginBackgroundTask
    public static long BeginBackgroundTask()
    {
        return (0);
    }
    #endregion

    #region EndBackgroundTask
    public static void EndBackgroundTask(long taskID)
    {
    }
    #endregion
}
