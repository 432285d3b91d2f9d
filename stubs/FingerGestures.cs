// Stand-in for the FingerGestures input library and its TBComponent base: the host reports one
// finger going down, moving and going up at screen points, and this recognizes the gesture: down
// raises OnFingerDown; up within a few pixels of the start raises OnTap; a move farther raises
// OnDragBegin once, then OnDragMove for each move, and OnDragEnd on up.
using UnityEngine;

public static class FingerGestures
{
	public delegate void FingerDownHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void TapHandler(Vector2 fingerPos);
	public delegate void DragBeginHandler(Vector2 fingerPos, Vector2 startPos);
	public delegate void DragMoveHandler(Vector2 fingerPos, Vector2 delta);
	public delegate void DragEndHandler(Vector2 fingerPos);

	public static event FingerDownHandler OnFingerDown;
	public static event TapHandler OnTap;
	public static event DragBeginHandler OnDragBegin;
	public static event DragMoveHandler OnDragMove;
	public static event DragEndHandler OnDragEnd;

	private const float tapRadius = 5;
	private static Vector2 start, last;
	private static bool down, dragging;

	public static void FingerDown(Vector2 pos)
	{
		down = true;
		dragging = false;
		start = last = pos;
		if(OnFingerDown != null)
			OnFingerDown(0, pos);
	}

	public static void FingerMove(Vector2 pos)
	{
		if(!down)
			return;
		if(dragging)
		{
			if(OnDragMove != null)
				OnDragMove(pos, pos - last);
		}
		else if(Far(pos))
		{
			dragging = true;
			if(OnDragBegin != null)
				OnDragBegin(pos, start);
		}
		last = pos;
	}

	public static void FingerUp(Vector2 pos)
	{
		if(!down)
			return;
		if(!dragging && Far(pos))
			FingerMove(pos);
		down = false;
		if(dragging)
		{
			if(OnDragEnd != null)
				OnDragEnd(pos);
		}
		else if(OnTap != null)
			OnTap(pos);
	}

	private static bool Far(Vector2 pos)
	{
		Vector2 d = pos - start;
		return d.x * d.x + d.y * d.y > tapRadius * tapRadius;
	}
}

public class TBComponent : MonoBehaviour
{
	public delegate void EventHandler<T>(T source);

	public class Message
	{
		public string methodName;
		public Message(string methodName) { this.methodName = methodName; }
	}

	public int FingerIndex { get; protected set; }
	public Vector2 FingerPos { get; protected set; }

	/// <summary>Sends the message's method name to this object.</summary>
	protected bool Send(Message msg)
	{
		gameObject.SendMessage(msg.methodName, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
