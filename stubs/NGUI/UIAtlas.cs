// Stand-in for NGUI's UIAtlas: the sprite atlas component; members are added by the areas that call them.
using UnityEngine;

public partial class UIAtlas : MonoBehaviour { }
