/*
 * Data record for one scenario step. The constructor sets every string field to empty, both focus
 * lists to new empty lists, and the flags and numbers to false or zero, so code reading a new step
 * needs no null checks on those fields.
 */
using System.Collections.Generic;

public class ScenarioStepInfo
{
	public int stepNo;
	public string scene;
	public string type;
    public string stage;
	public string condition;
	public List<ScenarioFocusInfo> focus_target;
	public List<ScenarioFocusInfo> focus_view;
	public bool network;
	public string talk;
	public float talk_delay;
	public string stage_info;
	public string save_point;
	public bool remove_save_point;
	public bool server_data;
	public string execute_key;
	public string execute_tutorial;
	public string tutorial_limit;
	public int execute_battle_result;
	public string isContinueInfo;
    public bool preventPass;
		
	// IsExitPopup
	public bool IsExitPopup;
	/// <summary>
	/// stepNo is not set here and keeps its default of 0.
	/// </summary>
	public ScenarioStepInfo()
	{
		scene = string.Empty;
		type = string.Empty;
        stage = string.Empty;
		condition = string.Empty;
		focus_target = new List<ScenarioFocusInfo>();
		focus_view = new List<ScenarioFocusInfo>();
		network = false;
		talk = string.Empty;
		talk_delay = 0.0f;
		stage_info = string.Empty;
		save_point = string.Empty;
		remove_save_point = false;
		server_data = false;
		execute_key = string.Empty;
		execute_tutorial = string.Empty;
		tutorial_limit = string.Empty;
		execute_battle_result = 0;
		isContinueInfo = string.Empty;
        preventPass = false;
		IsExitPopup = false;
	}
	~ScenarioStepInfo(){}
}
