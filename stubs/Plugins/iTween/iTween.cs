// Stand-in for iTween: a small tween engine on the frame loop. Each ValueTo/ScaleTo/ShakePosition
// call adds an iTween component to the target GameObject; its Update waits "delay" seconds, then
// runs "time" seconds (default 1) along "easetype" (default easeOutExpo), sending "onupdate" with
// the current value to "onupdatetarget" and at the end "oncomplete" (with "oncompleteparams") to
// "oncompletetarget" (both targets default to the tweened GameObject), then removes itself.
// Hash keys are read without regard to case ("onUpdate" == "onupdate"), numbers of any type are
// taken as float.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only four ease curves exist here; iTween has many more, such as linear and spring.
	/// </summary>
	public enum EaseType
	{
		easeInOutQuad,
		easeInOutCubic,
		easeInOutBack,
		easeOutExpo,
	}

	private enum Kind
	{
		Value,
		Scale,
		ShakePosition,
	}

	/// <summary>
	/// The shake draws from System.Random, so seeding UnityEngine.Random does not repeat a shake
	/// here, unlike iTween, which draws from UnityEngine.Random.
	/// </summary>
	private static readonly System.Random random = new System.Random();

	private Kind kind;
	private Hashtable args;
	private float time;
	private float delay;
	private EaseType easeType;
	private bool started;
	private bool finished;
	private float elapsed;

	// value tween
	private object valueFrom;
	private object valueTo;

	// scale / shake
	private Vector3 startVector;
	private Vector3 endVector;
	private bool isLocal;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2)
		{
			table.Add(args[i], args[i + 1]);
		}
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		args = Clean(args);
		if (args == null || !args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to"))
		{
			Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
			return;
		}
		object from = Numeric(args["from"]);
		object to = Numeric(args["to"]);
		if (from == null || to == null || from.GetType() != to.GetType())
		{
			Debug.LogError("iTween Error: ValueTo() 'from' and 'to' values must be of the same type.");
			return;
		}
		iTween tween = Launch(target, Kind.Value, args);
		tween.valueFrom = from;
		tween.valueTo = to;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		args = Clean(args);
		if (args == null)
		{
			return;
		}
		Launch(target, Kind.Scale, args);
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		args = Clean(args);
		if (args == null)
		{
			return;
		}
		Launch(target, Kind.ShakePosition, args);
	}

	private static Hashtable Clean(Hashtable args)
	{
		return args == null ? null : new Hashtable(args, StringComparer.OrdinalIgnoreCase);
	}

	private static object Numeric(object value)
	{
		if (value is int || value is long || value is short || value is byte || value is double || value is decimal || value is float)
		{
			return Convert.ToSingle(value);
		}
		return value;
	}

	private static float GetFloat(Hashtable args, string key, float fallback)
	{
		return args.Contains(key) && args[key] != null ? Convert.ToSingle(args[key]) : fallback;
	}

	private static iTween Launch(GameObject target, Kind kind, Hashtable args)
	{
		if (kind != Kind.Value)
		{
			// A new scale or shake replaces one of the same kind still running on the object;
			// value tweens run side by side.
			foreach (iTween other in target.GetComponents<iTween>())
			{
				if (other.kind == kind && !other.finished)
				{
					other.finished = true;
					Destroy(other);
				}
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		// Keys that iTween reads, such as speed, looptype, ignoretimescale, onstart and name, are
		// ignored here, so time is always in seconds of scaled game time and a tween never loops.
		tween.time = GetFloat(args, "time", 1f);
		tween.delay = GetFloat(args, "delay", 0f);
		tween.easeType = EaseType.easeOutExpo;
		if (args.Contains("easetype"))
		{
			object ease = args["easetype"];
			if (ease is EaseType)
			{
				tween.easeType = (EaseType)ease;
			}
			else if (ease is string)
			{
				Enum.TryParse((string)ease, true, out tween.easeType);
			}
		}
		tween.isLocal = args.Contains("islocal") && Convert.ToBoolean(args["islocal"]);
		return tween;
	}

	private void Update()
	{
		if (finished)
		{
			return;
		}
		if (!started)
		{
			delay -= Time.deltaTime;
			if (delay > 0f)
			{
				return;
			}
			Begin();
			started = true;
		}

		elapsed += Time.deltaTime;
		float percentage = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		Apply(percentage);
		if (percentage >= 1f)
		{
			finished = true;
			Send("oncomplete", "oncompletetarget", args.Contains("oncompleteparams") ? args["oncompleteparams"] : null);
			Destroy(this);
		}
	}

	private void Begin()
	{
		switch (kind)
		{
			case Kind.Scale:
				startVector = transform.localScale;
				endVector = startVector;
				if (args.Contains("scale"))
				{
					object scale = args["scale"];
					endVector = scale is Transform ? ((Transform)scale).localScale : (Vector3)scale;
				}
				endVector = new Vector3(GetFloat(args, "x", endVector.x), GetFloat(args, "y", endVector.y), GetFloat(args, "z", endVector.z));
				break;
			case Kind.ShakePosition:
				startVector = isLocal ? transform.localPosition : transform.position;
				endVector = args.Contains("amount") ? (Vector3)args["amount"] : Vector3.zero;
				endVector = new Vector3(GetFloat(args, "x", endVector.x), GetFloat(args, "y", endVector.y), GetFloat(args, "z", endVector.z));
				break;
		}
	}

	private void Apply(float percentage)
	{
		switch (kind)
		{
			case Kind.Value:
				Send("onupdate", "onupdatetarget", ValueAt(percentage));
				break;
			case Kind.Scale:
				transform.localScale = new Vector3(
					Ease(startVector.x, endVector.x, percentage),
					Ease(startVector.y, endVector.y, percentage),
					Ease(startVector.z, endVector.z, percentage));
				break;
			case Kind.ShakePosition:
				// The shake dies down over the tween and ends back at the start position.
				Vector3 position = startVector;
				if (percentage < 1f)
				{
					float left = 1f - percentage;
					position = new Vector3(
						startVector.x + Shake(endVector.x * left),
						startVector.y + Shake(endVector.y * left),
						startVector.z + Shake(endVector.z * left));
				}
				if (isLocal)
				{
					transform.localPosition = position;
				}
				else
				{
					transform.position = position;
				}
				break;
		}
	}

	private static float Shake(float amount)
	{
		return (float)(random.NextDouble() * 2.0 - 1.0) * amount;
	}

	private object ValueAt(float percentage)
	{
		if (valueFrom is float)
		{
			return Ease((float)valueFrom, (float)valueTo, percentage);
		}
		if (valueFrom is Vector2)
		{
			Vector2 a = (Vector2)valueFrom;
			Vector2 b = (Vector2)valueTo;
			return new Vector2(Ease(a.x, b.x, percentage), Ease(a.y, b.y, percentage));
		}
		if (valueFrom is Vector3)
		{
			Vector3 a = (Vector3)valueFrom;
			Vector3 b = (Vector3)valueTo;
			return new Vector3(Ease(a.x, b.x, percentage), Ease(a.y, b.y, percentage), Ease(a.z, b.z, percentage));
		}
		if (valueFrom is Color)
		{
			Color a = (Color)valueFrom;
			Color b = (Color)valueTo;
			return new Color(Ease(a.r, b.r, percentage), Ease(a.g, b.g, percentage), Ease(a.b, b.b, percentage), Ease(a.a, b.a, percentage));
		}
		// Rect and other types are not eased here: the callback gets from until the last frame and
		// then to, whereas iTween's ValueTo eases a Rect.
		return percentage >= 1f ? valueTo : valueFrom;
	}

	private float Ease(float start, float end, float value)
	{
		float s = 1.70158f;
		switch (easeType)
		{
			case EaseType.easeInOutQuad:
				value /= .5f;
				end -= start;
				if (value < 1f)
				{
					return end * 0.5f * value * value + start;
				}
				value--;
				return -end * 0.5f * (value * (value - 2f) - 1f) + start;
			case EaseType.easeInOutCubic:
				value /= .5f;
				end -= start;
				if (value < 1f)
				{
					return end * 0.5f * value * value * value + start;
				}
				value -= 2f;
				return end * 0.5f * (value * value * value + 2f) + start;
			case EaseType.easeInOutBack:
				end -= start;
				value /= .5f;
				s *= 1.525f;
				if (value < 1f)
				{
					return end * 0.5f * (value * value * ((s + 1f) * value - s)) + start;
				}
				value -= 2f;
				return end * 0.5f * (value * value * ((s + 1f) * value + s) + 2f) + start;
			default:
				if (value >= 1f)
				{
					return end;
				}
				return (end - start) * (-Mathf.Pow(2f, -10f * value) + 1f) + start;
		}
	}

	// Calls the named method on every MonoBehaviour of the target, as GameObject.SendMessage
	// does: a one-parameter method gets the value, a method without parameters is just called.
	private void Send(string methodKey, string targetKey, object value)
	{
		if (!args.Contains(methodKey) || !(args[methodKey] is string))
		{
			return;
		}
		string method = (string)args[methodKey];
		GameObject target = args.Contains(targetKey) && args[targetKey] is GameObject ? (GameObject)args[targetKey] : gameObject;
		if (target == null)
		{
			return;
		}
		foreach (Component component in target.GetComponents<Component>())
		{
			if (!(component is MonoBehaviour) || component == null)
			{
				continue;
			}
			CallMethod(component, method, value);
		}
	}

	private static void CallMethod(Component component, string name, object value)
	{
		BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		for (Type type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
		{
			MethodInfo withValue = null;
			MethodInfo withoutValue = null;
			foreach (MethodInfo method in type.GetMethods(flags | BindingFlags.DeclaredOnly))
			{
				if (method.Name != name)
				{
					continue;
				}
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length == 0)
				{
					withoutValue = method;
				}
				else if (parameters.Length == 1 && (value == null || parameters[0].ParameterType.IsInstanceOfType(value)))
				{
					withValue = method;
				}
			}
			if (withValue != null && (value != null || withoutValue == null))
			{
				Type parameterType = withValue.GetParameters()[0].ParameterType;
				object argument = value ?? (parameterType.IsValueType ? Activator.CreateInstance(parameterType) : null);
				withValue.Invoke(component, new object[] { argument });
				return;
			}
			if (withoutValue != null)
			{
				withoutValue.Invoke(component, null);
				return;
			}
		}
	}
}
