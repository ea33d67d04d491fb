using System;
using System.Reflection;


namespace ZenbeFen.WinForms.Controls {
	/// <summary>
	/// Reaches instance members of any visibility through reflection.
	/// </summary>
	/// <remarks>
	/// Members are searched on the object's type and then on each of its base types,
	/// so private members declared by a base class are found too. A member that
	/// doesn't exist reads as <b>null</b> and ignores writes.
	/// </remarks>
	internal static class CReflector {
		private const BindingFlags _cenFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;



		/// <summary>
		/// Gets the value of a field.
		/// </summary>
		/// <param name="obj">The object that holds the field.</param>
		/// <param name="strName">The field name.</param>
		/// <returns>The field value, or <b>null</b> if no such field exists.</returns>
		public static object GetField(object obj, string strName) {
			FieldInfo fi = (FieldInfo) FindMember(obj, strName, MemberTypes.Field);
			return (fi != null)? fi.GetValue(obj): null;
		} // GetField

		/// <summary>
		/// Sets the value of a field; does nothing if no such field exists.
		/// </summary>
		/// <param name="obj">The object that holds the field.</param>
		/// <param name="strName">The field name.</param>
		/// <param name="value">The new field value.</param>
		public static void SetField(object obj, string strName, object value) {
			FieldInfo fi = (FieldInfo) FindMember(obj, strName, MemberTypes.Field);
			if (fi != null) fi.SetValue(obj, value);
		} // SetField

		/// <summary>
		/// Gets the value of a property.
		/// </summary>
		/// <param name="obj">The object that holds the property.</param>
		/// <param name="strName">The property name.</param>
		/// <returns>The property value, or <b>null</b> if no such property exists.</returns>
		public static object GetProperty(object obj, string strName) {
			PropertyInfo pi = (PropertyInfo) FindMember(obj, strName, MemberTypes.Property);
			return (pi != null)? pi.GetValue(obj, null): null;
		} // GetProperty

		/// <summary>
		/// Sets the value of a property; does nothing if no such property exists.
		/// </summary>
		/// <param name="obj">The object that holds the property.</param>
		/// <param name="strName">The property name.</param>
		/// <param name="value">The new property value.</param>
		public static void SetProperty(object obj, string strName, object value) {
			PropertyInfo pi = (PropertyInfo) FindMember(obj, strName, MemberTypes.Property);
			if (pi != null) pi.SetValue(obj, value, null);
		} // SetProperty

		/// <summary>
		/// Invokes the method whose parameter types match the given arguments.
		/// </summary>
		/// <param name="obj">The object that holds the method.</param>
		/// <param name="strName">The method name.</param>
		/// <param name="args">The method arguments.</param>
		/// <returns>The method's return value, or <b>null</b> if no such method exists.</returns>
		public static object InvokeMethod(object obj, string strName, params object[] args) {
			Type[] arrTypes = Type.GetTypeArray(args);
			for (Type t = obj.GetType(); t != null; t = t.BaseType) {
				MethodInfo mi = t.GetMethod(strName, _cenFlags, null, arrTypes, null);
				if (mi != null) return mi.Invoke(obj, args);
			} // for
			return null;
		} // InvokeMethod

		/// <summary>
		/// Finds the first member of a kind with the given name, walking up from the object's type.
		/// </summary>
		/// <param name="obj">The object that holds the member.</param>
		/// <param name="strName">The member name.</param>
		/// <param name="enType">The kind of member.</param>
		/// <returns>The member, or <b>null</b> if no such member exists.</returns>
		private static MemberInfo FindMember(object obj, string strName, MemberTypes enType) {
			for (Type t = obj.GetType(); t != null; t = t.BaseType) {
				MemberInfo[] arrMembers = t.GetMember(strName, enType, _cenFlags);
				if (arrMembers.Length > 0) return arrMembers[0];
			} // for
			return null;
		} // FindMember
	} // CReflector
} // ZenbeFen.WinForms.Controls
