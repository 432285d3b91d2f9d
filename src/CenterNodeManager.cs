/*
 * Shows the tilt of one balance node. Each frame it compares the node's stored balance state with
 * the last one shown. On a change, it rotates the object about z with iTween and switches the ok
 * and ko indicator objects. It only reads the state, so it moves only after something else
 * recomputes the node's balance.
 */
using UnityEngine;


public class CenterNodeManager : MonoBehaviour
{
	public GameObject	balanceOkGo;
	public GameObject	balanceKoGo;

	private BalanceTreeNode	node;
	
	
	private LogProperties logP = new LogProperties("CenterNodeManager", false, false, true);
	public float	balAnimDuration = 2f;
	public float	balanceAngle = 20f;

	
	private BalanceTreeNodeInfoBalanceState curState = BalanceTreeNodeInfoBalanceState.Undefined;
	
	/// <summary>
	/// Resetting to Undefined gives a new node an immediate random tilt, even if it is balanced,
	/// until the next Update reads its real state.
	/// </summary>
	public void	SetNode(BalanceTreeNode n)
	{
		node = n;
		ChangeState(BalanceTreeNodeInfoBalanceState.Undefined);
	}
	

	void Update()
	{
		CheckNodeState();
	}

	private void CheckNodeState()
	{
		if(node != null)
		{
			BalanceTreeNodeInfoBalanceState s = node.GetBalance();
			if( s != curState)
			{
				Log.Debug(logP, "Balance #"+gameObject.name+" changed state "+curState+"->"+s);
				ChangeState(s);
			}
		}
	}


	
	private void SetBalancedIndicator(bool isBalanced)
	{
		if(isBalanced)
		{
			balanceOkGo.active = true;
			balanceKoGo.active = false;
		}
		else{
			balanceOkGo.active = false;
			balanceKoGo.active = true;
		}

	}

	private void ChangeState(BalanceTreeNodeInfoBalanceState state)
	{
		Vector3	rotate;
		
		switch(state)
		{
		case BalanceTreeNodeInfoBalanceState.Left:
			// Left tilts by +balanceAngle and Right by the negative angle, while Balanced returns
			// to 0; every rotation is local and takes balAnimDuration seconds.
			rotate = new Vector3(0,0,balanceAngle);
			SetBalancedIndicator(false);
			RotateBalance(rotate);
			break;
			
		case BalanceTreeNodeInfoBalanceState.Right:
			rotate = new Vector3(0,0,-balanceAngle);
			SetBalancedIndicator(false);
			RotateBalance(rotate);
			break;
			
		case BalanceTreeNodeInfoBalanceState.Balanced:
			rotate = new Vector3(0,0,0);
			SetBalancedIndicator(true);
			RotateBalance(rotate);
			break;			
			
		case BalanceTreeNodeInfoBalanceState.Undefined:
			if(GenericManager<DataManager>.Instance.gv.randGenerator.Next(2)==0){
				rotate = new Vector3(0,0,balanceAngle);
			} else {
				rotate = new Vector3(0,0,-balanceAngle);
			}
			SetBalancedIndicator(false);
			RotateBalance(rotate);
			break;			
			
		// Other states, such as Inconsistent, only show the ko indicator and keep the current
		// rotation.
		default:
			SetBalancedIndicator(false);
			break;
		}
		
		// Recorded last, so CheckNodeState does not replay the same change on the next frame.
		curState = state;
	}
	
	private void RotateBalance(Vector3 rotateVector)
	{
		iTween.RotateTo(gameObject, iTween.Hash("rotation", rotateVector, "easeType", "easeOutBack", "time", balAnimDuration, "islocal", true) );
	}

	
}
