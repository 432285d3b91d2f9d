/*
 * Builds the level-select screen. Initialize registers with the main menu manager, creates one
 * numbered button per level of the current episode, and asks the panel to lay them out. A press
 * selects that level and starts the game unless the level is still locked.
 */
using UnityEngine;


public class GameLevelSelectManager : GenericManager<GameLevelSelectManager>
{
	public ButtonPanelManager buttonPanel;
	public Transform buttonPrefab;
	
	private LogProperties logP = new LogProperties("GameLevelSelectManager", false, false, true);

    protected override void ManagerAwake()
    {
        _StartupPriority = StartupPriorities.SubManagerLvl2;
    }

    public override void Initialize()
    {
        MainMenuManager.Instance.RegisterSubManager(gameObject);

        FillButtonPanel();
    }

    private void FillButtonPanel()
    {
        for (int i = 0; i < DataManager.Instance.gd.myGame.episode[DataManager.Instance.gv.currentGameId].level.Length; i++)
        {
            // Button names are 1-based, and buttonPressed subtracts one to get the level index.
            Transform t = InstanciatePanelButton((i + 1).ToString());
            t.GetComponent<GameLevelButtonHandler>().SetAllChildActiveState(false);

            buttonPanel.Insert(t);
        }
        
        buttonPanel.RecalculatePositions();
    }

    private Transform InstanciatePanelButton(string buttonName)
    {
        Transform tmpObj = Instantiate(buttonPrefab, transform.position, transform.rotation) as Transform;
        tmpObj.name = buttonName;
        
       
        tmpObj.FindChild("Label").gameObject.GetComponent<TextMesh>().text = buttonName;
        
        return tmpObj;
    }


    public void buttonPressed(string buttonName)
    {
        Log.Info(logP, "buttonPressed received from " + buttonName);
        
		int levelId = int.Parse(buttonName) - 1;
		
		// A level is open only up to one past the last finished level. For example, with
		// lastFinishedLevelId 2, buttons 1 to 4 (indices 0 to 3) work and button 5 is ignored.
		if(levelId > DataManager.Instance.pd.myPlayerData.episode[DataManager.Instance.gv.currentGameId].lastFinishedLevelId + 1)
		{
			return ;
		}
		
        DataManager.Instance.gv.currentGameLevelId = int.Parse(buttonName) - 1 ;

        MainMenuManager.Instance.goGame();
    }
}
