/*
 * Button component whose click handler performs no action.
 */
using UnityEngine;

public class EventDungeonEnterBtn : MonoBehaviour 
{
    public void OnClick()
    {

    }

}
