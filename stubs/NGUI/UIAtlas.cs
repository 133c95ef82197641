// stand-in for NGUI 2.x UIAtlas: the sprite atlas a UISprite points at (art is not drawn here)
using UnityEngine;

public class UIAtlas : MonoBehaviour { }
