/*
 * Two components that store a finger index and screen position, then notify listeners first
 * through a C# event and then through a named message sent by the base class. Both raise methods
 * always return true, and tapMode is stored but not read here.
 */
using UnityEngine;

/// <summary>
/// This case is inherited from TBComponent
/// It's mainly used by Framework for UI event handling
/// </summary>
[AddComponentMenu("FingerGestures/Toolbox/LongPress")]
public class TBLongPress : TBComponent
{
    public event TBComponent.EventHandler<TBLongPress> OnLongPress;

    public TBComponent.Message message = new TBComponent.Message("OnLongPress");

    /// <summary>
    /// The event fires only when a handler is subscribed, but the message is sent every time.
    /// </summary>
    public bool RaiseLongPress(int fingerIndex, Vector2 fingerPos)
    {
        FingerIndex = fingerIndex;
        FingerPos = fingerPos;

        if (OnLongPress != null)
            OnLongPress(this);

        Send(message);

        return true;
    }
}

[AddComponentMenu("FingerGestures/Toolbox/Tap")]
public class TBTap : TBComponent
{
    public event TBComponent.EventHandler<TBTap> OnTap;

    public TapMode tapMode;

    public TBComponent.Message message = new TBComponent.Message("OnTap");

    public enum TapMode
    {
        SingleTap,
        DoubleTap,
    };

    public bool RaiseTap(int fingerIndex, Vector2 fingerPos)
    {
        FingerIndex = fingerIndex;
        FingerPos = fingerPos;

        if (OnTap != null)
            OnTap(this);

        Send(message);

        return true;
    }
}
