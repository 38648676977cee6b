using System;

/// <summary>
/// Answers the server's sign-in reply: on success the signed-in player becomes the user context
/// before onSignInSuccessful goes out; any other code goes to onSignInFailed. It also keeps the
/// Facebook link message that waits for the next sign-in.
/// </summary>
public class SignInModule
{
	private static SignInModule instance;

	public event Action<SSOSignInResponseMessage> onSignInSuccessful;
	public event Action<SSOSignInResponseMessage> onSignInFailed;

	public FBLinkedMessage pendingFBLinkedMessage;

	public static SignInModule Instance()
	{
		if (instance == null)
		{
			instance = new SignInModule();
		}
		// The sockets manager is remade with its object (a new start), so the module joins the current one.
		SocketsManager.instance.RegisterMessageHandler(instance);
		return instance;
	}

	public bool OnSSOSignInResponseMessage(SSOSignInResponseMessage msg)
	{
		if (msg.Result_code == SIGN_IN_CODE.SC_SSO_SIGN_IN_SUCCESS)
		{
			AppController.instance.isLoggedOut = false;
			new UserContext(new HNPlayer(msg.Get_my_info_resp.Player));
			HNMessageHandler.instance.OnGetMyInfoResponseMessage(msg.Get_my_info_resp);
			SocketsManager.instance.SendAllDelayedMessages();
			ItemConfigManager.RefreshVersion(ItemConfigManager.cachedServerVersion);
			if (onSignInSuccessful != null)
			{
				onSignInSuccessful(msg);
			}
		}
		else if (onSignInFailed != null)
		{
			onSignInFailed(msg);
		}
		return true;
	}

	public void CreatePendingMessage()
	{
		pendingFBLinkedMessage = AccountUtils.CreateFBLinkedMessage();
	}

	public void SendPendingFBLinkedMessage()
	{
		SocketsManager.instance.Send(pendingFBLinkedMessage);
		pendingFBLinkedMessage = null;
	}

	public void RegisterPushTokenToGameServer()
	{
		if (GCMController.instance != null)
		{
			GCMController.instance.RegisterGCM();
		}
	}
}
