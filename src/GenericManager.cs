/*
 * Per-type singleton base for managers. The first instance of each T is kept across scene loads
 * and published through Instance, and later copies destroy their GameObject. A manager may own one
 * sub-manager GameObject, which is destroyed when replaced, on DestroySubManager, or when the
 * manager itself is destroyed.
 */
using UnityEngine;

public abstract class GenericManager<T> : BaseBehaviour where T : GenericManager<T>   
{
	protected static T instance;

    public static T Instance
	{
		get
		{
			return instance;
		}
	}

    protected virtual void ManagerAwake()
    {

    }
    
	protected virtual void ManagerOnApplicationQuit()
    {

    }

    public void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        
        // This runs for a duplicate too, since Destroy only takes effect later in the frame.
        ManagerAwake() ;
    }

    public void OnApplicationQuit()
    {
        ManagerOnApplicationQuit();

        Log.Info(logP, "OnApplicationQuit !");

        instance = null;
    }

    public void OnDestroy()
    {
        Log.Info(logP, "OnDestroy !");

        DestroySubManager();
    }
    
    public void RegisterSubManager(GameObject subM)
    {
        if(subManager)
        {
            Log.Warning(logP, "registerSubManager destroying previous submanager !");
            
            DestroySubManager();
        }
        
        subManager = subM ;
    }
    
    public void DestroySubManager()
    {
        if(subManager)
            Destroy(subManager);
    }

    private GameObject subManager;
    
    private LogProperties logP = new LogProperties("GenericManager", false, false, true);

}
