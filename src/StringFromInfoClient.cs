/*
 * Sets a label from the client data stored under ClientInfoKey. Parsed JSON is walked through keys
 * in order, e.g. ["a","b"] reads node["a"]["b"]. Objects and arrays are shown as JSON text and
 * scalars as their value. Data that parses to null is shown raw.
 */
using UnityEngine;

public class StringFromInfoClient : MonoBehaviour
{
    public string ClientInfoKey;
    public string[] keys;
    public UILabel lb;

    void Awake()
    {
        var node = SimpleJSON.JSONNode.Parse(SingleInstance<ClientDataManager>.Instance.getClientData(ClientInfoKey));
        if (node != null)
        {
            if (keys != null)
            {
                foreach (var key in keys)
                {
                    node = node[key];
                }
            }

            lb.text = node.Count > 0 ? node.ToString() : node.Value;
        }
        else
        {
            lb.text = SingleInstance<ClientDataManager>.Instance.getClientData(ClientInfoKey);
        }
    }
}
