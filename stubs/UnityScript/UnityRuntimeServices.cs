// Working replacement for the part of the UnityScript runtime (UnityScript.Lang) that the
// decompiled files call: late-bound reads and calls that start coroutines, the write-back of
// edited struct copies, and the Array class.
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static object GetProperty(object target, string name) { return RuntimeServices.GetProperty(target, name); }

		/// <summary>
		/// A call whose result is an IEnumerator runs as a coroutine of the target script.
		/// </summary>
		public static object Invoke(object target, string name, object[] args, System.Type scriptBaseType)
		{
			object result = RuntimeServices.Invoke(target, name, args);
			UnityEngine.MonoBehaviour script = target as UnityEngine.MonoBehaviour;
			if (result is IEnumerator && script != null) return script.StartCoroutine((IEnumerator)result);
			return result;
		}

		/// <summary>
		/// Writes each edited struct back to the member it was read from, so the change reaches
		/// the component and not only the copy.
		/// </summary>
		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			foreach (ValueTypeChange change in changes) change.Propagate();
		}

		public abstract class ValueTypeChange
		{
			public abstract void Propagate();
		}

		public class MemberValueTypeChange : ValueTypeChange
		{
			readonly object target;
			readonly string member;
			readonly object value;

			public MemberValueTypeChange(object target, string member, object value)
			{
				this.target = target;
				this.member = member;
				this.value = value;
			}

			public override void Propagate()
			{
				if (value != null && value.GetType().IsValueType) RuntimeServices.SetProperty(target, member, value);
			}
		}
	}

	/// <summary>
	/// UnityScript's growable array: Add at the end, Shift from the front.
	/// </summary>
	public class Array
	{
		readonly List<object> items = new List<object>();

		public int length { get { return items.Count; } }

		public void Add(object value) { items.Add(value); }

		public object Shift()
		{
			object first = items[0];
			items.RemoveAt(0);
			return first;
		}

		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
	}
}
