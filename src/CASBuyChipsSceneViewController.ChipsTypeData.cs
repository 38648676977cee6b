using System;

public partial class CASBuyChipsSceneViewController
{
	/// <summary>
	/// The chip shown on a chip pack's button.
	/// </summary>
	public static class ChipsTypeData
	{
		/// <summary>
		/// The highest chip not worth more than the pack; its name is the icon's sprite.
		/// </summary>
		public static CASChipValue GetTypeOfChip(long chips)
		{
			CASChipValue type = CASChipValue.Invalid;
			foreach (CASChipValue value in Enum.GetValues(typeof(CASChipValue)))
			{
				if ((long)value <= chips && value > type)
				{
					type = value;
				}
			}
			return type;
		}
	}
}
