/*
 * Chooses a palette asset for a level by cycling through a serialized list, so levels past the end
 * of the list reuse palettes from the start.
 */
using System.Collections.Generic;
using UnityEngine;


namespace BELROREN
{
    public class PaletteManager : MonoSingleton<PaletteManager>
    {
        [SerializeField]
        private List<PaletteScriptable> m_palettes;

        protected override void Init()
        {
        }

        public virtual PaletteScriptable GetPaletteForLevel(int levelIndex)
        {
            // With three palettes, level 4 maps to index 4 % 3 = 1; an empty list makes the modulo
            // throw.
            return m_palettes[levelIndex % m_palettes.Count];
        }

    }

    public class PaletteScriptable : ScriptableObject
    {
        
    }
}
