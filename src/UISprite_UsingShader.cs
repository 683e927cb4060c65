using UnityEngine;

// A sprite drawn with its own shader; the shader only matters to the renderer.
public class UISprite_UsingShader : UISprite {
}
