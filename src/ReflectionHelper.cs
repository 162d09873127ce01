/*
 * Finds a type in this assembly and a method of any visibility by name, then calls it without a
 * target, passing one string. Test logs its argument.
 */
using UnityEngine;
using System.Reflection;
using System;

public class ReflectionHelper : MonoBehaviour
{
	public void DoReflection(string typeName, string methodName, string value)
	{
		Type t = typeof(ReflectionHelper).Assembly.GetType(typeName);
		BindingFlags flags = BindingFlags.Public |
		BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
		MethodInfo method = t.GetMethod(
			methodName,
			flags
			);
		method.Invoke(null, new object[] { value });
	}

	public static void Test(string text)
	{
		Debug.Log(text);
	}
}
