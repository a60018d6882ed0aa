/*
 * Moves a shared cursor object under whichever category button was clicked, and reports that
 * category's name to one registered callback. It also shows or hides per-category fitting tags.
 * The category key lives in the scene hierarchy. A click uses the name of the clicked button's
 * parent. A tag belongs to a category when the name of its grandparent equals that category name.
 */
using System.Collections.Generic;
using UnityEngine;


public class AvatarPartsCategoryBar : MonoBehaviour
{
    /// <summary>
    /// バーを選択時にずらすためにアタッチオブジェクトとして必要
    /// </summary>
    [SerializeField] GameObject cursor;

    /// <summary>
    /// 各画面ごとのクリアなどのタグ　（インスペクタの登録が必要）
    /// </summary>
    [SerializeField] List<GameObject> fittingTags;

    public delegate void OnCategoryChanged(string categoryName);
    private event OnCategoryChanged onCategoryChanged;

    public void setEvent(OnCategoryChanged e)
    {
        // Assignment replaces any earlier handler rather than adding to it, and passing null turns
        // the callback off.
        onCategoryChanged = e;
    }

    /// <summary>
    /// 指定したカテゴリのフィティングタグを表示
    /// </summary>
    /// <param name="categoryName"></param>
    /// <param name="value"></param>
    public void setActiveFittingTag(string categoryName, bool value)
    {
        // 目的のタグを検索して見つかったら
        GameObject target = fittingTags.Find(d => d.transform.parent.parent.name == categoryName);
        // Find returns the first tag whose grandparent name matches, or null, so an unknown
        // category name changes nothing.
        if(target != null)
        {
            // パラメータの値に応じて
            target.SetActive(value);
        }
    }

    public void hideAllFittingTag()
    {
        foreach(var go in fittingTags)
        {
            go.SetActive(false);
        }
    }

    public void OnClick(GameObject button)
    {
        Transform buttonTransform = button.transform.parent;
        // The cursor is reparented under the button's parent and reset to local zero. Sibling
        // index 0 makes Unity draw it first, which puts it behind that parent's other children.
        cursor.transform.SetParent(buttonTransform);
        cursor.GetComponent<RectTransform>().localPosition = Vector3.zero;
        cursor.transform.SetSiblingIndex(0);

        // カテゴリチェンジイベントが設定されていたら
        if(onCategoryChanged != null)
        {
            // カテゴリの名前を取得
            string categoryName = buttonTransform.name;
            // イベント呼び出し
            onCategoryChanged(categoryName);
        }
    }
}
