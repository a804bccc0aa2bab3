// Stand-in for NGUI's UIRoot: the component of the "UI Root" object that the UI hangs under.
using UnityEngine;

public partial class UIRoot : MonoBehaviour
{
}
