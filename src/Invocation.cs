using System;
using System.Reflection;

/// <summary>
/// A method call queued for the main thread: the method named methodName on target, with
/// parameters.
/// </summary>
public class Invocation
{
	public object target;
	public string methodName;
	public object[] parameters;

	public Invocation(object target, string methodName, object[] parameters)
	{
		this.target = target;
		this.methodName = methodName;
		this.parameters = parameters;
	}

	/// <summary>
	/// Picks the public or non-public instance method of that name taking as many parameters as
	/// were given.
	/// </summary>
	public object Invoke()
	{
		int count = parameters == null ? 0 : parameters.Length;
		foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (method.Name == methodName && method.GetParameters().Length == count)
			{
				return method.Invoke(target, parameters);
			}
		}
		throw new MissingMethodException(target.GetType().Name, methodName);
	}
}
