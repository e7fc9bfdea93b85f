/*
 * Base for headers that expose a readable and writable range name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Labeling.UI
{
    public abstract class AbstractHeader : MonoBehaviour
    {
        public abstract string RangeName { get; set; }
    }
}
