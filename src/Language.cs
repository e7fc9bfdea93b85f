using UnityEngine;
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio
{
    /// <summary>
    /// Culture-style codes for the supported interface languages.
    /// </summary>
    public enum Language
    {
        fr_FR, //(French),
        en_US, //(English),
        es_ES, //(Spanish),
        ja_JP, //(Japanese),
        de_DE, //(German),
        it_IT, // (Italian),
        pt_PT // (Portuguese)
    }
}
