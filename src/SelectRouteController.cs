/*
 * Drives the work, area and route selection screens on the area map. Init requests the area list,
 * shows the available areas and sets up a one-shot area-clear effect. It then uses the response
 * and parcels stored in the Depot to decide whether to open on the work top, the area view, or an
 * event route map directly. Picking an area requests its route list and fills the boss, girl and
 * route panel. Picking a route goes through GotoRoute, which confirms the area and then the route
 * on the server before loading a scene. The cancel methods step back from route to area to work,
 * and isSelectArea records which view is current.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SelectRouteController : MonoBehaviour {
	
	public SelectArea selectAareaPanel;

	[SerializeField]
	AreaRoutes[] areaRouteList;

	[SerializeField]
	GameObject routeInfoContent;

	[SerializeField]
	GameObject workSelectTitle;
	[SerializeField]
	GameObject areaSelectTitle;
	[SerializeField]
	GameObject routeSelectTitle;

	/// <summary>
	/// Names the three heading groups that setActiveTitle switches between, one per screen level.
	/// </summary>
	enum Title {
		Work,
		Area,
		Route
	}

	[SerializeField]
	GameObject workSelectSubTitle;
	[SerializeField]
	GameObject areaSelectSubTitle;

	[SerializeField]
	Image bossImage;
	[SerializeField]
	game.common.UrlToImage urlToBossImage;
	[SerializeField]
	Text bossNameLabel;
	[SerializeField]
	Text bossName;

	[SerializeField]
	Image girlImage;
	[SerializeField]
	game.common.UrlToImage urlToGirlImage;
	[SerializeField]
	Text girlName;

	[SerializeField]
	GameObject eventRouteMap;
	[SerializeField]
	WorkEventGoldRouteMap workEventRouteMap;

	[SerializeField]
	GameObject scrapDragonRouteMap;
	[SerializeField]
	ScrapDragonEventRouteMap scrapDragonEventRouteMap;

	[SerializeField]
	AreaMapController areaMapController;
	[SerializeField]
	Animator areaRouteAnimator;

	[SerializeField]
	WorkEventGoldBanner workEventBanner;
	[SerializeField]
	WorkEventGoldBannerClosed workEventBannerClosed;
	
	[SerializeField]
	UnityEngine.UI.Button backButton;

	/// <summary>
	/// Ids of areas with availableFlag 1, filled in Init and passed back to the map when returning
	/// from route view so only these areas reappear.
	/// </summary>
	List<int> openedAreaIds = new List<int>();

	[SerializeField]
	GameObject areaClearEffect;
	[SerializeField]
	GameObject summonGirlGetEffectPrefab;

	/// <summary>
	/// Set in Init when the response has a route event; OnCancelSelectRoute keeps the back button
	/// visible while it is true, because back then leads to the work top.
	/// </summary>
	bool isEvent = false;

	[SerializeField]
	GameObject topSelectObject;

	[SerializeField]
	WorkEventButton workGoldEventButton;
	[SerializeField]
	WorkEventButton scrapDragonEventButton;

	[SerializeField]
	GameObject normalEventBanner;
	[SerializeField]
	game.common.UrlToImage normalEventBannerImage;

	[SerializeField]
	GameObject areaSelectObject;

	/// <summary>
	/// Rebuilt on each Init and read in onSelectArea to label the boss, so a route list arriving
	/// before Init's response has no name to look up; Add throws if the area list repeats an id.
	/// </summary>
	Dictionary<int, string> areaIdToName;

	void Start () {
		selectAareaPanel.gameObject.SetActive(true);
		// Handlers are hooked once here, while Init may run again later, so subscribing inside
		// Init would add duplicate handlers.
		selectAareaPanel.OnAreaSelected += onSelectArea;
		workEventBanner.onEventAreaSelected += onEventAreaSelected;
		workEventBanner.onScrapDragonEventAreaSelected += onScrapDragonEventAreaSelected;
		foreach(var areaRoute in areaRouteList) {
			areaRoute.OnRouteSelected += onSelectRoute;
		}
		Init();
	}
	
	public void Init() {
		areaRouteApi.getAreaList(this, null, (response)=> {
			selectAareaPanel.UpdateAreaInfo(response.result.body.areaList);
			
			areaIdToName = new Dictionary<int, string>();

			// Stays -1 when no area is ready to play its open animation; -1 means no "Open" marker
			// and no clear effect.
			var areaGetEffectAreaId = -1;
			var newestOpenArea = response.result.body.areaList.Find((d) => d.canPlayOpenArea == true);
			if(newestOpenArea != null) {
				areaGetEffectAreaId = newestOpenArea.areaId;
			}

			areaRouteApi.AreaInfo clearedAreaInfo = null;
			if (areaGetEffectAreaId != -1) {
				var areaClearedInfo = game.common.ISingleton<game.common.delivery.Depot>.instance().get("areaClearInfo", false);
				// A pending clear record overrides the newest open area, so the effect shows the
				// area just cleared; it is only consulted when some area can play its open
				// animation.
				if (areaClearedInfo != null) {
					areaGetEffectAreaId = areaClearedInfo.get("clearedAreaId").obtain<int>();
				}
			}
			
			foreach(var areaInfo in response.result.body.areaList) {
				areaIdToName.Add(areaInfo.areaId, areaInfo.areaName);
				if(areaInfo.availableFlag == 1) {
					openedAreaIds.Add(areaInfo.areaId);
					areaMapController.showArea(areaInfo.areaId);
					// A nonzero status marks the current area "Now"; if that area is also the
					// newest and an effect is pending, the later "Open" call is applied after it.
					if(areaInfo.status != 0) {
						areaMapController.SetInitialArea(areaInfo.areaId, "Now");
					}
					if(areaInfo.isNewest && areaGetEffectAreaId != -1) {
						areaMapController.SetInitialArea(areaInfo.areaId, "Open");
					}
					if(areaInfo.areaId == areaGetEffectAreaId) {
						clearedAreaInfo = areaInfo;
					}
				}
			}
			
			normalEventBannerImage.gameObject.SetActive(response.result.body.normalRouteEvent != null);
			if(response.result.body.normalRouteEvent != null) {
				normalEventBannerImage.setUrl(response.result.body.normalRouteEvent.bannerUrl);
				normalEventBannerImage.excute();
			}

			if(clearedAreaInfo != null) {
				// The effect is only stored here. It runs below when there is no route event, or
				// through onSelectWork; when there is an event and an area was cleared, Init calls
				// onSelectWork("normal") immediately, so a cleared area plays its effect in either
				// case.
				areaClearEffectEvent = () => {
					areaClearEffect.SetActive(true);
					var ea = areaClearEffect.GetComponent<EffectAnimation>();
					ea.setAnimationEndEvent(() => {
						// The end handler is cleared before spawning the summon popup so that the
						// effect's next "EndState" does not spawn a second one.
						ea.clearAnimationEndEvent();
						SummonGirlGet.Spawn(
							summonGirlGetEffectPrefab,
							(c) => {
								c.Init(clearedAreaInfo);
							}
						);
					}, "EndState");
				};
			}

			// Must run before the banner steps below, because a direct jump to area 1001 or 2001
			// turns the banner on and the next line must not switch it off again.
			var hasSelectRouteDirect = selectRouteDirect();

			if (!hasSelectRouteDirect) {
				workEventBanner.gameObject.SetActive(workEventBanner.EventAvailable);
			}

			// A closed event and an open event both force the banner on, overriding the
			// EventAvailable setting above; with no open event the else branch hides it again.
			workEventBannerClosed.gameObject.SetActive(response.result.body.routeEventClosed != null);
			if (response.result.body.routeEventClosed != null) {
				workEventBanner.gameObject.SetActive(true);
				workEventBannerClosed.Attach(response.result.body.routeEventClosed);
			}
			isEvent = (response.result.body.routeEvent != null) ;
			if (isEvent) {
				workEventBanner.gameObject.SetActive(true);
				workEventBanner.Attach(response.result.body.routeEvent);
				if(clearedAreaInfo == null) {
					topSelectObject.SetActive(true);
				} else {
					onSelectWork("normal");
				}

				// Only ids 1001 and 2001 choose which event button to show; any other event id
				// leaves both buttons in their previous state.
				switch (response.result.body.routeEvent.areaId) {
					case 1001:
						workGoldEventButton.setInfo(response.result.body.routeEvent);
						workGoldEventButton.gameObject.SetActive(true);
						scrapDragonEventButton.gameObject.SetActive(false);
						break;
					case 2001:
						scrapDragonEventButton.setInfo(response.result.body.routeEvent);
						workGoldEventButton.gameObject.SetActive(false);
						scrapDragonEventButton.gameObject.SetActive(true);
						break;
				}
				setActiveTitle(Title.Work);
			} else {
				areaRouteAnimator.SetTrigger("Start");
				workEventBanner.gameObject.SetActive(false);
				topSelectObject.SetActive(false);
				if (areaClearEffectEvent != null) {
					areaClearEffectEvent();
					areaClearEffectEvent = null;
				}
			}
			// A direct jump skips the work top even when an event exists, so the animator is
			// started and the top object hidden after the event branch has run.
			if (hasSelectRouteDirect) {
				areaRouteAnimator.SetTrigger("Start");
				topSelectObject.SetActive(false);
			}

			// Both parcels are read with true once the response is handled, so a later Init does
			// not replay the clear effect or the direct jump.
			game.common.ISingleton<game.common.delivery.Depot>.instance().get("areaClearInfo", true);
			game.common.ISingleton<game.common.delivery.Depot>.instance().get("arearouteselect", true);
		});

		InterScenarioModeController.StartScenarioIfNotCompleted("FirstAreaSelect");
	}

	// 地図情報からイベントへ遷移の確認
	bool selectRouteDirect() {
		// Reads the parcel written by setSelectRouteDirect. It returns true only when the
		// "selectroutedirect" flag is true and an areaId other than -1 is present: 1001 opens the
		// gold event route list, 2001 the scrap dragon event, and any other id opens that area's
		// route view.
		var p = game.common.ISingleton<game.common.delivery.Depot>.instance().get("arearouteselect", false);
		if (p != null) {
			bool ret = false;

			if (p.contains("selectroutedirect")) {
				var direct = p.get("selectroutedirect").obtain <bool>();
				if (direct) {
					// obtain with -1 yields -1 when the parcel has no areaId, and the next check
					// then falls through to return false.
					var areaId = p.get("areaId").obtain<int>(-1);
					Debug.Assert(areaId != -1);
					if (areaId != -1) {
						switch (areaId) {
							case 1001:
							case 2001:
								workEventBanner.gameObject.SetActive(true);
								switch (areaId) {
									case 1001:
										workEventBanner.GetEventRouteList();
										break;
									case 2001:
										workEventBanner.GetScrapDragonEventInfo();
										break;

								}
								ret = true;
								break;
							default:
								onSelectArea(areaId);
								ret = true;
								break;
						}
					}

				}
			}

			return ret;
		}

		return false;
	}

	/// <summary>
	/// Stores the area id and the direct flag under the same Depot key, so the next Init on this
	/// screen jumps straight to that area or event.
	/// </summary>
	public static void setSelectRouteDirect(int areaId) {

		game.common.ISingleton<game.common.delivery.Depot>.instance().add("arearouteselect", game.common.delivery.Parcel.create("areaId", areaId));
		game.common.ISingleton<game.common.delivery.Depot>.instance().add("arearouteselect", game.common.delivery.Parcel.create("selectroutedirect", true));
	}

	/// <summary>
	/// Adds the flag under the same "arearouteselect" key as setSelectRouteDirect, so it shares
	/// that parcel's lifetime.
	/// </summary>
	public static void setAreaCleared() {
		game.common.ISingleton<game.common.delivery.Depot>.instance().add("arearouteselect", game.common.delivery.Parcel.create("areaCleared", true));
	}

	/// <summary>
	/// The back button goes from route view to area view when an area is selected, and from area
	/// view to the work top otherwise.
	/// </summary>
	public void OnCancelSelect() {
		if(isSelectArea) {
			OnCancelSelectRoute();
		} else {
			OnCancelSelectArea();
		}
	}

	/// <summary>
	/// OnCancelSelectRoute sets the Area title, so the Work title has to be set after it; the call
	/// also hides the event route maps and resets the area map.
	/// </summary>
	public void OnCancelEventSelect() {
		areaRouteAnimator.SetTrigger("End");
		topSelectObject.SetActive(true);
		backButton.gameObject.SetActive(false);
		workEventBanner.gameObject.SetActive(workEventBanner.EventAvailable);
		workEventBannerClosed.gameObject.SetActive(workEventBannerClosed.EventClosed);
		OnCancelSelectRoute();
		setActiveTitle(Title.Work);
	}

	void OnCancelSelectArea() {
		areaRouteAnimator.SetTrigger("End");
		topSelectObject.SetActive(true);
		backButton.gameObject.SetActive(false);
		workEventBanner.gameObject.SetActive(workEventBanner.EventAvailable);
		workEventBannerClosed.gameObject.SetActive(workEventBannerClosed.EventClosed);
		setActiveTitle(Title.Work);
	}

	/// <summary>
	/// Clearing isSelectArea at the end is what lets onSelectArea accept a new selection; until
	/// then repeated taps are ignored.
	/// </summary>
	void OnCancelSelectRoute() {
		areaMapController.ActivateAllArea();
		areaMapController.showAllArea(openedAreaIds);
		selectAareaPanel.gameObject.SetActive(true);
		setActiveTitle(Title.Area);
		selectAareaPanel.ShowAreaButtons();

		if(!isEvent) {
			backButton.gameObject.SetActive(false);
		}
		foreach(var areaRoute in areaRouteList) {
			areaRoute.HideRouteButtons();
		}
		normalEventBanner.SetActive(true);
		routeInfoContent.SetActive(false);
		eventRouteMap.SetActive(false);
		scrapDragonRouteMap.SetActive(false);
		areaSelectObject.SetActive(true);
		areaMapController.gameObject.SetActive(true);

		isSelectArea = false;
	}

	void OnCompleteCancelSelectRoute(int areaId) {
		
	}

	public void onBossImageLoaded() {
		// Image.color multiplies the sprite, so white shows the loaded image in its own colours.
		bossImage.color = Color.white;
	}

	public void onGirlImageLoaded() {
		girlImage.color = Color.white;
	}

	/// <summary>
	/// "normal" opens area selection; "eventGold" and "scrapDragon" both hand over to the banner's
	/// event entry. Any name then fires the pending clear effect once and discards it.
	/// </summary>
	public void onSelectWork(string workName) {
		topSelectObject.SetActive(false);
		if (workName == "normal") {
			areaRouteAnimator.SetTrigger("Start");
			workEventBanner.gameObject.SetActive(false);
			workEventBannerClosed.gameObject.SetActive(false);
			setActiveTitle(Title.Area);
			backButton.gameObject.SetActive(true);
		} else if (workName == "eventGold") {
			workEventBanner.onEventEntry();
		} else if (workName == "scrapDragon") {
			workEventBanner.onEventEntry();
		}
		if (areaClearEffectEvent != null) {
			areaClearEffectEvent();
			areaClearEffectEvent = null;
		}
	}
	
	/// <summary>
	/// Set before the route request is sent, so a second tap while the request is pending returns
	/// at once.
	/// </summary>
	bool isSelectArea = false;

	/// <summary>
	/// One-shot callback for the area-clear effect, set up in Init and nulled by whoever runs it.
	/// </summary>
	Action areaClearEffectEvent;
	
	public void onSelectArea(int areaId) {
		if(isSelectArea) {return;}
		isSelectArea = true;
		areaRouteApi.getRouteList(this, (request)=> {
			request.areaId = areaId;
		}, (areaId_, response) => {
			setActiveTitle(Title.Route);
			areaMapController.ActivateArea(areaId);
			routeInfoContent.SetActive(true);
			areaSelectObject.SetActive(false);
			normalEventBanner.SetActive(false);

			// Uses the area name from Init followed by the suffix ボス.
			bossNameLabel.text = areaIdToName[areaId] + "ボス";
			bossName.text = response.result.body.bossName;
			urlToBossImage.setUrl(response.result.body.bossImageUrl);
			urlToBossImage.excute();

			girlName.text = response.result.body.girlName;
			urlToGirlImage.setUrl(response.result.body.girlImageUrl);
			urlToGirlImage.excute();

			// Route lists are indexed by area id minus one, so area 1 uses element 0 and area 3
			// uses element 2; areaRouteList needs a slot for every area id passed in.
			areaRouteList[areaId-1].Attach(response.result.body.routeList);
			selectAareaPanel.HideAreaButtons();
			workEventBanner.gameObject.SetActive(false);
			workEventBannerClosed.gameObject.SetActive(false);

			areaRouteList[areaId-1].StartRouteButtonAnimation();

			backButton.gameObject.SetActive(true);
		});
	}
	
	public void onEventAreaSelected(workEventApi._getGoldRouteListResponseBody response) {
		workEventBanner.gameObject.SetActive(false);
		workEventBannerClosed.gameObject.SetActive(false);
		areaMapController.gameObject.SetActive(false);
		eventRouteMap.SetActive(true);
		workEventRouteMap.onEventAreaSelected(response);
	}

	public void onScrapDragonEventAreaSelected(workEventScrapDragonApi._getScrapDragonRouteInfoResponseBody response) {
		workEventBanner.gameObject.SetActive(false);
		workEventBannerClosed.gameObject.SetActive(false);
		areaMapController.gameObject.SetActive(false);
		scrapDragonRouteMap.SetActive(true);
		scrapDragonEventRouteMap.onEventAreaSelected(response);
	}

	public void onSelectRoute(int areaId, int routeId) {
		
		GotoRoute(this, areaId, routeId);
		
	}

	/// <summary>
	/// Static so other screens can start a route without this controller. setRoute is requested
	/// only when setArea reports status true, and the route parcels are stored and the scene loaded
	/// only when setRoute also reports true; otherwise nothing happens. Area 2001 loads "GhostWork"
	/// and every other area loads "Work".
	/// </summary>
	public static void GotoRoute(MonoBehaviour m, int areaId, int routeId) {
		areaRouteApi.setArea(m, areaId, (response) => {
			if(response.result.body.status) {
				areaRouteApi.setRoute(m, areaId, routeId, (areaId_, routeId_, response_)=> {
					if(response_.result.body.status) {
						game.common.ISingleton<game.common.delivery.Depot>.instance().add("arearoute", game.common.delivery.Parcel.create("areaId", areaId));
						game.common.ISingleton<game.common.delivery.Depot>.instance().add("arearoute", game.common.delivery.Parcel.create("routeId", routeId));
						switch (areaId) {
							case 2001:
								SceneUtils.Instance.LoadScene("GhostWork", SceneUtils.SceneEffectType.fade);
								break;
							default:
								SceneUtils.Instance.LoadScene("Work", SceneUtils.SceneEffectType.fade);
								break;
						}
					}
				});
			}
		});
	}

	/// <summary>
	/// Exactly one heading group is shown at a time; route view has no subtitle, so both subtitles
	/// are hidden for it.
	/// </summary>
	void setActiveTitle(Title title) {
		switch(title) {
			case Title.Work:
				workSelectTitle.SetActive(true);
				workSelectSubTitle.SetActive(true);

				areaSelectTitle.SetActive(false);
				areaSelectSubTitle.SetActive(false);

				routeSelectTitle.SetActive(false);
				break;
			case Title.Area:
				workSelectTitle.SetActive(false);
				workSelectSubTitle.SetActive(false);

				areaSelectTitle.SetActive(true);
				areaSelectSubTitle.SetActive(true);
				
				routeSelectTitle.SetActive(false);
				break;
			case Title.Route:
				workSelectTitle.SetActive(false);
				workSelectSubTitle.SetActive(false);

				areaSelectTitle.SetActive(false);
				areaSelectSubTitle.SetActive(false);
				
				routeSelectTitle.SetActive(true);
				break;
		}
	}
}
