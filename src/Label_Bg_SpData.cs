/*
 * Copies its serialized width settings and sprite into the required Label_Bg_SpriteLength each
 * time it is enabled and resizes at once.
 */
using UnityEngine;

[RequireComponent(typeof(Label_Bg_SpriteLength))]
public class Label_Bg_SpData : MonoBehaviour
{
    public int MaxWith;
    public int BaseWith;
    public UISprite msprite;
    private Label_Bg_SpriteLength data;
    void Awake()
    {
        // Awake runs before OnEnable, so the reference is ready for the first enable.
        data = GetComponent<Label_Bg_SpriteLength>();    
    }

    void OnEnable()
    {
        data.MaxWith = MaxWith;
        data.BaseWith = BaseWith;
        data.mSprite = msprite;
        data.SetLength();
    }
}
