/*
 * Serializable bundle of prefabs and scene references used to build label rows, headers and
 * ranges, with one range prefab per Assessment value.
 */
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Labeling.UI
{
    [Serializable]
    public class LabelFactoryData
    {
        public RectTransform LabelsContainer;
        public LabelLineGui LabelLineGuiPrefab;

        public ScrollRect LabelLinesStack;
        public LabelHeader LabelLineHeaderPrefab;

        [EnumArray(typeof(Assessment))]
        public LabelGui[] LabelRangesPrefabs = new LabelGui[ EnumExtension.Count<Assessment>()];

        public LabelGui GetLabelRangePrefab(Assessment assessment)
        {
            return LabelRangesPrefabs[(int)assessment];
        }

        public AbscissaConfiguration AbscissaConfiguration;
    }
}
