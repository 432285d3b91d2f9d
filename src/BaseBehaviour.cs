/*
 * Base class for components whose setup runs in Initialize. Start passes the component to the
 * StartupManager instance when one exists, and otherwise calls Initialize at once. CompareTo
 * orders components by startup priority.
 */
using UnityEngine;
using System;

public abstract class BaseBehaviour : MonoBehaviour, IComparable {
	
	[HideInInspector()]
	public bool _initialized = false;
	public abstract void Initialize();
    [NonSerialized()]
	public StartupPriorities _StartupPriority = StartupPriorities.Default;

    public int CompareTo(object obj)
    {
        if (obj is BaseBehaviour)
        {
            BaseBehaviour a = (BaseBehaviour)obj;
            return this._StartupPriority.CompareTo(a._StartupPriority);
        }
        return 0;
	}

	public virtual void Start()
	{	
        if (StartupManager.Instance != null)
        {
            StartupManager.Instance.registerStartup(this);
        }
        else
        {
            Initialize();
        }
    }

    public virtual void LateUpdate()
    {
        // When there is no startup manager, the flag is set here, one frame step after Start has
        // called Initialize directly.
        if (StartupManager.Instance == null)
        {
            _initialized = true;
        }
    }
}
