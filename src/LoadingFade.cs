/*
 * Base for loading-screen fades, each signalling completion through an optional callback.
 */
using UnityEngine;
using DG.Tweening;

public abstract class LoadingFade : MonoBehaviour
{
	public abstract void Init();

	public abstract void FadeIn(ED_Void callback);

	public abstract void FadeOut(ED_Void callback);
}
