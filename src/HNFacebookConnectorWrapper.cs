using UnityEngine;
using System;

public class HNFacebookConnectorWrapper
{	
	private static HNFacebookConnectorBase _connector;
	private static Type _connectorClass;
	
	/// <summary>
	/// The connector type is fixed once per process from the runtime platform; the editor gets the
	/// editor connector, a player other than iPhone the plugin's connector that Android uses.
	/// </summary>
	static HNFacebookConnectorWrapper ()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_connectorClass = typeof(HNFacebookConnectorIOS);
		}
		else if(Application.platform == RuntimePlatform.Android || !Application.isEditor)
		{
			_connectorClass = typeof(HNFacebookConnectorAndroid);
		}
		else
		{
			_connectorClass = typeof(HNFacebookConnectorEditor);
		}
	}
	
	private static HNFacebookConnectorBase connector
	{
		get
		{
			if(_connector == null)
			{
				// Created lazily on first use, so Init and every other call share this one
				// instance.
				_connector = Activator.CreateInstance(_connectorClass) as HNFacebookConnectorBase;
			}
			return _connector;
		}
	}
	
	public static void Init(IAccountEventHandler handler)
	{
		HNFacebookConnectorBase connector = HNFacebookConnectorWrapper.connector;
		connector.handler = handler;
		
		HNDebug.Log ("[HNFacebookConnectorWrapper ] Init " + handler);
	}
	
	public static bool OpenedFromFacebook()
	{
		return connector.OpenedFromFacebook ();
	}
	
	public static void StartLogin()
	{
		connector.StartLogin();
	}
	
	public static void DidFinishLogin()
	{
		connector.DidFinishLogin();
	}
	public static void DidLoginFailed()
	{
		connector.DidLoginFailed();
	}
	
	public static void StartLogout()
	{
		connector.StartLogout();
	}
	
	public static void StartStaticLogout()
	{
		// Call method StartStaticLogout
		Type classType = _connectorClass;
		// Looked up by name on the chosen type and invoked with a null target, so only a connector
		// class that declares a public static parameterless StartStaticLogout is called; this path
		// never creates the instance.
		System.Reflection.MethodInfo method = classType.GetMethod("StartStaticLogout");
		if(method != null)
		{
			method.Invoke(null, null);
		}
	}
	
	public static string GetAccessToken()
	{
		return connector.GetAccessToken();
	}

	public static void FinishedLaunchFacebook()
	{
		HNDebug.Log("connector.FinishedLaunchFacebook()");
		connector.FinishedLaunchFacebook();
	}

	public static void HandleFaceBookAlreadyLinked()
	{
		connector.FBLoginToAnotherSSOAccount();
	}

	public static void HandleLinkFBToNormalSession()
	{
		connector.LinkFBToNormalSession ();
	}
}
