/*
 * Plain data record for one scenario dialogue line: talker, text, position and emotion, effect
 * flags, the bundle and file names of the background image, background sound and box image, and a
 * reference back to its ScenarioMaker. The constructor sets all the asset and text strings to
 * empty rather than null.
 */
using UnityEngine;

public class ScenarioMakerInfo
{
	public int scenarioNo;

	public int scenarioStep;

	public int tutorialtalkNo;

	public int scenarioTalkCount;

	public int scenarioTalkerNo;

	public string scenarioTalkerName;

	public string textComment;

	public int talkerPosKind;

	public int talkerEmotion;

	public bool isShakeEffect;

	public bool isOutEffect;

	public bool isBgOutEffect;

	public bool isBoxOutEffect;

	public string imageBgBundleName;

	public string imageBgFileName;

	public string soundBgBundleName;

	public string soundBgFileName;

	public string imageBoxBundleName;

	public string imageBoxFileName;

	public ScenarioMaker scenarioMaker;

	public ScenarioMakerInfo()
	{
		this.textComment = string.Empty;
		this.imageBgBundleName = string.Empty;
		this.imageBgFileName = string.Empty;
		this.soundBgBundleName = string.Empty;
		this.soundBgFileName = string.Empty;
		this.imageBoxBundleName = string.Empty;
		this.imageBoxFileName = string.Empty;
	}

	/// <summary>
	/// An empty finalizer still makes each instance go through the runtime's finalization queue
	/// before its memory is reclaimed.
	/// </summary>
	~ScenarioMakerInfo()
	{
	}
}
