/*
 * Caches sprites by string key and batches their textures into shared atlases. addImage first
 * returns any sprite already known for the key; otherwise it queues the texture and hands out a
 * temporary sprite covering the whole texture. Once packAtOnce textures are queued, they are
 * packed into one 2048-pixel atlas. Each key then gets a sprite cut from that atlas, and its
 * registered callbacks are invoked with the new sprite. After that, the queued textures are
 * destroyed and the temporary sprites and callbacks are dropped, so callers get the atlas sprite
 * through their callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace game.common
{
    /// <summary>
    /// 複数の画像を一枚のテクスチャにパック化して管理
    /// </summary>
    public class PackedSprite
    {
        // パック化された配列
        private Dictionary<string, Sprite> packedSprites;

        // パック化された配列
        private Dictionary<string, Texture2D> packedTextures;

        // keyで対象の配列を取得できる配列
        private Dictionary<string, Rect> hashToRect;

        // パック化していないTextureのデータ
        private Dictionary<string, Texture2D> unpackedTextures;

        // パック化していないSpriteのデータ
        private Dictionary<string, Sprite> unpackedSprites;

        // 未パックのもののパックが完了した際に実行すべきデリゲート
        private Dictionary<string, Action<Sprite, string>> onPackSpriteEvents;

        /// <summary>
        /// パックする画像数
        /// </summary>
        private static int packAtOnce = 16;

        /// <summary>
        /// 未パックのものをパックする際に呼ばれるデリゲートを追加する。
        /// </summary>
        /// <param name="key"></param>
        private void addOnPackSpriteEvent(string key, Action<Sprite, string> onPackSprite)
        {
            // データが登録されていない場合はデータを作る
            if (onPackSpriteEvents == null)
            {
                onPackSpriteEvents = new Dictionary<string, Action<Sprite, string>>();
            }

            // キーにひもづいたデリゲートがあれば追加する
            if (onPackSpriteEvents.ContainsKey(key))
            {
                // Repeated registrations for one key combine into one multicast delegate, so a
                // caller that asks twice before packing is called twice.
                onPackSpriteEvents[key] += onPackSprite;
            }
            else
            {
                onPackSpriteEvents.Add(key, onPackSprite);
            }
        }




        /// <summary>
        /// 追加してspriteを返す
        /// </summary>
        /// <param name="t"></param>
        /// <param name="key"></param>
        /// <param name="onPackSprite"></param>
        /// <returns></returns>
        public Sprite addImage(Texture2D t, string key, Action<Sprite, string> onPackSprite)
        {
            Sprite sprite = getImage(key, onPackSprite);
            if (sprite != null) { return sprite; }

            if (unpackedTextures == null)
            { unpackedTextures = new Dictionary<string, Texture2D>(); }

            if (!unpackedTextures.ContainsKey(key))
            {
                // デリゲートを登録する
                addOnPackSpriteEvent(key, onPackSprite);

                // 配列にない場合は未パックの配列に入れる
                unpackedTextures.Add(key, t);

                // パック化する
                if (unpackedTextures.Count >= packAtOnce)
                {
                    List<Texture2D> texture2Ds = new List<Texture2D>();

                    // Snapshotting the keys fixes an order, and index i of hashList, texture2Ds
                    // and the returned uvs all refer to the same image.
                    string[] hashList = unpackedTextures.Keys.ToArray();
                    for (int i = 0; i < hashList.Length; i++)
                    {
                        texture2Ds.Add(unpackedTextures[hashList[i]]);
                    }

                    // パック化されたテクスチャを作る
                    var tex = new Texture2D(2048, 2048, TextureFormat.ARGB32, false);
                    // Leaves 1 pixel of padding between images, caps the atlas at 2048, and the
                    // final true makes the atlas unreadable from the CPU after upload; the
                    // returned rects are normalized 0..1 coordinates in input order.
                    Rect[] uvs = tex.PackTextures(texture2Ds.ToArray(), 1, 2048, true);

                    // パック化された配列
                    if (packedTextures == null)
                    { packedTextures = new Dictionary<string, Texture2D>(); }

                    if (hashToRect == null)
                    { hashToRect = new Dictionary<string, Rect>(); }

                    // デリゲートの配列
                    if (onPackSpriteEvents == null)
                    { onPackSpriteEvents = new Dictionary<string, Action<Sprite, string>>(); }

                    for (int i = 0; i < hashList.Length; i++)
                    {
                        string hash = hashList[i];

                        if (!packedTextures.ContainsKey(hash))
                        {
                            packedTextures.Add(hash, tex);
                            hashToRect.Add(hash, uvs[i]);
                        }

                        if (packedSprites == null)
                        { packedSprites = new Dictionary<string, Sprite>(); }

                        Rect uv = uvs[i];
                        // Converts normalized rects to pixels; e.g. a uv with x 0.25 and width
                        // 0.125 on a 2048 atlas gives x 512 and width 256. Ceiling the origin and
                        // flooring the size keeps the rect inside the atlas when a product isn't
                        // whole.
                        Rect rect = new Rect(Mathf.CeilToInt(uv.x * tex.width), Mathf.CeilToInt(uv.y * tex.height), Mathf.FloorToInt(uv.width * tex.width), Mathf.FloorToInt(uv.height * tex.height));
                        Sprite s = Sprite.Create(tex, rect, Vector2.zero);

                        packedSprites.Add(hash, s);

                        // Callbacks learn the final sprite here, before the dictionaries below are
                        // cleared.
                        onPackSpriteEvents[hash](s, hash);
                    }

                    // 展開されているSpriteは削除する
                    unpackedSprites.Clear();

                    // 登録されていたTextureは削除する
                    foreach (var a in unpackedTextures.Values)
                    {
                        GameObject.Destroy(a);
                    }

                    unpackedTextures.Clear();

                    onPackSpriteEvents.Clear();
                }

            }

            // Returns the atlas sprite if packing just ran, and otherwise creates or reuses the
            // temporary sprite; null is passed so the callback isn't registered a second time.
            return getImage(key, null);
        }

        public Sprite getImage(string key, Action<Sprite, string> onPackSprite)
        {
            // パック化されている場合
            if (packedSprites != null && packedSprites.ContainsKey(key))
            {
                return packedSprites[key];
            }
            else if (unpackedSprites != null && unpackedSprites.ContainsKey(key))
            {
                // デリゲートを登録する
                addOnPackSpriteEvent(key, onPackSprite);

                return unpackedSprites[key];
            }
            else if (unpackedTextures != null && unpackedTextures.ContainsKey(key))
            {
                // デリゲートを登録する
                addOnPackSpriteEvent(key, onPackSprite);

                Texture2D t = unpackedTextures[key];
                // Places the pivot at the bottom-left corner and uses 100 pixels per unit.
                Sprite sprite = UnityEngine.Sprite.Create(t, new Rect(0f, 0f, t.width, t.height), new Vector2(0f, 0f), 100f);

                // pack前のspriteを保持する
                if (unpackedSprites == null)
                {
                    unpackedSprites = new Dictionary<string, Sprite>();
                }
                unpackedSprites.Add(key, sprite);

                return sprite;
            }

            // 見つからなかったので返さない
            return null;
        }

        /// <summary>
        /// 全ての参照可能なSpriteを削除する
        /// </summary>
        public void unloadAll()
        {
            // Destroys the textures only; the dictionaries and sprites still reference them
            // afterwards.
            if (packedTextures != null)
            { foreach (var t in packedTextures.Values) { GameObject.Destroy(t); } }


            if (unpackedTextures != null)
            { foreach (var t in unpackedTextures.Values) { GameObject.Destroy(t); } }
        }
    }
}
