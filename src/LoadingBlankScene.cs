/*
 * On wake, releases unused loaded assets and forces a garbage collection.
 */
using UnityEngine;
using System;

public class LoadingBlankScene : MonoBehaviour
{
	private void Awake()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
}
