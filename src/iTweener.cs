/*
 * A fluent way to start iTween tweens from a GameObject: gameObject.MoveTo(v).Time(t).Delay(d)
 * .EaseType(e).IsLocal().Looptype(l).Execute() hands the collected arguments to the matching iTween
 * call. StopTweens stops the object's tweens, and tweeners() lists the ones running on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTweener
{
	public enum TweenType
	{
		MoveTo,
		MoveFrom,
		ScaleTo,
		ScaleFrom,
		RotateTo,
		RotateBy,
		ValueTo
	}

	private static readonly Dictionary<TweenType, Action<GameObject, Hashtable>> calls = new Dictionary<TweenType, Action<GameObject, Hashtable>>
	{
		{ TweenType.MoveTo, iTween.MoveTo },
		{ TweenType.MoveFrom, iTween.MoveFrom },
		{ TweenType.ScaleTo, iTween.ScaleTo },
		{ TweenType.ScaleFrom, iTween.ScaleFrom },
		{ TweenType.RotateTo, iTween.RotateTo },
		{ TweenType.RotateBy, iTween.RotateBy },
		{ TweenType.ValueTo, iTween.ValueTo }
	};

	public TweenType type;
	private readonly GameObject target;
	private readonly Hashtable args;

	public iTweener(GameObject target, TweenType type, Hashtable args)
	{
		this.target = target;
		this.type = type;
		this.args = args;
	}

	public iTweener Time(float seconds)
	{
		args["time"] = seconds;
		return this;
	}

	public iTweener Delay(float seconds)
	{
		args["delay"] = seconds;
		return this;
	}

	public iTweener EaseType(iTween.EaseType easeType)
	{
		args["easetype"] = easeType;
		return this;
	}

	public iTweener IsLocal(bool isLocal = true)
	{
		args["islocal"] = isLocal;
		return this;
	}

	public iTweener Looptype(iTween.LoopType loopType)
	{
		args["looptype"] = loopType;
		return this;
	}

	public void Execute()
	{
		calls[type](target, args);
	}
}

public class iTweenerList
{
	public List<iTweener> tweeners = new List<iTweener>();
}

public static class iTweenerExtensions
{
	public static iTweener MoveTo(this GameObject go, Vector3 position)
	{
		return new iTweener(go, iTweener.TweenType.MoveTo, iTween.Hash("position", position));
	}

	public static iTweener MoveFrom(this GameObject go, Vector3 position)
	{
		return new iTweener(go, iTweener.TweenType.MoveFrom, iTween.Hash("position", position));
	}

	public static iTweener ScaleTo(this GameObject go, Vector3 scale)
	{
		return new iTweener(go, iTweener.TweenType.ScaleTo, iTween.Hash("scale", scale));
	}

	public static iTweener ScaleFrom(this GameObject go, Vector3 scale)
	{
		return new iTweener(go, iTweener.TweenType.ScaleFrom, iTween.Hash("scale", scale));
	}

	public static iTweener RotateTo(this GameObject go, Vector3 euler)
	{
		return new iTweener(go, iTweener.TweenType.RotateTo, iTween.Hash("rotation", euler));
	}

	// The amount is in degrees; iTween's RotateBy counts whole turns.
	public static iTweener RotateBy(this GameObject go, Vector3 degrees)
	{
		return new iTweener(go, iTweener.TweenType.RotateBy, iTween.Hash("amount", degrees / 360f));
	}

	// iTween sends each value to the named method on the object.
	public static iTweener ValueTo(this GameObject go, float from, float to, string onUpdate)
	{
		return new iTweener(go, iTweener.TweenType.ValueTo, iTween.Hash("from", from, "to", to, "onupdate", onUpdate));
	}

	public static void StopTweens(this GameObject go)
	{
		iTween.Stop(go);
	}

	// Built from the iTween components running on the object; kinds the wrapper does not start are left out.
	public static iTweenerList tweeners(this GameObject go)
	{
		iTweenerList list = new iTweenerList();
		foreach(iTween tween in go.GetComponents<iTween>())
		{
			iTweener.TweenType type;
			if(Enum.TryParse(tween.type + tween.method, true, out type))
			{
				list.tweeners.Add(new iTweener(go, type, tween.tweenArguments));
			}
		}
		return list;
	}
}
