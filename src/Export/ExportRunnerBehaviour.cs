/*
 * Button component that starts one of four exports chosen in the inspector; it subscribes Export
 * to the button's click in Start and unsubscribes it in OnDestroy.
 */
using CYTATOR.Syverio.Common;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Export
{
    [RequireComponent(typeof(Button))]
    public class ExportRunnerBehaviour : MonoBehaviour
    {
        #region Nested

        public enum ExportType
        {
            Excel,
            XML,
            ExcelStatistics,
            XMLStatistics
        }

        #endregion

        #region Serialized fields

        [SerializeField] private ExportType m_SelectedType;

        #endregion

        #region Properties

        /// <summary>
        /// Each access builds a new ExportRunner, so no runner state carries over between clicks;
        /// subclasses can override it to supply another runner.
        /// </summary>
        protected virtual ExportRunner NewExportRunner => new ExportRunner();

        #endregion

        #region Unity methods

        protected virtual void Start()
        {
            GetComponent<Button>().onClick.AddListener(Export);
        }

        protected virtual void OnDestroy()
        {
            GetComponent<Button>().onClick.RemoveListener(Export);
        }

        #endregion

        #region Private

        private void Export()
        {
            // The two single-frame exports are handed to StartEndOfFrameCoroutine instead of being
            // called directly, while the statistics exports run at once inside the click handler.
            switch (m_SelectedType)
            {
                case ExportType.Excel:
                    this.StartEndOfFrameCoroutine(NewExportRunner.ExportExcelSingleFrameReport);
                    break;
                case ExportType.XML:
                    this.StartEndOfFrameCoroutine(NewExportRunner.ExportXmlSingleFrameReport);
                    break;
                case ExportType.ExcelStatistics:
                    NewExportRunner.ExportExcelStatisticReport();
                    break;
                case ExportType.XMLStatistics:
                    NewExportRunner.ExportXmlStatisticReport();
                    break;
            }
        }

        #endregion
    }
}
