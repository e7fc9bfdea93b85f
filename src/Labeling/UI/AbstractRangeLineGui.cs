/*
 * Base for a row GUI that holds the range components of one range line model together with its
 * header. A rename is passed to the model, the header and every child range. Inserts and moves are
 * first tried on the model, and the result goes to abstract handlers. Removing the last range
 * destroys the row and its header.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Labeling.UI
{
    public abstract class AbstractRangeLineGui<TRangeLine, TRangeLineGui, TRangeGui, TRangeHeader> : MonoBehaviour, IRangeLineGui<TRangeLine, TRangeGui>, IRangeManagerGui<TRangeGui>
        where TRangeLine : AbstractRangeLine
        where TRangeLineGui : MonoBehaviour, IRangeLineGui<TRangeLine, TRangeGui>
        where TRangeGui : AbstractRangeComponent
        where TRangeHeader : AbstractHeader
    {
        public const float RANGE_SCALE_FACTOR = 0.25f;

        public TRangeLine RangeLine { get; protected set; }

        /// <summary>
        /// Passing true includes inactive children, so hidden ranges are renamed as well.
        /// </summary>
        public TRangeGui[] RangesComponents { get { return GetComponentsInChildren<TRangeGui>(true); } }

        public TRangeHeader Header { get; protected set; }

        public virtual void Rename(string newName)
        {
            if (newName != RangeLine.Name)
            {
                RangeLine.Name = newName;
                Header.RangeName = RangeLine.Name;
                foreach (var rangeGui in RangesComponents)
                {
                    rangeGui.Name = RangeLine.Name;
                }
            }
        }

        public virtual void Destroy()
        {
            Destroy(gameObject);
            Header.DestroyGameObject();
        }

        public void InsertRange(TRangeGui rangeGui)
        {
            ProcessInsertRange(rangeGui, RangeLine.TryInsertRange(rangeGui.Range));
        }

        public TimeRange InitiateMoveRange(TRangeGui rangeGui)
        {
            // Saves the original for rollback and returns a clone, which the drag then changes.
            RangeLine.SaveForRollback(rangeGui.Range);
            return rangeGui.Range.Clone();
        }

        public void MoveRange(TRangeGui rangeGui)
        {
            ProcessMoveRange(rangeGui, RangeLine.TryMoveRange(rangeGui.Range));
        }

        public virtual void RemoveRange(TRangeGui rangeGui)
        {
            RangeLine.RemoveRange(rangeGui.Range);
            rangeGui.Destroy();
            // Once the line has no ranges left, the whole row is destroyed.
            if (RangeLine.Ranges.IsEmpty())
            {
                Destroy();
            }
        }

        protected abstract void ProcessInsertRange(TRangeGui rangeGui, InsertResult insertResult);
        protected abstract void ProcessMoveRange(TRangeGui rangeGui, InsertResult insertResult);
    }
}
