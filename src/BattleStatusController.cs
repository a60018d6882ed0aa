/// <summary>
/// Fetches the player's status and shows it on a map: it zooms to the current area, labels that
/// area's five stages, shows promotion text and animates progress. Ids from the server are lowered
/// by one so they index mapTargets, routes and stageList slots directly. updateScreen compares the
/// new area and stage with values stored in PlayerPrefs, loading a clear scene when either changed,
/// and then stores the new values. onSelectArea sends the chosen start area, hides the selection
/// panel and redraws the screen.
/// </summary>
public class BattleStatusController : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject itemPrefab;

    public UnityEngine.GameObject contents;

    public UnityEngine.GameObject progressGauge;

    public UnityEngine.GameObject map;
    public UnityEngine.GameObject[] mapTargets;

    public UnityEngine.GameObject areaSelectPanel;

    /// <summary>
    /// Last response, with currentAreaId, currentStageId and every stageId already lowered by one.
    /// </summary>
    kunitoriApi._getKunitoriStatusResponseBody kunitoriStatus;

    public UnityEngine.UI.Text currentRoute;

    public UnityEngine.UI.Text[] routeStatus;

    public UnityEngine.UI.Text rankUpInfo;

    public UnityEngine.UI.Text rankUpInfo2;

    public UnityEngine.UI.Text progress;

    public UnityEngine.Material bendedProgressBar_animation;

    public UnityEngine.Material bendedProgressBar_red;

    public UnityEngine.Material bendedProgressBar_black;

    public UnityEngine.GameObject[] routes;

	// Use this for initialization
	void Start () {

		//Destroy All Objects
		foreach(UnityEngine.Transform content in this.contents.transform)
		{
			UnityEngine.Object.Destroy(content.gameObject);
		}

		// Adds four placeholder rows titled with match numbers 1 to 4.
		for (int i = 0; i < 4; i++) {
            UnityEngine.GameObject obj = UnityEngine.Object.Instantiate(this.itemPrefab) as UnityEngine.GameObject;
            obj.transform.parent = this.contents.transform;
            try {
                obj.GetComponent<BattleStatusListItem> ().title.text = "第"+(i+1)+"試合";
            } catch (UnityEngine.UnityException) {

            }
        }

        kunitoriApi.getKunitoriStatus(this, (error, response) => {
            kunitoriStatus = response.result.body;
            // Server ids are treated as 1-based, so area 1 becomes index 0.
            kunitoriStatus.currentAreaId--;
            kunitoriStatus.currentStageId--;
            foreach(var item in kunitoriStatus.stageList)
            {
                item.stageId--;
            }
            // areaIdに-1が入ってきているとき、ゲームを一回もしたことがないユーザに位置付けする。
            if(kunitoriStatus.currentAreaId >= 0)
            {
                updateScreen();
            }
        });
	}

    /// <summary>
    /// Changes only the renderers on children named "Grid" of the target's first child.
    /// </summary>
    void setRouteMaterial(UnityEngine.GameObject target, UnityEngine.Material mat)
    {
        foreach(UnityEngine.Transform tran in target.transform.GetChild(0).transform)
        {

            if(tran.name == "Grid")
            {
                tran.gameObject.GetComponent<UnityEngine.Renderer>().material = mat;
            }
        }
    }

    void updateScreen()
    {
        //暴走時に改修性クリアフラッシュイベントに行かないように書き換え(保存書き換えるからおいておく必要があるかな・・・)
        var tmpAreaId = UnityEngine.PlayerPrefs.GetInt(Constants.PlayerPrefsKeys.CurrentAreaIdKey, -1);
        var tmpStageId = UnityEngine.PlayerPrefs.GetInt(Constants.PlayerPrefsKeys.CurrentRouteIdKey, -1);

        // The new ids are stored right away, so the next visit compares against this one.
        UnityEngine.PlayerPrefs.SetInt(Constants.PlayerPrefsKeys.CurrentAreaIdKey, kunitoriStatus.currentAreaId);
        UnityEngine.PlayerPrefs.SetInt(Constants.PlayerPrefsKeys.CurrentRouteIdKey, kunitoriStatus.currentStageId);

        UnityEngine.Debug.Log(kunitoriStatus.currentAreaId + " != " + tmpAreaId);
        // クリア状態なら、流転式クリアフラッシュに流す
        if(kunitoriStatus.currentAreaId != tmpAreaId && tmpAreaId != -1)
        {
            // If both area and stage changed, only the area clear scene is loaded.
            SceneUtils.Instance.LoadScene("AreaClearFlash");
        }

        // クリア状態なら、流転式クリアフラッシュに流す
        else if(kunitoriStatus.currentStageId != tmpStageId && tmpStageId != -1)
        {
            // Reached only when the area is unchanged and the stage changed.
            SceneUtils.Instance.LoadScene("RouteClearFlash");
        }

        var rt = this.mapTargets[kunitoriStatus.currentAreaId].GetComponent<UnityEngine.RectTransform>();
        var pos = rt.anchoredPosition;
        UnityEngine.Debug.Log(pos.ToString());

        // マップのサイズが800なので、正解数を100で割ることで-4~4になる。
        this.map.GetComponent<UnityEngine.RectTransform>().pivot = new UnityEngine.Vector2(rt.anchoredPosition.x / 100, rt.anchoredPosition.y / 100);
        // Scales the map to 8 over 1.5 s around the pivot set just above, which zooms toward the
        // current area.
        iTween.ScaleTo(this.map,
        iTween.Hash(
            "x", 8,
            "y", 8,
            "time", 1.5f,
            "easeType", iTween.EaseType.easeInOutCubic
            )
        );

        //現在の侵攻国道
        this.currentRoute.text = "【"+kunitoriStatus.currentAreaName+"】" + "現在の侵攻国道：" + kunitoriStatus.currentStageName;
        // Each area owns five consecutive stageList entries, so area 2 uses indexes 10 to 14.
        var areaInfoStartIndex = kunitoriStatus.currentAreaId * 5; 

        for(int i = 0; i < 5; i++)
        {
            this.routeStatus[i].text = kunitoriStatus.stageList[i + areaInfoStartIndex].stageName;
            if(kunitoriStatus.stageList[i + areaInfoStartIndex].suppressed == true)
            {
                this.routeStatus[i].text += " : " + "走破！";
            }
            else
            {
                this.routeStatus[i].text += " : " + "走行中♪";
            }
        }

        // Later checks overwrite earlier ones, so a failed promotion beats today, and today beats
        // tomorrow. If none are set, the text is left as it was.
        if(kunitoriStatus.isShoukakuTomorrow) rankUpInfo.text = "明日は昇格戦";
        if(kunitoriStatus.isShoukaku) rankUpInfo.text = "今日は昇格戦";

        if(kunitoriStatus.isShoukakuFalse) rankUpInfo.text = "昇格失敗";

        if(kunitoriStatus.kunitoriStatus == "zenkoku") this.rankUpInfo2.text = "あと"+kunitoriStatus.currentAreaRasedWinCount+"勝で昇格\n";

        //進捗情報をぶち込んで開始

        this.progressGauge.transform.localScale = new UnityEngine.Vector2(0, 1);

        // Gauge width grows from 0 to currentStagePoint/5000 over 6 s, so 2500 points gives 0.5.
        iTween.ScaleTo(this.progressGauge,
            iTween.Hash(
                "x", kunitoriStatus.currentStagePoint / 5000.0f,
                "time", 6
            )
        );

        this.progress.text = kunitoriStatus.currentStagePoint + " / " + kunitoriStatus.currentStageClearPoint;
        
        // Each stage is colored by its suppressed flag first, and then the current stage is
        // switched to the animated material afterwards.
        foreach(var item in kunitoriStatus.stageList)
        {
            if(item.suppressed == true)
            {
                setRouteMaterial(this.routes[item.stageId], this.bendedProgressBar_red);
            }
            else
            {
                setRouteMaterial(this.routes[item.stageId], this.bendedProgressBar_black);
            }
        }

        setRouteMaterial(this.routes[kunitoriStatus.currentStageId],this.bendedProgressBar_animation);
        
        // Animates the texture offset from 0 to half the clear ratio over 3 s, so 3000/6000 ends
        // at 0.25. iTween calls the onupdate method by name, so renaming it breaks this.
        iTween.ValueTo(this.gameObject,
            iTween.Hash(
                "from", 0,
                "to", kunitoriStatus.currentStagePoint / (double)kunitoriStatus.currentStageClearPoint * 0.5,
                "onupdate", "onUpdateProgressAnimation",
                "time", 3
                )
            );

        // Moves the red material's offset from 0 to 0.5 over 3 s through onUpdateProgressRed.
        iTween.ValueTo(this.gameObject,
            iTween.Hash(
                "from", 0,
                "to", 0.5f,
                "onupdate", "onUpdateProgressRed",
                "time", 3
                )
                );
    }

    /// <summary>
    /// Called by name from iTween, and it changes the shared material asset.
    /// </summary>
    public void onUpdateProgressAnimation(float value)
    {
        this.bendedProgressBar_animation.SetTextureOffset("_MainTex", new UnityEngine.Vector2(value, 0));
    }

    public void onUpdateProgressRed(float value)
    {
        this.bendedProgressBar_red.SetTextureOffset("_MainTex", new UnityEngine.Vector2(value, 0));
    }

    public void onSelectArea(int areaId)
    {
        // The response ids are lowered to 0-based, as done in Start.
        kunitoriApi.setStartArea(this, areaId, (error, response) => {
            this.kunitoriStatus = response.result.body;
            this.kunitoriStatus.currentAreaId--;
            this.kunitoriStatus.currentStageId--;
            foreach(var item in this.kunitoriStatus.stageList)
            {
                item.stageId--;
            }
            // The panel is hidden only once a response arrives.
            this.areaSelectPanel.SetActive(false);
            this.updateScreen();
        });
    }
}
