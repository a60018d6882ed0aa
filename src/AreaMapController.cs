/*
 * Drives a scrollable area map with parallax background layers, a rubber-band bounce on release,
 * and per-area zoom and unlock animations. A touch starts at OnPointerDownOnMap, which snapshots
 * every layer's position and begins a short position history. OnMapScrolled then offsets the
 * background layers from the content's displacement and records positions. OnPointerUpOnMap tweens
 * the layers back to the snapshot and bounces the content using the history. All animation runs
 * through iTween.ValueTo, which invokes the named onupdate method on this GameObject each frame.
 * The area arrays (animators, maps, initial positions and zoom parameters) are indexed by 1-based
 * area ID minus one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AreaMapController : MonoBehaviour
{
    /// <summary>
    /// マップのコンテンツ
    /// </summary>
    [SerializeField]
    private RectTransform mapContentTransform;

    /// <summary>
    /// マップのビュー
    /// </summary>
    [SerializeField]
    private RectTransform mapTransform;
    
    /// <summary>
    /// 背景のオブジェクトがある親のトランスフォーム
    /// </summary>
    [SerializeField]
    private RectTransform mapBgGroup;

    /// <summary>
    /// マップの背景（建物以下）のトランスフォーム
    /// </summary>
    [SerializeField]
    private RectTransform mapBgBaseTransform;

    /// <summary>
    /// マップのエフェクトのトランスフォーム
    /// </summary>
    [SerializeField]
    private RectTransform mapEffectTransform;

    /// <summary>
    /// マップの背景のトランスフォーム
    /// </summary>
    [SerializeField]
    private RectTransform mapBgTransform;

    /// <summary>
    /// マップの背景（建物）のトランスフォーム
    /// </summary>
    [SerializeField]
    private RectTransform mapBgFrontTransform;

    /// <summary>
    /// マップのコンテンツの初期位置
    /// </summary>
    private Vector2 mapContentInitialPos;

    /// <summary>
    /// マップの背景（建物以下）の初期位置
    /// </summary>
    private Vector2 mapBgBaseInitialPos;

    /// <summary>
    /// マップのエフェクトの初期位置
    /// </summary>
    private Vector2 mapEffectInitialPos;

    /// <summary>
    /// マップの背景の初期位置
    /// </summary>
    private Vector2 mapBgInitialPos;

    /// <summary>
    /// マップの背景（建物）の初期位置
    /// </summary>
    private Vector2 mapBgFrontInitialPos;

    /// <summary>
    /// マップのスクロールが完了した際にどれだけバウンスさせるか
    /// </summary>
    [SerializeField, Tooltip("マップのスクロールが完了した際にどれだけバウンスさせるか")]
    private float bounceVolume;

    /// <summary>
    /// マップのスクロールが完了した際にどれだけの早さでバウンスさせるか
    /// 値が大きいほど時間がかかります
    /// </summary>
    [SerializeField, Tooltip("マップのスクロールが完了した際にどれだけの早さでバウンスさせるか\n値が大きいほど時間がかかります")]
    private float bounceSpeed;

    /// <summary>
    /// マップの背景（建物以下）をどれだけ移動させるか
    /// </summary>
    [SerializeField, Tooltip("マップの背景（建物以下）をどれだけ移動させるか")]
    private float mapBgAccel;

    /// <summary>
    /// マップの背景（建物）をどれだけ移動させるか
    /// </summary>
    [SerializeField, Tooltip("マップの背景（建物）をどれだけ移動させるか")]
    private float mapBgFrontAccel;

    /// <summary>
    /// マップの背景の移動感度
    /// 大きいほど感度が鈍くなります
    /// </summary>
    [Tooltip("マップの背景の移動感度\n大きいほど感度が鈍くなります")]
    [SerializeField]
    private float mapAccelSensitivity;

    /// <summary>
    /// エリアの選択状態のアニメーター
    /// </summary>
    [SerializeField]
    private Animator[] areaMapAnimator;

    /// <summary>
    /// マップのスクロールビュー
    /// </summary>
    [SerializeField]
    private ScrollRect mapScrollView;

    /// <summary>
    /// マップのズーム設定
    /// </summary>
    [SerializeField]
    private MapZoomParameters[] mapZoomParameters;

    /// <summary>
    /// Per-area zoom target, read by AnimateMapArea at index areaId - 1.
    /// </summary>
    [System.Serializable]
    public class MapZoomParameters
    {
        /// <summary>
        /// Anchored position the map content is tweened to when this area is zoomed.
        /// </summary>
        public Vector2 position;

        /// <summary>
        /// Local z the map camera is tweened to; only the z axis is changed by
        /// onUpdateMapCameraPos.
        /// </summary>
        public float cameraPos;
    }

    /// <summary>
    /// マップのカメラの初期位置
    /// </summary>
    private Vector3 mapCameraInitialPos;

    /// <summary>
    /// マップのカメラ
    /// </summary>
    [SerializeField]
    private Camera mapCamera;

    /// <summary>
    /// エリアの初期位置
    /// </summary>
    [SerializeField]
    private Vector2[] areaInitialPosition;

    /// <summary>
    /// マップが最後にスクロールを完了した位置
    /// </summary>
    private List<Vector2> lastMapPositions;

    /// <summary>
    /// 巻き戻し中かどうか
    /// </summary>
    private bool rewinding;

    /// <summary>
    /// 現在選択してるエリアのID
    /// エリアを選択していない時は-1
    /// </summary>
    private int nowAreaID = -1;

    /// <summary>
    /// エリアごとの地図を格納
    /// </summary>
    [SerializeField, Tooltip("エリアごとの地図")]
    private GameObject[] areaMaps = null;

    /// <summary>
    /// The camera's starting local position is the zoom-out target for ActivateAllArea and the
    /// zoom-in start for AnimateMapArea, so it must be captured before either runs.
    /// </summary>
    private void Start()
    {
        mapCameraInitialPos = mapCamera.transform.localPosition;
    }

    private void Update()
    {
    }

    /// <summary>
    /// 地図の初期位置を設定
    /// </summary>
    public void SetInitialArea(int areaId,string initialType)
    {
        // Area IDs are 1-based, so valid values are 1 to areaInitialPosition.Length; 0, negatives
        // and larger IDs return without animating.
        if (areaId <= 0 || areaInitialPosition.Length < areaId)
        { 
            return;
        }

        var startPos = mapContentTransform.anchoredPosition;
        var goal = areaInitialPosition[areaId - 1];
        // Glides the content to the area's start position over 0.8 s; iTween calls
        // onUpdateMapContentPos with each interpolated Vector2.
        iTween.ValueTo(gameObject, iTween.Hash("from", startPos, "to", goal, "time", 0.8f, "easeType", iTween.EaseType.easeInOutQuad,
            "onupdate", "onUpdateMapContentPos", "onupdatetarget", gameObject));

        // "Open" plays the unlock animation; "Now" also stores the area as current so showAllArea
        // can replay NowSelect later. Any other string only moves the map. areaMapAnimator is
        // indexed the same way and needs at least areaId entries.
        switch (initialType)
        {
            case "Open":
                areaMapAnimator[areaId - 1].SetTrigger("Open");
                break;
            case "Now":
                nowAreaID = areaId;
                areaMapAnimator[nowAreaID - 1].SetTrigger("NowSelect");
                break;
        }
    }
    private void OnMoveToInitialAreaPos(Vector2 pos)
    {
        mapContentTransform.anchoredPosition = pos;
    }
    /// <summary>
    /// マップがスクロールされた際に呼ばれる関数
    /// </summary>
    /// <param name="pos"></param>
    public void OnMapScrolled(Vector2 pos)
    {
        // While the release tweens run, scroll events from their movement must not move the layers
        // or add to the history.
        if (rewinding)
        {
            return;
        }

        UpdateMapBgPos();
        UpdateMapBgFrontPos();
        // Recording comes after the parallax updates, and only while a history list exists, which
        // OnPointerDownOnMap creates.
        RecordMapPos();
    }

    /// <summary>
    /// マップの背景の位置を更新
    /// コンテンツの移動量に応じて移動させます
    /// </summary>
    private void UpdateMapBgPos()
    {
        var mapContentPos = mapContentTransform.anchoredPosition;
        // Displacement is measured from the content position snapshotted at pointer-down, not from
        // the scene's start.
        var deltaX = mapContentPos.x - mapContentInitialPos.x;
        var deltaY = mapContentPos.y - mapContentInitialPos.y;
        
        // Each axis keeps the sign of its displacement and scales mapBgAccel by |delta| /
        // mapAccelSensitivity, capped at 1. With accel 20 and sensitivity 100, a delta of -50
        // gives -10, and a delta of 300 gives +20. Zero is special-cased to avoid dividing by
        // zero.
        var moveX = deltaX != 0 ? deltaX / Mathf.Abs(deltaX) * (mapBgAccel * Mathf.Min(Mathf.Abs(deltaX) / mapAccelSensitivity, 1)) : 0f;
        var moveY = deltaY != 0 ? deltaY / Mathf.Abs(deltaY) * (mapBgAccel * Mathf.Min(Mathf.Abs(deltaY) / mapAccelSensitivity, 1)) : 0f;

        var moveMapBgPos = new Vector2(moveX, moveY);

        // The base, effect and background layers share one offset, each added to its own
        // pointer-down snapshot.
        mapBgBaseTransform.anchoredPosition = mapBgBaseInitialPos + moveMapBgPos;
        mapEffectTransform.anchoredPosition = mapEffectInitialPos + moveMapBgPos;
        mapBgTransform.anchoredPosition = mapBgInitialPos + moveMapBgPos;
    }

    /// <summary>
    /// マップの背景（建物）の位置を更新
    /// コンテンツの移動量に応じて移動させます
    /// </summary>
    private void UpdateMapBgFrontPos()
    {
        var mapContentPos = mapContentTransform.anchoredPosition;
        var deltaX = mapContentPos.x - mapContentInitialPos.x;
        var deltaY = mapContentPos.y - mapContentInitialPos.y;

        // Same formula as UpdateMapBgPos but with mapBgFrontAccel, so the building layer can move
        // by a different amount.
        var moveX = deltaX != 0 ? deltaX / Mathf.Abs(deltaX) * (mapBgFrontAccel * Mathf.Min(Mathf.Abs(deltaX) / mapAccelSensitivity, 1)) : 0f;
        var moveY = deltaY != 0 ? deltaY / Mathf.Abs(deltaY) * (mapBgFrontAccel * Mathf.Min(Mathf.Abs(deltaY) / mapAccelSensitivity, 1)) : 0f;

        var moveMapBgFrontPos = new Vector2(moveX, moveY);
        mapBgFrontTransform.anchoredPosition = mapBgFrontInitialPos + moveMapBgFrontPos;
    }

    /// <summary>
    /// マップの位置の履歴を記録
    /// </summary>
    private void RecordMapPos()
    {
        // No history exists until the first pointer-down, so scrolls before any touch are not
        // recorded.
        if (lastMapPositions == null)
        {
            return;
        }

        var mapContentPos = mapContentTransform.anchoredPosition;

        // 箱の最後の要素と等しい場合記録しない
        // マップの位置0などが連続しないように調整
        if (lastMapPositions.Count > 0 && mapContentPos.Equals(lastMapPositions.Last()))
        {
            return;
        }

        // 記録していい要素数の上限まで記録されていた場合古い順に要素を削除
        // 古いやつが先頭なので先頭の要素から順に削除
        if (lastMapPositions.Count == 10)
        {
            // Caps the history at 10 entries by dropping the oldest first.
            lastMapPositions.RemoveAt(0);
        }

        lastMapPositions.Add(mapContentTransform.anchoredPosition);
    }

    /// <summary>
    /// 地図のタッチが開始された際に呼ばれる関数
    ///  地図の位置の履歴の配列を作成
    /// </summary>
    public void OnPointerDownOnMap()
    {
        // Clears the rewinding flag so OnMapScrolled resumes parallax and recording for this drag.
        rewinding = false;

        if (lastMapPositions == null) lastMapPositions = new List<Vector2>();

        lastMapPositions.Clear();

        // These snapshots are both the origin for parallax offsets and the targets the rewind
        // tweens return to on release.
        mapBgBaseInitialPos = mapBgBaseTransform.anchoredPosition;
        mapEffectInitialPos = mapEffectTransform.anchoredPosition;
        mapBgInitialPos= mapBgTransform.anchoredPosition;
        mapBgFrontInitialPos = mapBgFrontTransform.anchoredPosition;
        mapContentInitialPos = mapContentTransform.anchoredPosition;

        // The first history entry is the position at touch start.
        lastMapPositions.Add(mapContentTransform.anchoredPosition);
    }

    /// <summary>
    /// 地図のタッチが終了された際に呼ばれる関数
    /// 巻き戻しとバウンスを開始
    /// </summary>
    public void OnPointerUpOnMap()
    {
        // Set before any tween starts so the content movement from BounceMap is not fed back into
        // the parallax or the history. BounceMap reads lastMapPositions, so a pointer-down must
        // have come first.
        rewinding = true;
        RewindMapBg();
        RewindMapEffect();
        RewindMapBgBase();
        RewindMapBgFront();
        BounceMap();
    }

    /// <summary>
    /// マップの背景を巻き戻し
    /// </summary>
    private void RewindMapBg()
    {
        var startPos = mapBgTransform.anchoredPosition;
        // The tween runs on the layer's own GameObject, but onupdatetarget routes each value back
        // to this controller. Its duration is bounceSpeed, so larger values rewind more slowly.
        iTween.ValueTo(mapBgTransform.gameObject, iTween.Hash("from", startPos, "to", mapBgInitialPos, "time", bounceSpeed, 
            "onupdate", "onUpdateMapBgPos", "onupdatetarget", gameObject));
    }

    private void onUpdateMapBgPos(Vector2 pos)
    {
        mapBgTransform.anchoredPosition = pos;
    }

    private void RewindMapEffect()
    {
        var startPos = mapEffectTransform.anchoredPosition;
        iTween.ValueTo(mapEffectTransform.gameObject, iTween.Hash("from",startPos,"to", mapEffectInitialPos, "time", bounceSpeed,
            "onupdate", "onUpdateMapEffectPos", "onupdatetarget", gameObject));
    }

    private void onUpdateMapEffectPos(Vector2 pos)
    {
        mapEffectTransform.anchoredPosition = pos;
    }

    private void RewindMapBgBase()
    {
        var startPos = mapBgBaseTransform.anchoredPosition;
        iTween.ValueTo(mapBgBaseTransform.gameObject, iTween.Hash("from",startPos,"to", mapBgBaseInitialPos, "time", bounceSpeed,
            "onupdate", "onUpdateMapBgBasePos", "onupdatetarget", gameObject));
    }

    private void onUpdateMapBgBasePos(Vector2 pos)
    {
        mapBgBaseTransform.anchoredPosition = pos;
    }

    private void RewindMapBgFront()
    {
        var startPos = mapBgFrontTransform.anchoredPosition;
        iTween.ValueTo(mapBgFrontTransform.gameObject, iTween.Hash("from",startPos,"to", mapBgFrontInitialPos, "time", bounceSpeed, 
            "onupdate", "onUpdateMapBgFrontPos", "onupdatetarget", gameObject));
    }

    /// <summary>
    /// 地図をバウンスさせる関数
    /// </summary>
    private void BounceMap()
    {
        // The bounce aims from the current position toward the most recent recorded position that
        // differs from it.
        if (lastMapPositions.Count > 0)
        {
            var startPos = mapContentTransform.anchoredPosition;
            var endPos = lastMapPositions.Last();

            // 箱の最後の要素と等しい場合配列から要素を削除
            if (startPos.Equals(endPos))
            {
                // The newest entry is usually the current position itself, because scrolling
                // records it. It is dropped, and the next entry is used as the target. With a
                // single entry the list empties, the loop does not run, and the equality check
                // below returns.
                lastMapPositions.RemoveAt(lastMapPositions.Count - 1);
                for (var i = lastMapPositions.Count - 1; i >= 0; i--)
                {
                    if (!startPos.Equals(endPos))
                    {
                        break;
                    }
                    endPos = lastMapPositions.Last();
                }
            }

            // 全ての要素がスタート地点と等しかった場合アニメーションを行わない
            if (startPos.Equals(endPos))
            {
                return;
            }

            // t = bounceVolume / dist moves exactly bounceVolume units toward endPos. For start
            // (0,0), end (0,-50) and volume 10, t = 0.2 and the destination is (0,-10).
            // LerpUnclamped lets t exceed 1, so a volume larger than dist overshoots past endPos.
            var dist = Vector2.Distance(startPos, endPos);
            var t = bounceVolume / dist;
            var destPos = Vector2.LerpUnclamped(startPos, endPos, t);

            iTween.ValueTo(mapContentTransform.gameObject, iTween.Hash("from", startPos, "to", destPos, "time", bounceSpeed,
                "onupdate", "onUpdateMapContentPos", "onupdatetarget", gameObject));
        }
    }

    private void onUpdateMapContentPos(Vector2 pos)
    {
        mapContentTransform.anchoredPosition = pos;
    }

    private void onUpdateMapBgFrontPos(Vector2 pos)
    {
        mapBgFrontTransform.anchoredPosition = pos;
    }

    public void ActivateArea(int areaId)
    {
        AnimateMapArea(areaId);
    }

    /// <summary>
    /// 選択されたエリアの解放アニメーションのトリガーをセットしてエリアへズームさせます
    /// </summary>
    /// <param name="areaId">選択されたエリアのID</param>
    private void AnimateMapArea(int areaId)
    {
        // The trigger is guarded, but the zoom steps below index mapZoomParameters with areaId -
        // 1, so the ID must be within that array.
        if (areaId > 0 && areaMapAnimator.Length >= areaId)
        {
            areaMapAnimator[areaId - 1].SetTrigger("Open");
        }

        // Hides every other area map before zooming.
        showZoomArea(areaId);

        var mapInitPos = mapContentTransform.anchoredPosition;
        var mapGoal = mapZoomParameters[areaId - 1].position;
        var time = 0.3f;
        iTween.ValueTo(gameObject, iTween.Hash("from", mapInitPos, "to", mapGoal, "time", time,
            "onupdate", "onUpdateMapContentPos", "onupdatetarget", gameObject));
        // The camera zoom starts from the stored initial z rather than the current z. When it
        // completes, onCompleteMapCameraPos receives areaId and turns off scrolling.
        iTween.ValueTo(gameObject, iTween.Hash("from", mapCameraInitialPos.z, "to", mapZoomParameters[areaId - 1].cameraPos, "time", time,
            "onupdate", "onUpdateMapCameraPos", "onupdatetarget", gameObject,
            "oncomplete", "onCompleteMapCameraPos", "oncompleteparams", areaId, "oncompletetarget", gameObject));
    }

    public void ActivateAllArea()
    {
        // Zooms out from wherever the camera is now to the initial z over 0.2 s, and restores
        // scrolling that the zoom-in disabled.
        iTween.ValueTo(gameObject, iTween.Hash("from", mapCamera.transform.localPosition.z, "to", mapCameraInitialPos.z, "time", 0.2f,
            "onupdate", "onUpdateMapCameraPos", "onupdatetarget", gameObject));
        mapScrollView.enabled = true;
    }

    private void onUpdateMapCameraPos(float z)
    {
        var camPos = mapCamera.transform.localPosition;
        camPos.z = z;
        mapCamera.transform.localPosition = camPos;
    }

    private void onCompleteMapCameraPos(int areaId)
    {
        // Runs the "FirstRouteSelect" scenario with a null second argument, then locks the map in
        // place while zoomed. The areaId parameter is not used here.
        InterScenarioModeController.StartScenarioIfNotCompleted("FirstRouteSelect", null);
        mapScrollView.enabled = false;
    }


    public void showAllArea(List<int> openedIds)
    {
        foreach (var id in openedIds)
        {
            // Each listed area is made visible. The one stored as current by SetInitialArea with
            // "Now" also gets its NowSelect trigger again.
            showArea(id);

            if (nowAreaID == id)
            {
                areaMapAnimator[nowAreaID - 1].SetTrigger("NowSelect");
            }
        }
    }

    public void showArea(int targetId)
    {
        // Same 1-based bounds rule as SetInitialArea; IDs outside 1 to areaMaps.Length are
        // ignored.
        if (targetId > 0 && areaMaps.Length >= targetId)
        {
            areaMaps[targetId - 1].SetActive(true);
        }
    }
    private void showZoomArea(int targetAreaId)
    {
        var areaCount = areaMaps.Length;
        // i is the array index and id is the matching 1-based area ID, so every map except the
        // target's is deactivated. The target's own active state is left unchanged, and an
        // out-of-range target hides all maps.
        int i = 0,id = 1;
        for (; i < areaCount; i++, id++)
        {
            if(id != targetAreaId)
            {
                areaMaps[i].SetActive(false);
            }
        }
    }
}
