/*
 * Holds a serialized list of name and clip pairs in which a pair's position in the list matches a
 * GameSound value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Audio
{
    public class EnumToClip : MonoBehaviour
    {
        [Serializable]
        public class NameAndClip
        {
            public string name;
            public AudioClip clip;
        }

        public List<NameAndClip> pairs = new List<NameAndClip>();

        private Type GetEnumType()
        {
            return typeof(GameSound);
        }

        /// <summary>
        /// Syncs names with the enum's names by position and appends pairs with no clip when the
        /// list is too short. Existing clips stay at their index even if the name there changes,
        /// and extra pairs are never removed.
        /// </summary>
        public void UpdateEnum()
        {
            Type enumType = this.GetEnumType();
            string[] names = Enum.GetNames(enumType);

            if (names != null && 
                names.Length > 0) 
            {
                for( int i = 0; i < names.Length; i++ )
                {
                    if( i == this.pairs.Count )
                    {
                        this.pairs.Add ( new NameAndClip (){ name = names [i], clip = null } );
                    }
                    else
                    {
                        this.pairs[i].name = names[i];
                    }
                }
            }
        }

        public AudioClip GetValueFor(GameSound gameSound)
        {
            // The enum's integer value is used as the list index, so a value outside 0 to Count-1
            // logs a warning and returns null.
            int key = (int)gameSound;
            if ((key < 0) || 
                (key >= this.pairs.Count)) 
            {
                Debug.LogWarning ("Invalid enum value key in " + GetType () + "!");
                return null;
            }
            
            return this.pairs [key].clip;
        }
    }
}
