// Working replacement for the part of the Boo runtime (Boo.Lang.Runtime.RuntimeServices) that the
// decompiled UnityScript files call: late-bound member access, calls, coercion, unboxing and the
// mixed int/float/string operators, done by reflection.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;

		static MemberInfo Member(object target, string name)
		{
			Type type = target.GetType();
			MemberInfo member = (MemberInfo)type.GetField(name, Members) ?? type.GetProperty(name, Members);
			if (member == null) throw new MissingMemberException(type.Name, name);
			return member;
		}

		public static object GetProperty(object target, string name)
		{
			MemberInfo member = Member(target, name);
			return member is FieldInfo ? ((FieldInfo)member).GetValue(target) : ((PropertyInfo)member).GetValue(target, null);
		}

		/// <summary>
		/// Writes a field or property, converting numbers to its type; on a boxed struct the box
		/// itself changes.
		/// </summary>
		public static object SetProperty(object target, string name, object value)
		{
			MemberInfo member = Member(target, name);
			if (member is FieldInfo) {
				FieldInfo field = (FieldInfo)member;
				field.SetValue(target, Coerce(value, field.FieldType));
			} else {
				PropertyInfo property = (PropertyInfo)member;
				property.SetValue(target, Coerce(value, property.PropertyType), null);
			}
			return value;
		}

		/// <summary>
		/// Calls the public method of that name whose parameters take the arguments, preferring
		/// exact types.
		/// </summary>
		public static object Invoke(object target, string name, object[] args)
		{
			MethodInfo method = target.GetType().GetMethods(Members)
				.Where(m => m.Name == name && m.GetParameters().Length == args.Length && Accepts(m, args))
				.OrderByDescending(m => m.GetParameters().Where((p, i) => args[i] != null && args[i].GetType() == p.ParameterType).Count())
				.FirstOrDefault();
			if (method == null) throw new MissingMethodException(target.GetType().Name, name);
			object[] converted = method.GetParameters().Select((p, i) => Coerce(args[i], p.ParameterType)).ToArray();
			try {
				return method.Invoke(target, converted);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		static bool Accepts(MethodInfo method, object[] args)
		{
			return method.GetParameters().Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i]) || IsNumber(args[i]) && p.ParameterType.IsPrimitive).All(ok => ok);
		}

		static bool IsNumber(object value)
		{
			return value is int || value is float || value is double || value is long || value is short || value is byte;
		}

		/// <summary>
		/// Boo's runtime also tries a type's implicit conversion operators. This stub only converts
		/// a number to a primitive type, and throws InvalidCastException for any other value that
		/// is not already an instance of the target.
		/// </summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (IsNumber(value) && toType.IsPrimitive) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			throw new InvalidCastException("Cannot cast " + value.GetType().Name + " to " + toType.Name);
		}

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool) return (bool)value;
			if (value is UnityEngine.Object) return (bool)(UnityEngine.Object)value;
			if (IsNumber(value)) return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
			return true;
		}

		public static float UnboxSingle(object value) { return Convert.ToSingle(value, CultureInfo.InvariantCulture); }

		public static int UnboxInt32(object value) { return Convert.ToInt32(value, CultureInfo.InvariantCulture); }

		public static bool UnboxBoolean(object value) { return Convert.ToBoolean(value, CultureInfo.InvariantCulture); }

		/// <summary>
		/// Engine objects compare as Unity does (a destroyed one equals null), numbers by value.
		/// </summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object) {
				if (lhs != null && !(lhs is UnityEngine.Object) || rhs != null && !(rhs is UnityEngine.Object)) return false;
				return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
			}
			if (lhs == null || rhs == null) return lhs == rhs;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			return lhs.Equals(rhs);
		}

		public static string op_Addition(string lhs, object rhs) { return lhs + Text(rhs); }

		static string Text(object value) { return Convert.ToString(value, CultureInfo.InvariantCulture); }

		/// <summary>
		/// op_Addition, op_Subtraction and op_LessThan over ints and floats (the wider type wins),
		/// and string concatenation.
		/// </summary>
		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (operatorName == "op_Addition" && (lhs is string || rhs is string)) return Text(lhs) + Text(rhs);
			if (!IsNumber(lhs) || !IsNumber(rhs)) throw new InvalidOperationException(operatorName + " is not defined for these operands");
			bool whole = !(lhs is float || lhs is double || rhs is float || rhs is double);
			bool wide = lhs is double || rhs is double;
			double a = Convert.ToDouble(lhs, CultureInfo.InvariantCulture), b = Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			// Only these three operators are evaluated. Boo's runtime also handles others on
			// numbers, such as op_Multiply and op_Division, which throw InvalidOperationException
			// here.
			switch (operatorName) {
			case "op_Addition": return Number(a + b, whole, wide);
			case "op_Subtraction": return Number(a - b, whole, wide);
			case "op_LessThan": return a < b;
			}
			throw new InvalidOperationException(operatorName + " is not supported");
		}

		static object Number(double value, bool whole, bool wide)
		{
			if (whole) return (int)value;
			if (wide) return value;
			return (float)value;
		}
	}
}
