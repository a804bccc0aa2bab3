/*
 * Declares an empty MonoBehaviour component with no fields or behavior of its own.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManagerInGame : MonoBehaviour
{
}
