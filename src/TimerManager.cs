/*
 * Counts down timers keyed by GameObject and message name, and calls SendMessage on the object
 * once its timer reaches zero. Each frame subtracts Time.deltaTime from every entry, then gathers
 * expired ones into a separate list before removing them, so the list is never changed while being
 * iterated.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimerManager : GenericManager<TimerManager>
{
    LogProperties logP = new LogProperties("TimerManager", false, false, true);

    List<PendingTimer> pendingTimers = new List<PendingTimer>();

    protected override void ManagerAwake()
    {
        _StartupPriority = StartupPriorities.TimerManager;
    }

    public override void Initialize()
    {
    }

    void Update()
    {
        UpdateTimers();
    }

    public void RegisterTimer(GameObject listener, string MessageString, float t)
    {
        Log.Info(logP, "RegisterTimer for [" + listener.name + "] (String=" + MessageString + ",t=" + t + ") !");

        // Duplicates are kept: the same pair registered twice fires twice.
        pendingTimers.Add(new PendingTimer(listener, MessageString, t));
    }

    public void CancelTimer(GameObject listener, string messageString)
    {
        Log.Info(logP, "TimerManager : CancelTimer for [" + listener.name + "] (String=" + messageString + ") !");
        // Removes every entry matching both listener and message, duplicates included.
        pendingTimers.RemoveAll(m => (m.listener == listener && m.messageString == messageString));
    }

    void UpdateTimers()
    {
        // décrémente tous les timers
        foreach(PendingTimer timer in pendingTimers)
        {
            // Example: t=0.5 at 60 fps loses about 0.0167 per frame, so it expires around frame
            // 30.
            timer.timer -= Time.deltaTime;
        }

        // collecte les timers en timeout...
        List<PendingTimer> timedoutTimers = pendingTimers.FindAll(m => (m.timer <= 0));
        foreach(PendingTimer timer in timedoutTimers)
        {
            // A destroyed listener compares equal to null in Unity, so its timer is dropped
            // without sending.
            if(timer.listener != null)
            {
                Log.Info(logP, "TimerManager : UpdateTimer TIMEOUT for [" + timer.listener.name + "], sending String=" + timer.messageString + " !");
                // With DontRequireReceiver, a missing method is not an error.
                timer.listener.SendMessage(timer.messageString, SendMessageOptions.DontRequireReceiver);
            }
            pendingTimers.Remove(timer); // and remove them
        }
    }
}
