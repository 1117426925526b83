// NGUI stand-in: UIAtlas, the sprite atlas a UISprite names; it holds no texture.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
