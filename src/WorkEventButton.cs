/*
 * Shows an event's start and end on two lines, separated by ～.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkEventButton : MonoBehaviour {

	[SerializeField]
	Text date;

	public void setInfo(areaRouteApi.RouteEvent routeEventInfo) {
		date.text = routeEventInfo.eventStart + "～\n" + routeEventInfo.eventEnd;
	}
}
