/// <summary>
/// Chip denominations; each value is the chip's worth. CASChip reads its texture from the field
/// "textureForValue" + name, so every positive member needs such a field.
/// </summary>
public enum CASChipValue
{
	Invalid = 0,
	Ten = 10,
	TwentyFive = 25,
	Fifty = 50,
	OneHundred = 100,
	FiveHundred = 500,
	OneThousand = 1000,
	FiveThousand = 5000,
	FiftyThousand = 50000,
	OneHundredThousand = 100000,
	FiveHundredThousand = 500000
}
