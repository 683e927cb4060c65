/*
 * On Start, gives the sibling Cell_StageMonster the creature reported by a parent that implements
 * IUseCreature.
 */
using UnityEngine;

[RequireComponent(typeof(Cell_StageMonster))]
public class CreatureThum_UseInterface : MonoBehaviour {

	IUseCreature _useCreature;
	Cell_StageMonster _cellStageMon;
	void Start () {

		_useCreature = CommonFunc.GetComponentInParent<IUseCreature>(this);
		_cellStageMon = GetComponent<Cell_StageMonster>();
		_cellStageMon.UserCreature = _useCreature.GetUsingCreature();

	}

}
