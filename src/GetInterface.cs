/*
 * Looks up an IFindFromDic<T> up the parent chain once, then finds the stored key through it.
 */
using UnityEngine;

public class GetInterface<T>
{
    public IFindFromDic<T> Get;
    private string key;

    public GetInterface(MonoBehaviour mono, string _key)
    {
        this.Get = mono.GetComponentInParent<IFindFromDic<T>>();
        this.key = _key;
    }

    public T Find()
    {
        return this.Get.Find(this.key);
    }
}
