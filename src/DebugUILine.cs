/*
 * An empty MonoBehaviour component, with no fields, methods or callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugUILine : MonoBehaviour
{
}
