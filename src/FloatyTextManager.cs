/*
 * Singleton that spawns, delays, animates and recycles floating combat text. One template prefab
 * is registered per FloatyTextType, and factory hands out pooled copies of it. factory either
 * queues a copy behind a delay or starts it at once, staggering text aimed at the same container
 * by a minimum gap. Update counts down the queued entries and moves due ones into the spawned
 * list. It then ticks every spawned prefab and, once one reports complete, deactivates it and
 * marks its pool entry free for reuse. The inuse flag on each prefab links the spawned list to the
 * pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages floaty combat text
/// </summary>
public class FloatyTextManager : MonoBehaviour
{
    // compares FloatyTextTypes
    public class FloatyTextTypeComparer : IEqualityComparer<FloatyTextManager.FloatyTextType>
    {
        /// <summary>
        /// Compares and hashes the enum by its underlying integer value; both dictionaries below
        /// use it.
        /// </summary>
        public bool Equals(FloatyTextManager.FloatyTextType x, FloatyTextManager.FloatyTextType y)
        {
            return x == y;
        }

        public int GetHashCode(FloatyTextManager.FloatyTextType obj)
        {
            return (int)obj;
        }
    }


    // Used to queue prefabs until there is sufficient time between them
	protected class QueuedPrefab
	{
		/// <summary>
		/// Seconds left before the prefab is activated; Update subtracts the frame time until the
		/// value reaches zero or below.
		/// </summary>
		public float delayRemaining;
		public FloatyTextPrefab prefab;

		public QueuedPrefab( float delay, FloatyTextPrefab p )
		{
			delayRemaining = delay;
			prefab = p;
		}
	}

    // Available floaty types
    public enum FloatyTextType
    {
        Normal,
        Heal,
        CritHeal,
        Crit,
        SuperCrit,
        Blocked,
        Status,
        Reward
    };

    public List<FloatyTextPrefab> prefabsToLoad = new List<FloatyTextPrefab>();

    /// <summary>
    /// Maps each type to its registered template; Awake keeps the first template of each type.
    /// </summary>
    protected Dictionary<FloatyTextType, FloatyTextPrefab> floatyTypes = new Dictionary<FloatyTextType, FloatyTextPrefab>( new FloatyTextTypeComparer() );
    /// <summary>
    /// Prefabs currently animating. They are ticked every frame and removed once complete or
    /// destroyed.
    /// </summary>
    protected List<FloatyTextPrefab> spawnedPrefabs = new List<FloatyTextPrefab>();
	protected List<QueuedPrefab> queuedPrefabs = new List<QueuedPrefab>();
    /// <summary>
    /// Every copy created for a type, whether free or in use. A copy is reusable only while its
    /// inuse flag is false.
    /// </summary>
    protected Dictionary<FloatyTextType, List<FloatyTextPrefab>> prefabsPool = new Dictionary<FloatyTextType, List<FloatyTextPrefab>>( new FloatyTextTypeComparer() );

    /// <summary>
    /// Minimum gap between floaties on one container. It is static, so every manager shares it, and
    /// each Awake overwrites it (default 0.1 when the game definitions lack the key).
    /// </summary>
    protected static float floatyDelayMinTime = 0.2f;


    ///<summary>
    /// Singleton Accessor
    ///</summary>
    public static FloatyTextManager instance
    {
        get;
        private set;
    }


    /// <summary>
    /// Called on awake
    /// </summary>
    protected virtual void Awake()
    {
        // base.Awake in a subclass also runs this line, so this accessor returns whichever manager
        // awoke most recently.
        instance = this;

        // Setup the min time
        if (GameDataManager.gameDefs != null)
        {
            floatyDelayMinTime = GameDataManager.gameDefs.GetFloat("floaty_text_min_delay_time", 0.1f);
        }


        // Register the floaty prefabs, making sure that each type is unique
        foreach (FloatyTextPrefab ftp in prefabsToLoad)
        {
            if ( floatyTypes.ContainsKey( ftp.type ) )
            {
                RxLog.Error("ERROR: duplicate FloatyTextType found: " + ftp.type, RxLog.ReportingMethod.LocalAndRemote );
                continue;
            }

            floatyTypes.Add( ftp.type, ftp );
        }
    }


    private void OnDestroy()
    {
        instance = null;
    }


    /// <summary>
    /// Used to clear all spawned prefabs.
    /// Call this method when a board has been reset
    /// </summary>
    public void clear()
    {
        // Destroys only prefabs that are currently animating and forgets the whole pool, so later
        // calls instantiate fresh copies.
        for( int i=0; i<spawnedPrefabs.Count; i++ )
        {
            Destroy(spawnedPrefabs[i].gameObject);
        }

        prefabsPool.Clear();
        spawnedPrefabs.Clear();
    }

	void Update()
	{
		// The index advances only when nothing was removed, so the entry that shifts into slot i
		// is not skipped.
		for( int i=0; i<queuedPrefabs.Count; )
		{
			queuedPrefabs[i].delayRemaining -= Time.deltaTime;
			if( queuedPrefabs[i].delayRemaining <= 0 )
			{
				spawnedPrefabs.Add( queuedPrefabs[i].prefab );
				queuedPrefabs[i].prefab.NullSafeSetActive( true );
				queuedPrefabs[i].prefab.Reset();
				queuedPrefabs.RemoveAt(i);
			}
            else
            {
                i++;
            }
		}

        // Entries are removed in place as they finish; i advances only for prefabs still running.
        for( int i=0; i<spawnedPrefabs.Count; )
        {
            // This handles combat characters whose corresponding body token gameobjects were removed by
            //  object pooling.
            if( spawnedPrefabs[i] == null )
            {
                spawnedPrefabs.RemoveAt( i );
                continue;
            }

            spawnedPrefabs[i].tick( Time.deltaTime );

            if( spawnedPrefabs[i].complete )
            {
                // Releasing the pool entry makes GetNextAvailable hand this copy out again; the
                // object itself stays alive but inactive.
                if( spawnedPrefabs[i].gameObject != null )
                {
                    spawnedPrefabs[i].gameObject.NullSafeSetActive( false );
                    if( prefabsPool.ContainsKey( spawnedPrefabs[i].type  ) )
                    {
                        int index = prefabsPool[spawnedPrefabs[i].type].IndexOf(spawnedPrefabs[i]);
                        if( index >= 0 )
                        {
                            prefabsPool[spawnedPrefabs[i].type][index].inuse = false;
                        }
                    }
                }

                spawnedPrefabs.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
    }


    /// <summary>
    /// Used to generate more floaty text prefabs.
    /// </summary>
    public FloatyTextPrefab factory( FloatyTextType type, string text, float delay = -1, IFloatyTextContainer targetContainer = null )
    {
        // Returns null for an unregistered type, so callers must check before using the result.
        if ( !floatyTypes.ContainsKey( type ) )
        {
            RxLog.Warning("ERROR: bad FloatyTextType found: " + type, RxLog.ReportingMethod.LocalAndRemote );
            return null;
        }

        GameObject available = GetNextAvailable( type );
        available.NullSafeSetActive( true );

        FloatyTextPrefab ftp = available.GetComponent<FloatyTextPrefab>();
        ftp.setText(text);
        ftp.inuse = true;
        // Staggering applies only when no explicit delay was given and the container spawned
        // something within the gap. Example with a gap of 0.2: if the last spawn was at 9.9 and
        // now is 10.0, the delay is 0.1 and the last spawn time becomes 10.1. A second call at
        // 10.0 then gets a delay of 0.3 and moves the time to 10.3, so floaties appear 0.2 seconds
        // apart.
        if( delay < 0 && targetContainer != null && targetContainer.lastFloatySpawnTime() > Time.time - floatyDelayMinTime )
        {
            delay = floatyDelayMinTime - ( Time.time - targetContainer.lastFloatySpawnTime() );
            targetContainer.setLastFloatySpawnTime( targetContainer.lastFloatySpawnTime() + floatyDelayMinTime );
        }

        // A delayed prefab is hidden and queued, and Update activates and resets it later. A
        // prefab with no delay starts at once and stamps the container with the current time.
        if( delay > 0 )
        {
            queuedPrefabs.Add( new QueuedPrefab( delay, ftp ) );
            ftp.NullSafeSetActive( false );
        }
        else
        {
            trackPrefab( ftp );
            ftp.Reset();
            if( targetContainer != null )
            {
                targetContainer.setLastFloatySpawnTime( Time.time );
            }
        }

        return ftp;
    }


    public void trackPrefab( FloatyTextPrefab ftp )
    {
        spawnedPrefabs.Add( ftp );
    }

    // -------------
    // prefab pooling
    private GameObject GetNextAvailable( FloatyTextType type )
    {
        // The first request for a type instantiates a copy and creates the type's pool list
        // holding it.
        List<FloatyTextPrefab> floatyList = prefabsPool.ContainsKey( type ) ? prefabsPool[ type ] : null;
        if (floatyList == null || floatyList.Count == 0)
        {
            GameObject obj = Instantiate(floatyTypes[type].gameObject);
            prefabsPool.Add( type, new List<FloatyTextPrefab>() );
            prefabsPool[ type ].Add( obj.GetComponent<FloatyTextPrefab>() );
            return obj;
        }

        // Linear search for the first free copy, which is returned as it is; factory reactivates
        // it and resets its text.
        for (int i = 0; i < floatyList.Count; i++)
        {
            if (!floatyList[i].inuse)
            {
                return floatyList[i].gameObject;
            }
        }

        // When every copy is in use, the pool grows by one more instance.
        GameObject newobj = Instantiate(floatyTypes[type].gameObject);
        prefabsPool[type].Add( newobj.GetComponent<FloatyTextPrefab>() );
        return newobj;
    }
}
