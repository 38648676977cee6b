/*
 * Routes a message to a public handler on the target by reflection: On plus the message type name,
 * taking the message or the message and server, else OnMessage with both. Returns the handler's
 * result as a bool, false when none fits or it throws.
 */
using System;
using System.Reflection;

public class MessageHandler
{
	public static bool Dispatch(object msg, object target, BaseSocketGameManager server)
	{
		Type type = target.GetType();
		MethodInfo mi = type.GetMethod("On" + msg.GetType().Name);
		MethodInfo mi2 = type.GetMethod("OnMessage");
		object ret = null;
		if(mi == null && mi2 == null)
			return false;

		try {
			int paramSize = mi != null ? mi.GetParameters().Length : 0;
			if (paramSize == 1)
			ret = mi.Invoke(target, new object[] { msg });
			else if(paramSize == 2)
			ret = mi.Invoke(target, new object[] { msg, server });
			else if(mi2 != null)
			ret = mi2.Invoke(target, new object[] { msg, server });
			else
			return false;
		}
		catch (Exception e)
		{
			HNDebug.LogError(string.Format("{0}\nMsg : {1}\nTarget:{2}\nmi:{3}mi2:{4}", e.ToString(), msg, target, mi, mi2));
			return false;
		}
		return Convert.ToBoolean(ret);
	}
}
