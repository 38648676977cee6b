/*
 * Static helpers for epoch and relative-time conversion, localized number and time strings, path
 * and byte-array handling, MD5 hex digests, camera field-of-view standardization and NGUI panel
 * scrolling. Most methods stand alone, with a few chains: PathByDeletingLastComponent feeds
 * PathCombine, PathByReplacingLastComponentWith uses GetLastPathComponent, and
 * GetRemainingHourAndMin builds on EpochToUniversalTime. The camera methods share the two aspect
 * fields and the FOV conversions. The remaining shared state is the entity table, filled once by
 * the static constructor and read by UnescapeHtmlEntities.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Globalization;

public class Misc
{
	/// <summary>
	/// Keys all start with '&amp;', which is the only character that makes UnescapeHtmlEntities
	/// consult this table; the first key that matches wins.
	/// </summary>
	static Dictionary<String, Char> HTML_ENTITIES_UNESCAPE;
	static Misc()
	{
		HTML_ENTITIES_UNESCAPE = new Dictionary<String, Char>();
		HTML_ENTITIES_UNESCAPE.Add("&amp;", '&');
		HTML_ENTITIES_UNESCAPE.Add("&quot;", '\"');
		HTML_ENTITIES_UNESCAPE.Add("&lt;", '<');
		HTML_ENTITIES_UNESCAPE.Add("&gt;", '>');
	}
	
	public static String ClientTimeNow()
	{
		// Local wall-clock time with milliseconds and the local zone's UTC offset appended.
		return String.Format("{0:yyyy-MM-dd HH:mm:ss.fff zzz}", System.DateTime.Now);
	}
	
	public static Double UnixEpoch(DateTime localDateTime)
	{
		// ToUniversalTime treats a DateTime of Unspecified kind as local, so callers should pass
		// local or UTC-kind values; the result keeps fractional seconds.
		TimeSpan timespan = localDateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		return timespan.TotalSeconds;
	}
	
	public static DateTime EpochToUniversalTime(Double epoch)
	{
		// No DateTimeKind is given, so the result holds UTC clock values with Kind Unspecified;
		// subtracting it from UtcNow, as GetRemainingHourAndMin does, ignores Kind.
		DateTime dateTimeResult = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		dateTimeResult = dateTimeResult.AddSeconds(epoch);
		return dateTimeResult;
	}
	
	public static Double TimeIntervalBetween(DateTime firstDateTime, DateTime secondDateTime)
	{
		// Positive when secondDateTime is later than firstDateTime.
		return (secondDateTime - firstDateTime).TotalSeconds;
	}

	/// <summary>
	/// Uses the component fields Days, Hours, Minutes and Seconds rather than totals, so the first
	/// nonzero unit wins. For example 400 days gives floor(400/365)=1, the singular year string;
	/// exactly 365 days falls to months as floor(365/30)=12; 30 days stays in days.
	/// </summary>
	public static String SubtractDateTime(DateTime fromDateTime, DateTime targetDateTime)
	{
		TimeSpan span = fromDateTime.Subtract(targetDateTime);
		
		Int32 totalDays = span.Days;
		if (totalDays > 0)
		{
			if (totalDays > 365)
			{
				Int32 totalYears = (Int32)Math.Floor((Double)totalDays / 365.0D);
				return (totalYears <= 1 ? HNStrings.Get(HNString.YEAR_AGO) : String.Format(HNStrings.Get(HNString.YEARS_AGO), totalYears));
			}
			else if (totalDays > 30)
			{
				Int32 totalMonths = (Int32)Math.Floor((Double)totalDays / 30.0D);
				return (totalMonths <= 1 ? HNStrings.Get(HNString.MONTH_AGO) : String.Format(HNStrings.Get(HNString.MONTHS_AGO), totalMonths));
			}
			else
			{
				return (totalDays <= 1 ? HNStrings.Get(HNString.DAY_AGO) : String.Format(HNStrings.Get(HNString.DAYS_AGO), totalDays));
			}
		}
		
		// Reached only when Days is zero or negative; Hours is the 0 to 23 remainder.
		Int32 totalHours = span.Hours;
		if (totalHours > 0)
		{
			return (totalHours <= 1 ? HNStrings.Get(HNString.HOUR_AGO) : String.Format(HNStrings.Get(HNString.HOURS_AGO), totalHours));
		}
		
		Int32 totalMinutes = span.Minutes;
		if (totalMinutes > 0)
		{
			return (totalMinutes <= 1 ? HNStrings.Get(HNString.MINUTE_AGO) : String.Format(HNStrings.Get(HNString.MINUTES_AGO), totalMinutes));
		}

		// Zero or negative seconds, which includes a target later than fromDateTime, yield the
		// singular second string.
		Int32 totalSeconds = span.Seconds;
		return (totalSeconds <= 1 ? HNStrings.Get(HNString.SECOND_AGO) : String.Format(HNStrings.Get(HNString.SECONDS_AGO), totalSeconds));
	}

	public static String GetCompetitionScoreString(Int32 score)
	{
        // The "#,###" format renders zero as an empty string, so zero and negative scores get a
        // literal "0 pts"; 12345 becomes "12,345 pts" with the current culture's separator.
        if (score <= 0) {
            return "0 pts";
        }
        return score.ToString("#,###") + " pts";
	}
	
	public static String GetPreviousDateString(Int32 month, Int32 day)
	{
        // The localized format takes month as {0} and day as {1}.
        String fmt = HNStrings.Get("PreviousDateFormat");
		return String.Format(fmt, month, day);
	}
	
	public static String GetRemainingHourAndMin(Double epoch, Boolean longFormat)
	{
		TimeSpan remainSpan = Misc.EpochToUniversalTime(epoch) - System.DateTime.UtcNow.ToUniversalTime();
		
        String fmt = longFormat ? HNStrings.Get("CompetitionRemainTimeLongFormat") : HNStrings.Get("CompetitionRemainTimeShortFormat");
		// A deadline already passed is shown as zero hours and zero minutes.
		if (remainSpan.TotalSeconds < 0)
		{
			return String.Format(fmt, 0, 0);
		}
		
		// Days are folded into hours, so 1 day 2 h 5 min 30 s gives 26 hours, and the minute is
		// then rounded up to 6.
		Int32 remainHour = remainSpan.Hours + remainSpan.Days * 24;
		Int32 remainMin = remainSpan.Minutes;
		
		// Leftover whole seconds round the minute up; 59 min 10 s becomes 60, which carries into
		// the hour as 0 min. Milliseconds alone do not round up.
		if (remainSpan.Seconds > 0)
		{
			++remainMin;
			if (remainMin == 60)
			{
				remainMin = 0;
				++remainHour;
			}
		}
		
		return String.Format(fmt, remainHour, remainMin);
	}
	
	public static String ToTitleCase(String str)
	{
		// Only the first character is uppercased and the rest is left unchanged; a null input
		// throws on Length.
		return str.Length == 0 ? String.Empty : (str.Length == 1 ? str.ToUpper() : str.Substring(0, 1).ToUpper() + str.Substring(1, str.Length - 1));
	}
	
	
	public static String DashToUnderscore(String str)
	{
		// Null passes through as null.
		return str == null ? null : str.Replace('-', '_');
	}
	
	public static String UnescapeHtmlEntities(String str)
	{	
		if (str == null)
			return null;
		
		StringBuilder stringbuilder = new StringBuilder();
		for (Int32 i = 0; i < str.Length; ++i)
		{
			if (str[i] != '&')
			{
				stringbuilder.Append(str[i]);
			}
			else
			{
				Boolean foundEntity = false;
				foreach (String key in HTML_ENTITIES_UNESCAPE.Keys)
				{
					// The length check keeps Substring in range when an '&' sits near the end.
					if (i + key.Length <= str.Length && key == str.Substring(i, key.Length))
					{
						foundEntity = true;
						stringbuilder.Append(HTML_ENTITIES_UNESCAPE[key]);
						// Subtracts one because the loop's own increment moves past the last
						// entity character; "&amp;lt;" yields "&lt;" since decoded text is never
						// rescanned.
						i += key.Length - 1;
						break;
					}
				}
				// An '&' that starts no known entity is copied unchanged.
				if (!foundEntity)
				{
					stringbuilder.Append(str[i]);
				}
			}
		}
		return stringbuilder.ToString();
	}

	public static Single PriceStringToNumber(String str)
	{
		if (str == null)
		{
			return 0;
		}
		
		// Finds the first and last digit and converts everything between them, so "$1,234.50"
		// becomes "1,234.50", parsed with the current culture.
		Boolean foundFirstNumberChar = false;
		Int32 firstIdx = 0;
		Int32 lastIdx = 0;
		for (Int32 i = 0; i < str.Length; ++i)
		{
			if (Char.IsNumber(str[i]))
			{
				lastIdx = i;
				if (!foundFirstNumberChar)
				{
					firstIdx = i;
					foundFirstNumberChar = true;
				}
			}
		}
		
		return System.Convert.ToSingle(str.Substring(firstIdx, lastIdx - firstIdx + 1));
	}
	
	public static Byte[] HexStringToBytes(String hex)
	{
		// Null or odd-length input yields null, since each byte needs two characters.
		if (hex == null || hex.Length % 2 == 1)
		{
			return null;
		}
					
		Int32 len = hex.Length / 2;
		Byte[] data = new Byte[len];
		
		for (Int32 i = 0; i < hex.Length / 2; ++i)
		{
			try
			{
				// Each pair parses as hex, and a space inside a pair is allowed, so "0A1f" gives
				// 0x0A, 0x1F; any unparsable pair makes the whole result null.
				data[i] = System.Byte.Parse(hex.Substring(i * 2, 2), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowHexSpecifier);
			}
			catch (Exception)
			{
				return null;
			}
		}
		
		return data;
	}
	
	/// <summary>
	/// Splits on the platform separator only. With no separator, lastPathComponent stays null,
	/// which is returned as is when withExtension is true.
	/// </summary>
	public static String GetLastPathComponent(String path, Boolean withExtension)
	{
		String lastPathComponent = null;
		Int32 lastSlashIdx = path.LastIndexOf(Path.DirectorySeparatorChar);
		if (lastSlashIdx >= 0)
		{
			// A trailing separator selects the component before it, so "a/b/" gives "b".
			if (lastSlashIdx == path.Length - 1)
			{
				Int32 endIdx = lastSlashIdx;
				// A path that is only the separator leaves lastSlashIdx at -1 and yields an empty
				// string.
				lastSlashIdx = lastSlashIdx > 0 ? path.LastIndexOf(Path.DirectorySeparatorChar, lastSlashIdx - 1) : -1;
				lastPathComponent = path.Substring(lastSlashIdx + 1, endIdx - lastSlashIdx - 1);
			}
			else
			{
				lastPathComponent = path.Substring(lastSlashIdx + 1);
			}
		}
		// Keeps text before the first dot, so "img.tar.gz" becomes "img".
		return withExtension ? lastPathComponent : lastPathComponent.Split(new Char[]{'.'})[0];
	}
	
	
	public static String PathByDeletingLastComponent(String path)
	{
		// "/a/b" splits to "", "a", "b"; the blank last entry drops "b" and the blank first entry
		// is restored as the root, so PathCombine returns "/a". A path without separators is
		// returned unchanged.
		String[] components = path.Split(new Char[]{Path.DirectorySeparatorChar});
		if (components.Length > 1)
		{
			components[components.Length - 1] = String.Empty;
			if (components[0].Length == 0)
				components[0] = Path.DirectorySeparatorChar.ToString();
			return Misc.PathCombine(components);
		}
		else
		{
			return components[0];
		}
	}
	
	
	public static String PathByReplacingLastComponentWith(String path, String lastPathComponent)
	{
		String currentLastPathComponent = GetLastPathComponent(path, true);
		return path.Replace(currentLastPathComponent, lastPathComponent);
	}
	
	
	public static String PathCombine(params String[] components)
	{
		// Fewer than two components yield null; PathByDeletingLastComponent calls this only with
		// two or more.
		if (components == null || components.Length <= 1)
			return null;
		
		String path = components[0];
		for (Int32 i = 1; i < components.Length; ++i)
			path = Path.Combine(path, components[i]);
		return path;
	}
	
	/// <summary>
	/// Reverses in place and returns the same array; the middle element of an odd length stays put.
	/// </summary>
	public static Byte[] ReverseBytes(Byte[] inArray)
	{
		Byte temp;
		Int32 highCtr = inArray.Length - 1;

		for(Int32 ctr = 0; ctr < inArray.Length / 2; ++ctr )
		{
			temp = inArray[ctr];
			inArray[ctr] = inArray[highCtr];
			inArray[highCtr] = temp;
			--highCtr;
		}
		return inArray;
	}
	
	public static Byte[] CombineBytesArrays(params Byte[][] arrays)
	{
		// The first pass sizes the result and the second copies each array in argument order.
		Int64 length = 0;
		foreach (Byte[] array in arrays)
		{
			length += array.Length;
		}
		
		Byte[] combineBytes = new Byte[length];
		Int64 offset = 0;
		foreach (Byte[] array in arrays)
		{
			System.Buffer.BlockCopy(array, 0, combineBytes, (Int32)offset, array.Length);
			offset += array.Length;
		}
		
		return combineBytes;
	}
	
	public static T[] SubArray<T>(T[] data, Int32 index, Int32 length)
	{
	    T[] result = new T[length];
	    // Array.Copy throws if index plus length runs past data.
	    Array.Copy(data, index, result, 0, length);
	    return result;
	}
	
	public static Byte[] GetHash(String inputString)
	{
	    // MD5 of the UTF-8 bytes, always 16 bytes.
	    HashAlgorithm algorithm = MD5.Create();
	    return algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
	}
	
	public static String GetHashString(String inputString)
	{
	    StringBuilder stringbuilder = new StringBuilder ();
	    foreach (Byte b in GetHash(inputString))
	        stringbuilder.Append(b.ToString("X2"));
 		return stringbuilder.ToString();
	}
	
	public static String GetConnectionTypeString()
	{
		switch (UnityEngine.Application.internetReachability)
		{
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			return "3G_or_Edge";
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			return "Wifi";
		// Any other reachability value, including no network, maps to "No_Connection".
		default:
			return "No_Connection";
		}
	}
	
	/// <summary>
	/// Reference 2:3 aspect; Scale returns 1 at this aspect and 0.5625/0.6667 = 0.84375 at the 9:16
	/// aspect that ExtremeScale uses.
	/// </summary>
	public static Single standardCameraAspect = 2.0f / 3.0f;
	public static Single extremeCameraAspect = 9.0f / 16.0f;
	
	public static Single Scale(Camera camera)
	{
		// standardCameraAspect = 1280.0f / 1920.0f = 2.0f / 3.0f = 0.666...
		// extremeCameraAspect = 720.0f / 1280.0f = 9.0f / 16.0f = 0.5625
		
		return camera.aspect / standardCameraAspect;
	}
	
	public static Single ExtremeScale()
	{
		return extremeCameraAspect / standardCameraAspect;
	}
	
	public static Double CalculateCameraHorFOV(Single cameraAspect, Single verFOV)
	{
		// Converts degrees to radians, halves the angle and scales its tangent by aspect; 114.59
		// is 360/π, turning the half angle back into full degrees. A vertical 60° at 2:3 gives
		// about 42.1° horizontal.
		Double horFOV = Math.Atan(Mathf.Tan(verFOV * 0.017453292f / 2.0f) * cameraAspect);
		return 114.59156036376953 * horFOV;
	}
	
	public static Double CalculateCameraVerFOV(Single cameraAspect, Single horFOV)
	{
		// Inverse of CalculateCameraHorFOV: the tangent is divided by aspect instead of
		// multiplied.
		Double verFOV = Math.Atan(Mathf.Tan(horFOV * 0.017453292f / 2.0f) / cameraAspect);
		return 114.59156036376953 * verFOV;
	}
	
	public static Single StandarizeCameraWithConstantHorFOV(Camera camera)
	{
		return StandarizeCameraWithConstantHorFOV(camera, camera.fieldOfView);
	}
	
	/// <summary>
	/// Keeps the horizontal FOV that a 2:3 camera would have at FOV; at 9:16 a 60° input becomes
	/// about 68.8° vertical.
	/// </summary>
	public static Single StandarizeCameraWithConstantHorFOV(Camera camera, Single FOV)
	{
		Single perspectiveFOV = FOV;
		// Resetting first lets the new fieldOfView drive the projection instead of any custom
		// matrix.
		camera.ResetProjectionMatrix();
		Double horFOV = CalculateCameraHorFOV(standardCameraAspect, FOV);
		camera.fieldOfView = (Single)CalculateCameraVerFOV(camera.aspect, (Single)horFOV);
		
		// Difference of the near-plane half heights before and after; with the 9:16 example it is
		// about near × (0.577 − 0.684), a negative shift.
		Single verticalShiftAmount = camera.nearClipPlane * (Mathf.Tan(perspectiveFOV * 0.017453292f / 2.0f) - Mathf.Tan(camera.fieldOfView * 0.017453292f / 2.0f));
		
		OffsetVanishingPoint.SetVanishingPoint(camera, new Vector2(0, verticalShiftAmount));
		
		return verticalShiftAmount;
	}

	public static string NumberToMoneyFormat(long amount) {
        // Sections are positive;negative;zero, so negatives lose their sign (-1500 becomes
        // "1,500") and zero prints "0".
        return amount.ToString("#,###;#,###;0");
	}
    
    public static string NumberToOrdinal(Int32 num) {
        // Convert.ToUInt64 throws OverflowException for a negative num.
        return NumberToOrdinal(Convert.ToUInt64(num));
    }

    public static string NumberToOrdinal(ulong num) {
        return LanguageStrategyManager.instance.NumberToOrdinal(num);
    }
    
    public static float ConvertAngle(float value)
	{
		// Wraps once into roughly ±180: 270 becomes -90 and -200 becomes 160, but 540 only reaches
		// 180.
		if (value > 180f)
		{
			return value - 360f;
		}
		else if (value < -180f)
		{
			return value + 360f;
		}
		
		return value;
	}
	
	public static bool ConvertToInt32(string text, out int result)
	{
		// Uses the current culture; on failure returns false with result 0.
		return int.TryParse(text, out result);
	}
	
	/// <summary>
	/// An empty list gives an empty string, and null entries add nothing between separators.
	/// </summary>
	public static string Join(string seperator,  params string[] string_list)
	{
		StringBuilder builder = new StringBuilder();
		if (string_list.Length != 0)
		{
			builder.Append(string_list[0]);
		}
		
		for (int i = 1; i < string_list.Length; ++i)
		{
			builder.Append(seperator);
			builder.Append(string_list[i]);
		}
		return builder.ToString();
	}
	
	public static string GetMd5Hash(byte[] bytes)
	{
	    // Create a new instance of the MD5 object.
	    MD5 md5Hasher = MD5.Create();
	
	    // Compute the hash of the input bytes.
	    Byte[] data = md5Hasher.ComputeHash(bytes);
	
	    // Create a new Stringbuilder to collect the bytes
	    // and create a string.
	    StringBuilder sBuilder = new StringBuilder();
	
	    // Loop through each byte of the hashed data 
	    // and format each one as a hexadecimal string.
	    for (Int32 i = 0; i < data.Length; i++)
	    {
	        // Lowercase pairs give a 32-character digest.
	        sBuilder.Append(data[i].ToString("x2"));
	    }
	
		// Return the hexadecimal string.
	    return sBuilder.ToString();
	}
	
	public static void CenterScrollableAreaToItem(UIDraggablePanel draggablePanel, Transform centeredItem)
	{
		// A panel that cannot scroll vertically, or a missing item, just snaps back to its start
		// position.
		if (!draggablePanel.shouldMoveVertically || centeredItem == null)
		{
			draggablePanel.ResetPosition();
			return;
		}
		
		Vector4 clipRange = draggablePanel.panel.clipRange;
		Transform panelTransform = draggablePanel.panel.cachedTransform;
		
		// Panel position plus the clip offset is the visible center, moved to world space through
		// the parent.
		Vector3 centeredPoint = panelTransform.localPosition;
		centeredPoint.x += clipRange.x;
		centeredPoint.y += clipRange.y;
		centeredPoint = panelTransform.parent.TransformPoint(centeredPoint);
		
		Vector3 currentItemCenteredPoint = panelTransform.InverseTransformPoint(centeredItem.position);
		
		Vector3 localCenteredPoint = panelTransform.InverseTransformPoint(centeredPoint);
		
		Vector3 moveOffset = currentItemCenteredPoint - localCenteredPoint;
		
		// Axes the panel does not drag along, with scale zero, are held still.
		if (draggablePanel.scale.x == 0.0F)
		{
			moveOffset.x = 0.0F;
		}
		if (draggablePanel.scale.y == 0.0F)
		{
			moveOffset.y = 0.0F;
		}
		if (draggablePanel.scale.z == 0.0F)
		{
			moveOffset.z = 0.0F;
		}
		
		// Moving the panel one way and the clip range the other keeps the visible window fixed on
		// screen while the content shifts under it.
		panelTransform.localPosition -= moveOffset;
		clipRange.x += moveOffset.x;
		clipRange.y += moveOffset.y;
		draggablePanel.panel.clipRange = clipRange;
		
		// Passing true clamps at once, so an item near an edge does not leave the content scrolled
		// past its bounds.
		draggablePanel.RestrictWithinBounds(true);
	}
	
	/// <summary>
	/// Sets each descendant explicitly, depth first; a null object ends that branch.
	/// </summary>
	public static void SetActiveRecursively(GameObject obj, Boolean active)
    {
		if (obj == null)
			return;
		
        obj.SetActive(active);
 
        foreach (Transform child in obj.transform)
        {
            Misc.SetActiveRecursively(child.gameObject, active);
        }
    }
}
