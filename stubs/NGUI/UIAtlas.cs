// Stand-in for NGUI's UIAtlas: a texture atlas of named sprites.
using UnityEngine;

public partial class UIAtlas : MonoBehaviour
{
}
