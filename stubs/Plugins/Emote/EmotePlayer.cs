// Stand-in for E-mote's EmotePlayer component: keeps which timelines play, the main timeline label
// and the vertex colour, and draws nothing. No motion data is read, so the main timeline labels
// are empty and a timeline's length is 0 seconds.
using System.Collections.Generic;
using UnityEngine;

public class EmotePlayer : MonoBehaviour
{
	public class TimelineInfo
	{
		public string label;
	}

	private static int deviceUsers;

	private readonly List<TimelineInfo> playing = new List<TimelineInfo>();
	private string mainLabel = string.Empty;

	public Color vertexColor = Color.white;

	// The drawing device is shared by every player; each require needs one release.
	public static void requireDevice()
	{
		deviceUsers++;
	}

	public static void releaseDevice()
	{
		if (deviceUsers > 0)
		{
			deviceUsers--;
		}
	}

	public string[] mainTimelineLabels
	{
		get { return new string[0]; }
	}

	// Setting the main timeline label plays that timeline, as E-mote does.
	public string mainTimelineLabel
	{
		get { return mainLabel; }
		set
		{
			mainLabel = value ?? string.Empty;
			PlayTimeline(mainLabel);
		}
	}

	public void PlayTimeline(string label, int flags = 0)
	{
		playing.Clear();
		if (!string.IsNullOrEmpty(label))
		{
			playing.Add(new TimelineInfo { label = label });
		}
	}

	public List<TimelineInfo> GetPlayingTimelineInfoList()
	{
		return new List<TimelineInfo>(playing);
	}

	public float GetTimelineTotalSeconds(string label)
	{
		return 0f;
	}
}
