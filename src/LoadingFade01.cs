/*
 * Fades a child widget named Widget between transparent and opaque over 0.6 seconds with DOTween.
 * Init must run first, to find the widget and hide it.
 */
using UnityEngine;
using DG.Tweening;

public class LoadingFade01 : LoadingFade
{
	protected UIWidget mWidget;

	public override void Init()
	{
		mWidget = WJUtils.FindComponent<UIWidget>(gameObject, "Widget");

		mWidget.alpha = 0;
	}

	public override void FadeIn(ED_Void callback)
	{
		// The tween starts from the current alpha, so a fade begun part-way continues from there.
		DOTween.To(() => {
			return mWidget.alpha;
		}, (float a) => {
			mWidget.alpha = a;
		}, 1, 0.6f).OnComplete(() => {
			if (callback != null)
			{
				callback();
			}
		});
	}

	public override void FadeOut(ED_Void callback)
	{
		DOTween.To(() => {
			return mWidget.alpha;
		}, (float a) => {
			mWidget.alpha = a;
		}, 0, 0.6f).OnComplete(() => {
			if (callback != null)
			{
				callback();
			}
		});
	}
}
