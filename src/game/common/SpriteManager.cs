/*
 * Keeps a plain key-to-sprite cache. registration builds a sprite over the whole texture the first
 * time a key is seen and returns the cached one after that. get returns the cached sprite or null,
 * and clear empties the cache. A second registration with the same key keeps the first sprite and
 * leaves the new texture untouched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace game.common
{
    public class SpriteManager : ISingleton< SpriteManager >
    {
        private Dictionary< string , PackedSprite > packedSprite;
        private Dictionary< string , string > keyToPackingHash;
        private Dictionary< string , Sprite > items_ = new Dictionary< string , Sprite >();

        public SpriteManager()
        {

        }

        public bool isHit( string key , bool pack ) { return items_.ContainsKey( key ); }

        public Sprite get( string key , bool pack , Action< Sprite , string > onPackSprite )
        {
            if( items_.ContainsKey( key ) )
            {
                return items_[ key ];
            }
            return null;
        }

        public Sprite registration( string key , Texture2D t , bool pack , Action< Sprite, string > onPackSprite )
        {
            if( !items_.ContainsKey( key ) )
            {
                // Bottom-left pivot at 100 pixels per unit, matching PackedSprite's temporary
                // sprites.
                Sprite s = UnityEngine.Sprite.Create( t , new Rect( 0f , 0f , t.width , t.height ) , new Vector2( 0f , 0f ) , 100f );
                items_.Add( key , s );

                return s;
            }
            return items_[ key ];
        }

        public void clear( bool destroyTextures )
        {
            items_.Clear();
        }
    }
}
