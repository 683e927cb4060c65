/*
 * On start, has GameManager size the sibling UISprite at scale 1.0, provided the sprite and its
 * atlas exist.
 */
using UnityEngine;

public class SpriteOriginSize : MonoBehaviour
{
    UISprite sprite;

    private void Start()
    {
        sprite = GetComponent<UISprite>();
        if ((sprite != null) && (sprite.atlas != null))
        {
            SingleInstance<GameManager>.Instance.setSpriteOriginSize(sprite, 1.0f);
        }
    }
}
