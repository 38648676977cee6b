using System.Collections.Generic;

/// <summary>
/// The set of elements an avatar still waits for; each element is queued at most once.
/// </summary>
public class AvatarHashSet<T> : HashSet<T>
{
}
