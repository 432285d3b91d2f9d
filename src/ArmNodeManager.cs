/*
 * Links one arm of a balance object to its tree node. Attaching or detaching a leaf changes that
 * node and then recomputes balance from the root. A marker can also be shown where a leaf could
 * hang. SetNode and SetRootNode must both be called before attaching, detaching or showing a
 * target, because each of those uses the stored nodes. The node factory is looked up in the scene
 * once and then cached.
 */
using UnityEngine;

public class ArmNodeManager : MonoBehaviour {
	
	private BalanceTreeNode myBalanceTreeNode;
	private BalanceTreeNode myBalanceTreeRoot;

    private NodeFactory nodeFactory;

    private Transform leafTarget;

    private float leafTargetOffset = 3;
    private float leafTargetZPos = -1;

    private LogProperties logP = new LogProperties("ArmNodeManager", false, false, true);
	
	public void SetNode(BalanceTreeNode n){
		myBalanceTreeNode = n;
	}
	
	public void SetRootNode(BalanceTreeNode root){
		myBalanceTreeRoot = root;
	}
	
	
	/// <summary>
	/// Balance is recomputed from the root even when the attach fails, and the attach result is
	/// returned as is.
	/// </summary>
	public bool AttachBalanceTreeNode(BalanceTreeNode childNode){
		bool ret = myBalanceTreeNode.AttachLeafNode(childNode);
		myBalanceTreeRoot.CalculateAllBalance();
		return ret;
	}
	
	public void DetachBalanceTreeNode(BalanceTreeNode childNode){
		myBalanceTreeNode.DetachLeafNode(childNode);
		myBalanceTreeRoot.CalculateAllBalance();
	}

    public void showLeafTargetFor(BalanceTreeNode leafNode) {

        Log.Info(logP, "[" + gameObject.name + "] : showLeafTargetFor !");
        // on commence pas cacher la cible précédente
        hideLeafTarget();

        if (myBalanceTreeNode.CanAttachLeafNode(leafNode)) //on montre une cible seulement si c'est atachable
        {
            // A weight's marker is placed leafTargetOffset below the DownHook, and any other
            // leaf's marker the same distance above the UpHook. Both sit at leafTargetZPos and are
            // parented to this arm, so they move with it.
            if (leafNode.IsWeight()) // c'est un poid => cible en haut
            {
                Vector3 tmp = transform.FindChild("DownHook").position;
                Vector3 pos = new Vector3(tmp.x, tmp.y - leafTargetOffset, leafTargetZPos);
                leafTarget = GetNodeFactory().GetLeafTarget(pos, Quaternion.identity);
                leafTarget.parent = transform;
            }
            else // c'est un nuages => cible en bas
            {
                Vector3 tmp = transform.FindChild("UpHook").position;
                Vector3 pos = new Vector3(tmp.x, tmp.y + leafTargetOffset, leafTargetZPos);
                leafTarget = GetNodeFactory().GetLeafTarget(pos, Quaternion.identity);
                leafTarget.parent = transform;
            }
        }
    }

    public void hideLeafTarget()
    {

        Log.Info(logP, "[" + gameObject.name + "] : hideLeafTarget !");
        // Unity's bool check on an object is false for null and for destroyed objects, so a marker
        // that is already gone is skipped.
        if (leafTarget) leafTarget.GetComponent<LeafTargetManager>().AutoDestroy();
    }

    private NodeFactory GetNodeFactory()
    {
        if (nodeFactory == null) nodeFactory = FindObjectOfType(typeof(NodeFactory)) as NodeFactory;
        return nodeFactory;
    }

}
