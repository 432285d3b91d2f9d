/*
 * Defers initialization of registered BaseBehaviour components. On each Update, the components
 * registered since the last pass are sorted by startup priority, initialized in that order, and
 * then the list is emptied.
 */
using UnityEngine;
using System.Collections;

public class StartupManager : GenericManager<StartupManager> {
	
	private LogProperties logP = new LogProperties("StartupManager", false, true, true);


    private ArrayList componentList = new ArrayList();
	
	
   protected override void ManagerAwake() 
    {
        _StartupPriority = StartupPriorities.StartupManager;
	}

    public override void Initialize()
    {
       
	}

	
	void Update()
	{
		
        if (componentList.Count <= 0)
            return ;
	
		Log.Debug(logP, "StartupManager: Update()");
		
        // ArrayList.Sort uses BaseBehaviour.CompareTo, which orders ascending by the priority
        // enum's underlying value.
        componentList.Sort();
        foreach (BaseBehaviour component in componentList)
        {
            // Destroyed components, which Unity reports as null, and components already
            // initialized are skipped.
            if(component != null && !component._initialized)
            {
                Log.Debug(logP, "Initializing " + component + " @ priority " + component._StartupPriority);
			    initializeObject(component);
            }
        }
		componentList.Clear();
    }

	public virtual void registerStartup(BaseBehaviour behaviour)
	{
		Log.Debug(logP, "Registering " + behaviour + " @ priority " + behaviour._StartupPriority);
        componentList.Add(behaviour);
    }

    private void initializeObject(BaseBehaviour behaviour)
    {
        behaviour.Initialize();
        behaviour._initialized = true;
	}
}
