// A small working replacement for the tween components: each moves one value from `from` to `to` over
// `duration` seconds of the engine's frames, after `delay` the first time, and when it gets to either
// end it stops and sends `finishMessage` to `receiver`. An enabled tween plays forward from the start.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float					duration		=	1f;
	public float					delay;
	public GameObject				receiver;
	public string					finishMessage;
	float							factor;
	int								direction		=	1;
	int								startAt			=	-1;

	public void PlayForward() { direction = 1; enabled = true; }
	public void PlayReverse() { direction = -1; enabled = true; }
	public void ResetToBeginning() { factor = direction > 0 ? 0f : 1f; Sample(factor); }
	protected abstract void Sample(float factor);

	void Update()
	{
		if (startAt < 0) startAt = Engine.time + (int)(delay * 1000f);
		if (Engine.time < startAt) return;
		factor	=	Math.Clamp(factor + direction * Engine.frame / (duration * 1000f), 0f, 1f);
		Sample(factor);
		if (factor != (direction > 0 ? 1f : 0f)) return;
		enabled	=	false;
		if (receiver != null) receiver.SendMessage(finishMessage);
	}
}

public class TweenAlpha : UITweener
{
	public float					from			=	1f;
	public float					to				=	1f;
	public float					alpha			=	1f;

	protected override void Sample(float factor) { alpha = from + (to - from) * factor; }
}

public class TweenAlphaText : TweenAlpha {}

public class TweenPosition : UITweener
{
	public Vector3					from;
	public Vector3					to;

	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale2dtk : UITweener
{
	public Vector3					from;
	public Vector3					to;
	public Vector3					scale;

	protected override void Sample(float factor) { scale = Vector3.Lerp(from, to, factor); }
}
