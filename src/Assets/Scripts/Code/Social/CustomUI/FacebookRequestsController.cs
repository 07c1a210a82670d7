using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Popup to send or ask friends for lives and balls, invite friends, or read the inbox.
/// </summary>
public class FacebookRequestsController : PopupController
{
	public static void ShowPop(InboxPopup.MessageWindowType type, string source, Action onComplete)
	{
		Open<FacebookRequestsController>(source, new Dictionary<string, object> { { "type", type } }, onComplete);
	}

	/// The friends it offers: those the game keeps from the friends answer.
	public List<FriendsScoresData.Friend> Friends
	{
		get { return FriendsDataHelper.Instance.Friends; }
	}

	/// The inbox: the friends' requests but the balls they sent, which the social ball button gives.
	public List<SocialRequest> Inbox
	{
		get { return Singleton<SocialRequestsManager>.Instance.Requests.FindAll(r => r.Type == SocialActionType.Ask || r.SentObject == RequestObject.Life); }
	}

	/// The send button: sends to, asks or invites the chosen friends, then closes.
	public void Send(params FriendsScoresData.Friend[] chosen)
	{
		string[] receivers = chosen.Select(f => f.lanmeza_id).ToArray();
		switch ((InboxPopup.MessageWindowType)Parameters["type"])
		{
		case InboxPopup.MessageWindowType.SendLives:
			AppRequest(receivers, RequestObject.Life, SocialActionType.Send);
			break;

		case InboxPopup.MessageWindowType.RequestLives:
			AppRequest(receivers, RequestObject.Life, SocialActionType.Ask);
			break;

		case InboxPopup.MessageWindowType.RequestBalls:
			AppRequest(receivers, RequestObject.Ball, SocialActionType.Ask);
			break;

		case InboxPopup.MessageWindowType.InviteFriends:
			foreach (string receiver in receivers)
				Singleton<QuavilixClient>.Instance.RegisterRewardedInvite(Singleton<SocialManager>.Instance.UserFbId, receiver, (isSuccess, json) => { });
			break;
		}
		Close();
	}

	/// An inbox request's accept button: a life given is added, an ask is answered by sending what was asked.
	public void Accept(SocialRequest request)
	{
		if (request.Type == SocialActionType.Ask)
			AppRequest(new[] { request.Sender.SocialId }, request.SentObject, SocialActionType.Send);
		else
			UserData.SetValue("Lives", Singleton<UserData>.Instance.Lives + 1, true);
		Singleton<SocialRequestsManager>.Instance.DeleteRequest(request.Id);
	}

	static void AppRequest(string[] receivers, RequestObject sentObject, SocialActionType type)
	{
		SocialManager social = Singleton<SocialManager>.Instance;
		string message = type == SocialActionType.Ask ? null : sentObject == RequestObject.Life ? SocialManager.OutboxGiveLifeText : SocialManager.OutboxGiveBallText;
		Singleton<QuavilixClient>.Instance.AppRequest(message, null, null, null, null, UserData.GetValueStr("UserID"), social.UserFbId, social.UserName,
			social.Provider.AccessToken, receivers, null, sentObject, type, (isSuccess, json) => { });
	}
}
