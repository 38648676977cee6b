/// <summary>
/// Thin wrapper over TPlayerGangBrief whose private constructor allows creation only by implicit
/// conversion. Null converts to null in both directions, and converting back returns the same
/// wrapped instance.
/// </summary>
public class HNPlayerGangBrief
{
	private TPlayerGangBrief brief;

	private HNPlayerGangBrief(TPlayerGangBrief brief)
	{
		this.brief = brief;
	}

	public long Id
	{
		get
		{
			return brief.Id;
		}
	}

	public static implicit operator HNPlayerGangBrief(TPlayerGangBrief brief)
	{
		return brief == null ? null : new HNPlayerGangBrief(brief);
	}

	public static implicit operator TPlayerGangBrief(HNPlayerGangBrief brief)
	{
		return brief == null ? null : brief.brief;
	}
}
