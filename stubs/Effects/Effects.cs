// Stand-in for the sprite shader effects (2DxFX's _2dxFX_Shiny_Reflect, SpriteOutline): empty components,
// nothing is drawn.
using UnityEngine;

public class _2dxFX_Shiny_Reflect : MonoBehaviour { }

public class SpriteOutline : MonoBehaviour { }
