/*
 * Describes one choice for the selection window. It holds a name, which is shown on the node and
 * matched to find the current selection, an optional explanation, and an optional dictionary of
 * extra values for callers. Name and explanation are serialized so lists can be filled in the
 * inspector; the dictionary isn't marked for serialization and only comes from the constructors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace game.common.selectItemWindow
{
    [Serializable]
    public class SelectItemData
    {
        /// <summary>
        /// 在庫名称
        /// </summary>
        [SerializeField]
        private string name;
        public string Name { get { return name; } }

        /// <summary>
        /// アイテム説明文
        /// </summary>
        [SerializeField, Multiline(3)]
        private string explanation;
        public string Explanation { get { return explanation; } }

        /// <summary>
        /// その他の情報
        /// </summary>
        private Dictionary<string, object> objects;
        /// <summary>
        /// Returns the field itself, so changes made through it are visible to every holder of this
        /// item.
        /// </summary>
        public Dictionary<string, object> Objects { get { return objects; } }

        /// <summary>
        /// 名前のみ
        /// </summary>
        /// <param name="name"></param>
        public SelectItemData(string name)
        {
            this.name = name;
            // Fields not passed are set to null, so a name-only item gives the window a null
            // explanation.
            this.explanation = null;
            this.objects = null;
        }

        /// <summary>
        /// 名前とデータ
        /// </summary>
        /// <param name="name"></param>
        /// <param name="objects"></param>
        public SelectItemData(string name, Dictionary<string, object> objects)
        {
            this.name = name;
            this.explanation = null;
            this.objects = objects;
        }

        /// <summary>
        /// 名前と説明文
        /// </summary>
        /// <param name="name"></param>
        /// <param name="explanation"></param>
        public SelectItemData(string name, string explanation)
        {
            this.name = name;
            this.explanation = explanation;
            this.objects = null;
        }

        /// <summary>
        /// 名前と説明文とデータ
        /// </summary>
        /// <param name="name"></param>
        /// <param name="explanation"></param>
        /// <param name="objects"></param>
        public SelectItemData(string name, string explanation, Dictionary<string, object> objects)
        {
            this.name = name;
            this.explanation = explanation;
            this.objects = objects;
        }

        /// <summary>
        /// デフォルトコンストラクタ禁止
        /// </summary>
        private SelectItemData() { }
    }
}
