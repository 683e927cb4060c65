/*
 * IsNoti is true only when the first UserChat JSON element equals 1; an absent node leaves it
 * unchanged.
 */
using UnityEngine;

public class UserChat
{
    public bool IsNoti { get; private set; }

    public UserChat()
    {
    }

    public void setJsonData(SimpleJSON.JSONNode data)
    {
        if (data["UserChat"] != null)
        {
            var userchat = data["UserChat"];
            this.IsNoti = userchat[0].AsInt == 1 ? true : false;
        }
    }
}
