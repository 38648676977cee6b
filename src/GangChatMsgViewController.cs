/// <summary>
/// One message of the gang chat; the time stamp sits under the text.
/// </summary>
public class GangChatMsgViewController : HNViewController
{
	public UILabel timeStampLabel;

	protected float timeStampBottom
	{
		get
		{
			return timeStampLabel.transform.localPosition.y - timeStampLabel.relativeSize.y * timeStampLabel.transform.localScale.y;
		}
	}
}
