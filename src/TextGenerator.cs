/*
 * Spawns a text effect prefab under this object showing one or more lines joined into one string;
 * the single-string overload wraps its text in a one-element list.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class TextGenerator : MonoBehaviour 
{
	[SerializeField]
	GameObject prefab;  // プレハブ

	public void OnGenerate(string text)	// 文字列の生成
	{
        List<string> textList = new List<string>();
        textList.Add(text);
		StartCoroutine("generate", textList);
	}

    public void OnGenerate(List<string> texts)
    {
        StartCoroutine("generate", texts);
    }

    IEnumerator generate(List<string> texts) // 文字列の生成
    {
        string effectText = string.Empty;

        foreach (string text in texts)
        {
            // Each text gets a newline after it and the trailing ones are trimmed, so ["A", "B"]
            // gives "A\nB"; Trim also strips newlines at the start of the first text.
            effectText = effectText + text + "\n";

        }
        effectText = effectText.Trim('\n');

        GameObject effect = Instantiate(prefab) as GameObject;  // プレハブの生成

        effect.transform.SetParent(transform);                  // TextAreaの子オブジェクトに
        // SetParent keeps the world position by default, so the local position and scale are reset
        // to sit exactly on this object.
        effect.transform.localPosition = Vector3.zero;          // localPositionの初期化
        effect.transform.localScale = Vector3.one;              // localScaleの初期化

        Text effectComponent = effect.GetComponent<Text>();  // EffectTextのコンポーネントを取得
        effectComponent.text = effectText;              // textを設定

        yield return new WaitForSeconds(0.5f);          // 0.5秒待つ
    }
}
