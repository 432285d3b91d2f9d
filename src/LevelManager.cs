/*
 * Builds the current level and detects when it is won. BuildLevel takes the level's balance tree
 * from GameManager and detaches its free leaves. The remaining tree becomes the balance, and the
 * free leaves go into the store. Each attach calls CheckLevelWon; once the balance is level and
 * every leaf is hanging, the win sequence locks the leaves and hides the back button. It then
 * plays a sound, waits, shows the score panel and tells GameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManager : GenericManager<LevelManager>
{
	private static LogProperties logP = new LogProperties("LevelManager", false, false, true);
	
	// NECESSARY DEPENDANCIES
	public BalanceManager balanceManager;
	public StoreManager storeManager;
	private NodeFactory nodeFactory;
	
	// UI STUFF
	public Transform wonPanel;
	public Transform inGameBackButton;
	
	// SOUND STUFF
	public AudioClip levelWonAudioClip;
	
	// BEHAVIOUR STUFF
	private float waitTimeOnWon = 1; // Temps d'attente avant d'afficher le panel de level won
	
	#region Managers' Lifecycle Methods
	protected override void ManagerAwake()
	{
		_StartupPriority = StartupPriorities.SubManagerLvl3;
	}
	
	/// <summary>
	/// Registers with GameManager before building, so the level exists only after that
	/// registration.
	/// </summary>
	public override void Initialize()
	{
		Log.Debug(logP, "Start !");
		
		GenericManager<GameManager>.Instance.RegisterSubManager(gameObject);
		
		BuildLevel();
	}
	#endregion
	
	#region Level Getter/Setter
	public void CheckLevelWon()
	{
		// Both conditions must hold: the balance must be level and no leaf may be left free or
		// stored.
		if(balanceManager.IsBalanced() && GetNodeFactory().IsAllLeavesAttached())
		{
			Log.Info(logP, "LEVEL WON !!!");
			StartCoroutine(LevelWon());
		}
	}
	
	IEnumerator LevelWon()
	{
		// SET EVERYTHING UNMOVEABLE
		GetNodeFactory().SetAllLeavesUnmoveable();
		
		// HIDE THE GAME BACK BUTTON
		iTween.MoveTo(inGameBackButton.gameObject, iTween.Hash("position", new Vector3(-100, -10, 0), "easeType", "easeOutBack", "time", 0.5, "islocal", false));
		
		// PLAY THE LEVEL_WON SOUND
		AudioManager.PlayClip(levelWonAudioClip, transform, 1);
		
		// WAIT
		yield return new WaitForSeconds(waitTimeOnWon);
		
		ShowWonPanel();
		
		GenericManager<GameManager>.Instance.LevelWon();
	}
	
	private void ShowWonPanel()
	{
		// SCORE
		GamePanelHandler gph = wonPanel.GetComponent<GamePanelHandler>();
		gph.SetScore(GenericManager<GameManager>.Instance.GetCurrentLevelScore());
		
		gph.GoToScreen();
	}
	
	public void BuildLevel()
	{
		BalanceTreeNode balanceTreeNode = GenericManager<GameManager>.Instance.GetLevelBalanceTree();
		
		Log.Debug(logP, "BuildLevel, level tree is : "+balanceTreeNode.ToStringRecurse());
		
		// The free nodes are taken out of the tree before the balance is built, so the built
		// balance holds only the fixed parts.
		List<BalanceTreeNode> freeNodeList = balanceTreeNode.RemoveFreeNodesRecurse();
			
		balanceManager.BuildBalance(balanceTreeNode);
		
		// With no free nodes the store is not filled at all.
		if(freeNodeList.Count > 0)
		{
			storeManager.FillStore(freeNodeList);
		}
	}
	
	#endregion
	
	private NodeFactory GetNodeFactory()
	{
		if(nodeFactory == null)
		{
			nodeFactory = (NodeFactory)FindObjectOfType(typeof(NodeFactory));
		}
		return nodeFactory;
	}
}
