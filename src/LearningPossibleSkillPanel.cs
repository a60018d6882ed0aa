/*
 * Shows a reusable row of skill nodes built from a SoulData's front, back and support skill lists,
 * with left and right arrows that hint at horizontal scrolling. setup grows a pool of prefab nodes
 * when it is too small, hides extra nodes when it is too large, and then fills the first N nodes
 * in list order. Each node forwards a press to the one handler registered through
 * setOnSkillPanelPressEvent. onValueChanged and setup both hide the arrows when the content is no
 * wider than its parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LearningPossibleSkillPanel : MonoBehaviour
{
    [SerializeField]
    GameObject content;
    [SerializeField]
    GameObject skillNodePrefab;
    [SerializeField]
    GameObject rightArrow;
    [SerializeField]
    GameObject leftArrow;

    /// <summary>
    /// Node pool that only grows; nodes past the current skill count are deactivated rather than
    /// destroyed, so later setup calls can reuse them.
    /// </summary>
    List<GameObject> nodes = new List<GameObject>();


    public delegate void OnSkillPanelPressDelegate( SkillData data );
    private event OnSkillPanelPressDelegate onSkillPanelPressEvent;
    /// <summary>
    /// Plain assignment, so a new handler replaces the previous one.
    /// </summary>
    public void setOnSkillPanelPressEvent( OnSkillPanelPressDelegate e )
    {
        onSkillPanelPressEvent = e;
    }
    void onSkillPanelPressed( SkillData data ,Transform transform)
    {
        if( onSkillPanelPressEvent != null )
        {
            onSkillPanelPressEvent( data );
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setup( SoulData data )
    {
        List<SkillData> skills = new List<SkillData>();

        // Front, back, support is the order the nodes appear in.
        skills.AddRange( data.frontSkillList );
        skills.AddRange( data.backSkillList );
        skills.AddRange( data.supportSkillList );

        // ノード数が足りないなら追加生成
        if( nodes.Count < skills.Count )
        {
            // Example: with 3 pooled nodes and 5 skills, this creates nodes 3 and 4, so every
            // index used below exists.
            for ( int i = nodes.Count ; i < skills.Count ; i ++ )
            {                
                GameObject obj = game.common.GameObjectInstantiater.create( skillNodePrefab, content.transform );
                nodes.Add( obj );

                SkillPanel script = obj.GetComponent<SkillPanel>();
                script.setEvent( onSkillPanelPressed );
            }
        }
        else if( nodes.Count > skills.Count )// ノード数が多いなら
        {
            for ( int i = skills.Count ; i < nodes.Count ; i ++ )
            {
                // いらないのは非表示にする
                GameObject obj = nodes[i];
                obj.SetActive( false );
            }
        }

        for ( int i = 0 ; i < skills.Count ; i ++ )
        {
            GameObject            obj = nodes[i];
            obj.SetActive( true );

            SkillPanel script = obj.GetComponent<SkillPanel>();
            script.setup( skills[i] ,false );
        }

        // When the content overflows, the arrows are left as they were until onValueChanged sets
        // them.
        if ( getIsScrollContentFit() ) {
            leftArrow.SetActive( false );
            rightArrow.SetActive( false );
        }
    }


    /// <summary>
    /// value.x is read as a horizontal position: below 0.1 shows only the right arrow, above 0.9
    /// only the left, anything between shows both (e.g. 0.5 shows both).
    /// </summary>
    public void onValueChanged( Vector2 value )
    {
        if ( getIsScrollContentFit() == false ) {
            // スクロールの値によって矢印を表示変更する
            if ( value.x < 0.1f ) {
                leftArrow.SetActive( false );
                rightArrow.SetActive( true );
            }
            else if ( value.x > 0.9f ) {
                leftArrow.SetActive( true );
                rightArrow.SetActive( false );
            }
            else {
                leftArrow.SetActive( true );
                rightArrow.SetActive( true );
            }
        }
    }

    /// <summary>
    /// Content counts as fitting when its RectTransform width is no larger than its parent's, so
    /// equal widths also count as fitting.
    /// </summary>
    bool getIsScrollContentFit()
    {
        GameObject parent = content.transform.parent.gameObject;
        float parentWidth = parent.GetComponent<RectTransform>().rect.width;
        float thisWidth = content.GetComponent<RectTransform>().rect.width;

        return parentWidth >= thisWidth ;
    }
}
