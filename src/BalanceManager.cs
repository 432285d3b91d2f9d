/*
 * Builds the scene objects for a balance tree and reports whether the whole tree balances.
 * BuildBalance must run before IsBalanced, since IsBalanced reads the stored root. Tree levels
 * alternate: even levels become balance objects made by the factory, and odd levels bind to the
 * arms of the balance above. Leaves become weights or balloons hung on their arm.
 */
using UnityEngine;

public class BalanceManager : MonoBehaviour
{
    
	private BalanceTreeNode rootNode;
	
    private NodeFactory nodeFactory;

    private LogProperties logP = new LogProperties("BalanceManager",true,true,true);
	
	#region Public API
	public bool IsBalanced(){
        if (rootNode.IsAllBalanced())
        {
            return true;
        }
        else
        {
            return false;
        }
	}
	
	public void BuildBalance(BalanceTreeNode balanceTree){
		rootNode = balanceTree;
        Log.Debug(logP, "Building [" + balanceTree.ToStringRecurse() + "]");
		BuildBalanceRecurse(balanceTree,null,0);
		rootNode.CalculateAllBalance();
	}
	
	/// <summary>
	/// Example: the root at level 0 gets balance 0 and no parent. Its two children at level 1 bind
	/// to its LeftNode and RightNode arms. An inner node at level 2 then gets balance 1, hung under
	/// that arm.
	/// </summary>
	private void BuildBalanceRecurse(BalanceTreeNode node, Transform parentObject, int level){
		
		Transform obj = null;
		int newLevel = level+1;
		if(node.IsLeaf()){
			
			if(node.IsWeight()){
                obj = GetNodeFactory().GetWeight(transform.position, transform.rotation);
			}else{
                obj = GetNodeFactory().GetBalloon(transform.position, transform.rotation);
            }
			
			LeafManager leaf = obj.GetComponent(typeof(LeafManager)) as LeafManager;
			leaf.SetNode(node);
			
			if(leaf.AttachTo(parentObject)){
				throw new System.ArgumentException("Error cannot attach leaf node to tree !");
			}
			
			if(node.IsFixed()){
				leaf.SetUnmoveable();
			}
		}else{
			
			
			if(level%2 == 0){
                obj = GetNodeFactory().GetBalance(level/2, transform.position, transform.rotation);
				if(parentObject != null){
					AttachToNode attNode = obj.GetComponent(typeof(AttachToNode)) as AttachToNode;
					attNode.AttachTo(parentObject);
				}
				CenterNodeManager armNode = obj.GetComponent(typeof(CenterNodeManager)) as CenterNodeManager;
				armNode.SetNode(node);
				// Both children are recursed into without a null check, so each even-level inner
				// node needs both of them.
				BuildBalanceRecurse(node.GetLeftNode(), obj.Find("LeftNode"), newLevel);
				BuildBalanceRecurse(node.GetRightNode(), obj.Find("RightNode"),newLevel);
				
			}else{
				ArmNodeManager armManager = parentObject.GetComponent(typeof(ArmNodeManager)) as ArmNodeManager;
				armManager.SetNode(node);
				armManager.SetRootNode(rootNode);	
				
				if(node.GetLeftNode() != null){
					BuildBalanceRecurse(node.GetLeftNode(), parentObject, newLevel);
				}
				
				if(node.GetRightNode() != null){
					BuildBalanceRecurse(node.GetRightNode(), parentObject, newLevel);
				}
			}
		}
	}
	
	#endregion

    private NodeFactory GetNodeFactory()
    {
        if (nodeFactory == null) nodeFactory = FindObjectOfType(typeof(NodeFactory)) as NodeFactory;
        return nodeFactory;
    }
}
