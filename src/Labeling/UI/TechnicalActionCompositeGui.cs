/*
 * Shows the composite line that holds every period of every technical action, with each
 * TechnicalActionGui as a direct child. A period is inserted into its own action's line first and
 * then into the composite. The composite's insert and move results decide what happens next. On
 * success the action line and the statistics are updated. On failure the user gets a warning, and
 * the period is removed or its move is rolled back. Child GameObjects carry their technical
 * action's name, which is how actions are found.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.UI.Popups;
using static CYTATOR.Syverio.UI.Popups.MessageBox;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class TechnicalActionCompositeGui : AbstractRangeLineGui<TechnicalActionComposite, TechnicalActionCompositeGui, PeriodGui, TechnicalActionHeader>
    {
        #region Exposed Properties
        /// <summary>
        /// Only direct children count, so a period's components are not picked up.
        /// </summary>
        public IEnumerable<TechnicalActionGui> TechnicalActionsGui => transform.GetComponentsInDirectChildren<TechnicalActionGui>();
        #endregion

        #region Public Methods
        public static TechnicalActionCompositeGui Create(TechnicalActionFactoryData factoryData,
            TechnicalActionComposite technicalActionComposite)
        {
            TechnicalActionCompositeGui res =
                Instantiate(factoryData.TechnicalActionCompositePrefab, factoryData.TechnicalActionsContainer, false);

            // The child action GUIs are built after RangeLine is set, under this transform.
            res.RangeLine = technicalActionComposite;

            foreach (var technicalAction in technicalActionComposite.TechnicalActionsSet.Values)
            {
                TechnicalActionGui.Create(factoryData, technicalAction, res.transform);
            }

            return res;
        }

        public override void RemoveRange(PeriodGui rangeGui)
        {
            // The period leaves the composite model, its review is withdrawn, and it leaves its
            // action's line. An action left with no periods is removed from the set by name.
            RangeLine.RemoveRange(rangeGui.Range);
            var technicalActionGui = rangeGui.RangeLineGui;
            rangeGui.ReviewPeriod(false);
            technicalActionGui.RemoveRange(rangeGui);

            if (technicalActionGui.RangeLine.Ranges.IsEmpty())
                RangeLine.TechnicalActionsSet.Remove(technicalActionGui.RangeLine.Name);
        }

        protected override void ProcessInsertRange(PeriodGui rangeGui, InsertResult insertResult)
        {
            switch (insertResult)
            {
                case InsertResult.Success:
                    if (rangeGui.Reviewed)
                        rangeGui.ReviewPeriod(true);
                    break;
                default:
                    PopupManager.OpenMessageBox(I18n.Tr("You can't create a period here.{0}Periods can't overlap.", Environment.NewLine), popup =>
                        {
                            // The rejected period leaves its own technical action, then is emptied
                            // so that RemoveRange matches no period of the composite, which never
                            // held it; removal happens only after the user closes the warning.
                            rangeGui.RangeLineGui.RangeLine.Ranges.RemoveAll(range => ReferenceEquals(range, rangeGui.Range));
                            rangeGui.Range.SetRange(0, 0, 0);
                            RemoveRange(rangeGui);
                        }, PopupType.Warning);
                    break;
            }
        }

        protected override void ProcessMoveRange(PeriodGui rangeGui, InsertResult insertResult)
        {
            switch (insertResult)
            {
                case InsertResult.Success:
                    // RangeLine.RollbackRange holds the range before the move, so it is passed as
                    // the old range for the statistics update.
                    FindTechnicalAction(rangeGui.Name).MoveRange(rangeGui);
                    if (rangeGui.Reviewed)
                        rangeGui.UpdateReviewPeriod(RangeLine.RollbackRange);
                    break;
                case InsertResult.TooSmallRange:
                    PopupManager.OpenMessageBox(
                        I18n.Tr("Period range can't be lower than {0} second{1}.{2}Would you like to cancel your action ?", 1f, string.Empty, Environment.NewLine),
                        popup => RollbackCallback(popup, rangeGui), PopupType.Warning, I18n.Tr("Remove the period"), I18n.Tr("Cancel the move"));
                    break;
                case InsertResult.RangesOverlapping:
                    PopupManager.OpenMessageBox(
                        I18n.Tr("A period can't overlap other periods.{0}Would you like to cancel your action ?", Environment.NewLine),
                        popup => RollbackCallback(popup, rangeGui), PopupType.Warning, I18n.Tr("Remove the period"), I18n.Tr("Cancel the move"));
                    break;
            }
        }

        public TechnicalActionGui FindTechnicalAction(string name)
        {
            // Transform.Find matches the child's GameObject name, which TechnicalActionGui keeps
            // equal to the action's name. A missing child or component gives null.
            if (transform.Find(name) is { } child && child.TryGetComponent<TechnicalActionGui>(out var technicalActionGui))
                return technicalActionGui;

            return null;
        }

        public TechnicalActionGui CreateTechnicalAction(TechnicalActionFactoryData factoryData, string technicalActionName, Color technicalActionColor)
        {
            var technicalAction = new TechnicalAction(technicalActionName, technicalActionColor, RangeLine.RangeData);
            // A duplicate name returns null and leaves the set unchanged.
            if (RangeLine.TechnicalActionsSet.ContainsKey((technicalAction.Name)))
                return null;

            RangeLine.TechnicalActionsSet.Add(technicalAction.Name, technicalAction);

            return TechnicalActionGui.Create(factoryData, technicalAction, transform);
        }

        public void AddPeriod(TechnicalActionFactoryData factoryData, TimeRange newTimeRange,
            TechnicalActionGui technicalActionGui)
        {
            var periodGui = PeriodGui.Create(factoryData, technicalActionGui, newTimeRange);
            // The action line is filled before the composite, so a rejected composite insert
            // reaches a period that ProcessInsertRange's warning handler removes from that action
            // line.
            technicalActionGui.InsertRange(periodGui);
            InsertRange(periodGui);
        }

        public bool RenameTechnicalAction(TechnicalActionGui technicalActionGui, string newName)
        {
            // The GUI is renamed only after the model accepts the new name.
            if (technicalActionGui && RangeLine.RenameTechnicalAction(technicalActionGui.RangeLine.Name, newName))
            {
                technicalActionGui.Rename(newName);
                return true;
            }

            return false;
        }
        #endregion

        #region Private Methods
        private void RollbackCallback(MessageBoxArgs popup, PeriodGui periodGui)
        {
            // The period returns to its pre-move range in both cases. A validated popup then
            // removes the period, and a dismissed one calls the line's Rollback.
            periodGui.Range = RangeLine.RollbackRange;
            if (popup.Validated)
                RemoveRange(periodGui);
            else
                RangeLine.Rollback();
        }
        #endregion
    }
}
