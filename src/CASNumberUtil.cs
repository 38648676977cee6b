/*
 * Formats chip amounts in one of three styles chosen by CASNumberFormat, and falls back to grouped
 * digits for any other value.
 */
using System;

/// <summary>
/// Class to format numbers.
/// </summary>
public class CASNumberUtil {

    public static string FormatNumber(long number, CASNumberFormat format)
    {
        switch (format)
        {
            case CASNumberFormat.Normal:
            default:
                return NormalFormat(number);
            case CASNumberFormat.NormalUntilMillion:
                return NormalUntilMillionFormat(number);
            case CASNumberFormat.MaxThreeDigits:
                return MaxThreeDigitsFormat(number);
        }
    }

    private static string NormalFormat(long number)
    {
        return number.ToString("N0");
    }

    private static string NormalUntilMillionFormat(long number)
    {
        if (number <(long) 1e6)
        {
            return NormalFormat(number);
        }
        if (number <(long) 1e9)
        {
            // For example, 2,500,000 prints as 2.50M, and values from one billion up use B.
            return (number/1e6f).ToString("N2")+"M";
        }
        return (number/1e9f).ToString("N2")+"B";
    }

    private static string MaxThreeDigitsFormat(long number)
    {
        string[] suffixes = new String[]{String.Empty,String.Empty,String.Empty,
            "k","k","k","M","M","M","B","B","B","T","T","T"};

        int index = number > 0 ? (int)Math.Floor(Math.Log10(number)) : 0;
        // Values at or above 10^15 run past the suffix table.
        if (index >= suffixes.Length)
        {
            return "a bazillion";
        }
        // Divides by 1000 once per full group of three digits: 45,600 has index 4, and 4/3 = 1, so
        // the result is 45.6 with the suffix k.
        double n = number/Math.Pow(1000.0, index/3);
        // Truncates to three decimals rather than rounding.
        n = (int)(n*1000.0)/1000.0;
        return n.ToString()+suffixes[index];
    }
}
