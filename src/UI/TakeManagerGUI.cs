/*
 * Fills a scroll list with one item per take of the current project, newest first, and keeps it in
 * step with the take storage. A project switch reloads the list, and a take inserted into the
 * current project goes to the top. A deleted take loses its item, and a take moved into or out of
 * the current project is added or removed. Each item is registered with this object's
 * TakeExportGUI when created and unregistered before it is destroyed.
 */
namespace CYTATOR.Syverio.UI
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine.UI;
    using UnityEngine;
    using CYTATOR.Syverio.Common;
    using CYTATOR.Syverio.Storage;

    [RequireComponent(typeof(TakeExportGUI))]
    public class TakeManagerGUI : MonoBehaviour
    {
        /// <summary>
        /// Keyed by take ID. The guard in InstantiateItem uses it to keep one item per take, even
        /// when a load and an insert both add the same take.
        /// </summary>
        readonly Dictionary<int, AbstractTakeItem> m_TakeItems = new Dictionary<int, AbstractTakeItem>();

        [SerializeField] ScrollRect m_TakesScrollRect;
        [SerializeField] AbstractTakeItem m_TakeItemPrefab;

        public TakeExportGUI TakeExportGUI { get { return GetComponent<TakeExportGUI>(); } }

        void OnEnable()
        {
            if (MonoBehaviourSingleton<AbstractTakeStorage>.Exists)
            {
                var storage = MonoBehaviourSingleton<AbstractTakeStorage>.Instance;

                LoadTakes(storage.GetCurrentProjectId());

                storage.OnCurrentProjectChanged += LoadTakes;
                storage.OnTakeInserted += InsertTakeItem;
                storage.OnTakeDeleted += DeleteTakeItem;
                storage.OnTakeProjectChanged += UpdateTakeItemProject;
            }
        }

        void OnDisable()
        {
            if (MonoBehaviourSingleton<AbstractTakeStorage>.Exists)
            {
                var storage = MonoBehaviourSingleton<AbstractTakeStorage>.Instance;

                storage.OnCurrentProjectChanged -= LoadTakes;
                storage.OnTakeInserted -= InsertTakeItem;
                storage.OnTakeDeleted -= DeleteTakeItem;
                storage.OnTakeProjectChanged -= UpdateTakeItemProject;

                ClearContent();
            }
        }

        void LoadTakes(int projectId)
        {
            // The rebuild waits until the end of the frame, so the list is cleared then, not when
            // the event arrives.
            this.StartEndOfFrameCoroutine(() =>
            {
                ClearContent();

                var takes = MonoBehaviourSingleton<AbstractTakeStorage>.Instance.ProjectTakes(projectId).OrderByDescending(x => x.Date);

                foreach (var take in takes)
                    InstantiateItem(take, setAsFirst: false);
            });
        }

        void ClearContent()
        {
            foreach (var takeItem in m_TakeItems.Values)
            {
                // Items Unity has already destroyed compare as false and are skipped. The
                // dictionary is cleared after the loop, because removing entries while enumerating
                // its values would throw.
                if (takeItem)
                    DeleteTakeItem(takeItem);
            }
            m_TakeItems.Clear();
        }

        void InstantiateItem(ITake take, bool setAsFirst = false)
        {
            if (!m_TakeItems.ContainsKey(take.ID))
            {
                var takeItem = InstantiateItem(m_TakeItemPrefab, m_TakesScrollRect.content);

                m_TakeItems.Add(take.ID, takeItem);
                takeItem.Initialize(take);
                this.TakeExportGUI.SetUpTakeItem(takeItem);

                // Loading passes false to keep the query's date order, while inserts pass true to
                // put the new take on top.
                if (setAsFirst)
                    takeItem.transform.SetAsFirstSibling();
            }
        }

        protected virtual AbstractTakeItem InstantiateItem(AbstractTakeItem takeItemPrefab, RectTransform parent)
        {
            return Instantiate(takeItemPrefab, parent, false);
        }

        void DeleteTakeItem(AbstractTakeItem takeItem)
        {
            this.TakeExportGUI.ResetTakeItem(takeItem);
            takeItem.gameObject.Destroy();
        }

        void DeleteTakeItem(ITake take)
        {
            AbstractTakeItem takeItem;

            if (m_TakeItems.TryGetValue(take.ID, out takeItem))
            {
                DeleteTakeItem(takeItem);
                // An ID with no item is ignored.
                m_TakeItems.Remove(take.ID);
            }
        }

        void InsertTakeItem(ITake take)
        {
            this.StartEndOfFrameCoroutine(() =>
            {
                var currentProjectId = MonoBehaviourSingleton<AbstractTakeStorage>.Instance.GetCurrentProjectId();

                // The current project is read when the deferred step runs, not when the take was
                // inserted.
                if (take.Project.ID == currentProjectId)
                    InstantiateItem(take, setAsFirst: true);
            });
        }

        void UpdateTakeItemProject(ITake take, IProject project)
        {
            this.StartEndOfFrameCoroutine(() =>
            {
                var currentProjectId = MonoBehaviourSingleton<AbstractTakeStorage>.Instance.GetCurrentProjectId();

                // A take moved into the current project gets an item unless it already has one. A
                // take moved elsewhere has its item removed.
                if (project.ID == currentProjectId)
                    InstantiateItem(take);
                else
                    DeleteTakeItem(take);
            });
        }
    }
}
