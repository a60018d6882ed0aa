using System;

/// <summary>
/// Unix time (seconds since 1970-01-01 UTC) as the server sends it.
/// </summary>
public static class UnixTime {

	private static readonly DateTime UnixEpoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static long Now() {
		return FromDateTime (DateTime.UtcNow);
	}

	/// <summary>
	/// The moment in local time.
	/// </summary>
	public static DateTime FromUnixTime(long unixTime) {
		return UnixEpoch.AddSeconds (unixTime).ToLocalTime ();
	}

	public static long FromDateTime(DateTime dateTime) {
		return (long)(dateTime.ToUniversalTime () - UnixEpoch).TotalSeconds;
	}
}
