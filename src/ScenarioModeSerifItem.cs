/*
 * Shows one character line in a band. It picks the frame for the line's frame type, sets the
 * speaker name and puts the whole line into either the normal or the plain text component. All
 * displayed text first passes through getReplacesSerif, which applies a replacement dictionary
 * kept in the Depot singleton under "ScenarioModeSerifReplacement". GetSerifReplacementText reads
 * that dictionary and can create it on demand, and PutSerifReplacementText adds or overwrites one
 * entry.
 */
using game.common;
using game.common.delivery;
using game.scenario.commands;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScenarioModeSerifItem : MonoBehaviour
{
    /// <summary>
    /// 台詞テキスト（通常）
    /// </summary>
    [SerializeField]
    Text characterSerif;

    /// <summary>
    /// 台詞テキスト（改行なし）
    /// </summary>
    [SerializeField]
    Text characterSerifPlain;

    /// <summary>
    /// 台詞キャラクタ名
    /// </summary>
    [SerializeField]
    Text characterName;

    /// <summary>
    /// 台詞フレーム（通常）
    /// </summary>
    [SerializeField]
    GameObject serifFrameNormal;

    /// <summary>
    /// 台詞フレーム（強調）
    /// </summary>
    [SerializeField]
    GameObject serifFrameEmphasis;

    /// <summary>
    /// 台詞フレーム（思考）
    /// </summary>
    [SerializeField]
    GameObject serifFrameThought;

    /// <summary>
    /// シナリオ画像マネージャー
    /// </summary>
    [SerializeField]
    ScenarioModeImages scenarioModeImages;

    /// <summary>
    /// The last line passed to UpdateSerif, or null after clearing. ScenarioModeSerif reads it
    /// through CurrentSerif to fill its previous band.
    /// </summary>
    ShowCharactersCommand.CharacterSerif currentSerif;

    public ShowCharactersCommand.CharacterSerif CurrentSerif
    {
        get
        {
            return this.currentSerif;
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

    /// <summary>
    /// 台詞フレームタイプを更新
    /// </summary>
    /// <param name="frameType"></param>
    void UpdateSerifFrame(SerifFrameType frameType)
    {
        // For these three types exactly one frame is active; any other value hides all three.
        serifFrameNormal.SetActive(frameType == SerifFrameType.Normal);
        serifFrameEmphasis.SetActive(frameType == SerifFrameType.Emphasis);
        serifFrameThought.SetActive(frameType == SerifFrameType.Thought);
    }

    public void UpdateSerif(ShowCharactersCommand.CharacterSerif serif)
    {
        // Stored before the null check, so clearing also resets CurrentSerif.
        this.currentSerif = serif;

        if (serif != null)
        {
            UpdateSerifFrame(serif.frameType);

            characterName.text = serif.characterName;
            // Only one of the two text components is visible at a time, chosen per line.
            if(serif.usePlainText)
            {
                this.characterSerif.gameObject.SetActive(false);
                this.characterSerifPlain.gameObject.SetActive(true);
                this.characterSerifPlain.text = getReplacesSerif(serif.GetWholeSerif());
            }
            else
            {
                this.characterSerif.gameObject.SetActive(true);
                this.characterSerifPlain.gameObject.SetActive(false);
                this.characterSerif.text = getReplacesSerif(serif.GetWholeSerif());
            }
                
        }
        else
        {
            // Clearing empties the normal text and hides the plain text, but leaves the normal
            // text's active state as it was.
            characterName.text = string.Empty;
            characterSerif.text = string.Empty;
            this.characterSerifPlain.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 台詞を更新
    /// </summary>
    /// <param name="serif"></param>
    public void UpdateBossSerif(ShowAreaBossAttackCommand.BossSerif serif)
    {
        // Boss lines always use the normal text component and leave currentSerif and the plain
        // text untouched.
        if (serif != null)
        {
            UpdateSerifFrame(serif.frameType);

            characterName.text = serif.characterName;
            this.characterSerif.text = getReplacesSerif(serif.GetWholeSerif());
        }
        else
        {
            characterName.text = string.Empty;
            characterSerif.text = string.Empty;
        }
    }

    /// <summary>
    /// セリフ中の置き換え文字を置換する
    /// </summary>
    /// <param name="originalSerif">置換前の文字列</param>
    /// <returns>置換済みの文字列</returns>
    static public string getReplacesSerif(string originalSerif)
    {
        var resultStr = originalSerif;
        // Keys are applied one after another in the dictionary's enumeration order, each replacing
        // all of its occurrences. For example, {"[A]": "x"} turns "hi [A]" into "hi x". A value
        // that contains a later key is replaced again, and an empty key makes string.Replace
        // throw.
        Dictionary<string, string> replaceTexts = GetSerifReplacementText();

        // A null result means nothing is stored, and the text is returned unchanged.
        if(replaceTexts!=null)
        {
            foreach(var key in replaceTexts.Keys)
            {
                resultStr = resultStr.Replace(key, replaceTexts[key]);
            }
        }

        return resultStr;
    }
    /// <summary>
    /// シナリオ書き換え文字列をクリアする
    /// </summary>
    static public void ClearSerifReplacementTexts()
    {
        var depot = ISingleton<Depot>.instance();

        //　Depotに文字列が存在するかを取り出す
        Parcels parcels = depot.get("ScenarioModeSerifReplacement", true);
    }

    /// <summary>
    /// シナリオ書き換え文字列を取り出す
    /// </summary>
    /// <param name="forceCreate">なければ強制生成するかどうか</param>
    /// <returns>シナリオ書き換え文字列（Key:書き換え対象の文字、Value:書き換え後の文字）を返却。文字列がない場合はnullを返却</returns>
    static public Dictionary<string,string> GetSerifReplacementText(bool forceCreate = false)
    {
        var depot = ISingleton<Depot>.instance();

        //　Depotに文字列が存在するかを取り出す
        Parcels parcels = depot.get("ScenarioModeSerifReplacement", false);
        // Without forceCreate, a missing entry yields null, which callers must handle.
        if(parcels == null)
        {
            if(forceCreate)
            {
                Dictionary<string, string> newResult = new Dictionary<string, string>();
                // The dictionary is stored under the parcel key "replacement", the same key the
                // read below uses.
                depot.add("ScenarioModeSerifReplacement", Parcel.create("replacement", newResult));
                return newResult;
            }
            return null;
        }

        return parcels.get("replacement").obtain<Dictionary<string, string>>();
    }

    /// <summary>
    /// シナリオ書き換え文字列を設定する
    /// </summary>
    /// <param name="replacementKey"></param>
    /// <param name="text"></param>
    static public void PutSerifReplacementText(string replacementKey, string  text)
    {
        // forceCreate makes sure a dictionary exists even if no replacement was stored yet.
        var replaceTexts = GetSerifReplacementText(true);
        // The indexer overwrites an existing key, whereas Add would throw on a duplicate.
        if(replaceTexts.ContainsKey(replacementKey))
        {
            replaceTexts[replacementKey] = text;
        }
        else
        {
            replaceTexts.Add(replacementKey,text);
        }

        var depot = ISingleton<Depot>.instance();

        //　Depotに保存する
        depot.add("ScenarioModeSerifReplacement", Parcel.create(replacementKey, text));
    }


}
