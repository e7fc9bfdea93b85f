using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.IO;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Storage;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ITake = CYTATOR.Syverio.Storage.ITake;

namespace CYTATOR.Syverio.Labeling
{
    /// <summary>
    /// Start reads the SyverioAvatar component and HumanoidRecordable, so both must be present on the
    /// same object.
    /// </summary>
    [RequireComponent(typeof(CYTATOR.Syverio.Ergo.SyverioAvatar))]
    public class HumanoidLabelingRecorder : MonoBehaviour
    {
        public class StampedRangeLine<T>
            where T : AbstractRangeLineSerializable
        {
            public T RangeLine;
            public float TimeStamp;
            public StampedRangeLine(T rangeLine = null, float timeStamp = 0) { RangeLine = rangeLine; TimeStamp = timeStamp; }
            public override string ToString()
            {
                return $"{RangeLine.Name} [{TimeStamp:F0}s]";
            }
        }

        /// <summary>
        /// Entries are keyed by name, so repeated begins under one name add time ranges to a single
        /// line instead of creating duplicates.
        /// </summary>
        Dictionary<string /* Descriptions */, RecordTechnicalActionSerializable> m_RecordTechnicalActions;
        Dictionary<string /* Labels */       , RecordLabelSerializable>          m_RecordLabels;

        /// <summary>
        /// Stamped current techincal action.
        /// </summary>
        StampedRangeLine<RecordTechnicalActionSerializable> m_CurrentTechnicalAction;

        /// <summary>
        /// Stamped current labels.
        /// </summary>
        Dictionary<string /* Labels */, StampedRangeLine<RecordLabelSerializable>> m_CurrentLabels;

        /// <summary>
        /// Static, so every recorder instance shares the first TakeManager recorder that is found.
        /// </summary>
        static RecordHandler m_Recorder;

        /// <summary>
        /// Gets the information about the current technical action is in progress of being recorded.
        /// </summary>
        public bool TechnicalActionStarted => m_CurrentTechnicalAction.RangeLine != null;

        /// <summary>
        /// Gets the information about the current label is in progress of being recorded.
        /// </summary>
        public bool LabelStarted => m_CurrentLabels.Count != 0;

        /// <summary>
        /// Gets the label parameters.
        /// </summary>
        public LabelParameters LabelParameters { get; private set; }

        void Awake()
        {
            m_CurrentTechnicalAction = new StampedRangeLine<RecordTechnicalActionSerializable>();
            m_CurrentLabels = new Dictionary<string, StampedRangeLine<RecordLabelSerializable>>();
            m_RecordTechnicalActions = new Dictionary<string, RecordTechnicalActionSerializable>();
            m_RecordLabels = new Dictionary<string, RecordLabelSerializable>();
        }

        private void Start()
        {
            TakeManager takeManager = MonoBehaviourSingleton<TakeManager>.Instance;
            if (takeManager)
            {
                // Start subscribes to take events, while OnDestroy must remove the same handlers
                // to avoid calls on a destroyed object.
                if (!m_Recorder) m_Recorder = takeManager.Recorder;

                takeManager.OnTakeRecord += ResetConfiguration;
            }

            var recordable = GetComponent<HumanoidRecordable>();
            recordable.OnHumanoidRecorded += SerializeConfigurationFile;

            LabelParameters = GetComponent<SyverioAvatar>().AssessmentAvatar.LabelParameters;

            // Clears any state left in the collections before the first take.
            ResetConfiguration();
        }

        private void OnDestroy()
        {
            TakeManager takeManager = MonoBehaviourSingleton<TakeManager>.Instance;
            if (takeManager) takeManager.OnTakeRecord -= ResetConfiguration;

            var recordable = GetComponent<HumanoidRecordable>();
            recordable.OnHumanoidRecorded -= SerializeConfigurationFile;
        }

        /// <summary>Resets the configuration. </summary>
        public void ResetConfiguration()
        {
            m_CurrentTechnicalAction.RangeLine = null;
            m_CurrentLabels.Clear();
            m_RecordTechnicalActions.Clear();
            m_RecordLabels.Clear();
        }

        private void SerializeConfigurationFile(ITake take)
        {
            // The configuration file is named from the take, then registered with storage by that
            // name.
            string configurationFileName = take.GenerateTakeFileName("Configuration", "bin");

            Serializer.Serialize(GetConfigurationSerializable(), take.TakeFile(configurationFileName));

            MonoBehaviourSingleton<AbstractTakeStorage>.Instance.InsertConfiguration(take.ID, configurationFileName);

            // Clears the collections after saving so the next take starts empty.
            ResetConfiguration();
        }

        /// <summary>Get an instance of serializable configuration parameters.</summary>
        /// <returns>An instance of serializable configuration parameters.</returns>
        private RangeConfigurationSerializable GetConfigurationSerializable()
        {
            // Open ranges are closed first, using the recorder's current time as their end, so
            // that they are included in the saved configuration.
            EndTechnicalAction();
            EndAllLabels();

            foreach (var rta in m_RecordTechnicalActions.Values)
                rta.ApplyDynamicChanges();

            foreach (var label in m_RecordLabels.Values)
                label.ApplyDynamicChanges();

            var labels = m_RecordLabels.Values.ToArray();
            var technicalActions = m_RecordTechnicalActions.Values.ToArray();
            return new RangeConfigurationSerializable( labels, technicalActions);
        }

        /// <summary>
        /// Begins technical action.
        /// </summary>
        /// <param name="name">Name of the description.</param>
        public void BeginTechnicalAction(string name)
        {
            // Requests made while not recording are ignored.
            if (m_Recorder.Recording)
            {
                // Only one technical action can be open, so beginning one closes the previous one.
                EndTechnicalAction();

                name = AbstractRangeLine.IsValidName(name) ? name : TechnicalAction.DEFAULT_NAME;

                // An existing line with this name is reused so that its ranges accumulate;
                // otherwise a new line with a random color is created.
                if (!m_RecordTechnicalActions.TryGetValue(name, out m_CurrentTechnicalAction.RangeLine))
                {
                    m_CurrentTechnicalAction.RangeLine = new RecordTechnicalActionSerializable() { Name = name, Color = ColorExtension.HexaColor(ColorExtension.RandomColor()) };

                    m_RecordTechnicalActions.Add(name, m_CurrentTechnicalAction.RangeLine);
                }

                m_CurrentTechnicalAction.TimeStamp = (float)m_Recorder.Time;
            }
        }

        /// <summary> Ends the current technical action. </summary>
        public void EndTechnicalAction()
        {
            if (TechnicalActionStarted)
            {
                m_CurrentTechnicalAction.RangeLine.RangesList.Add(new TimeRangeSerializable(m_CurrentTechnicalAction.TimeStamp, (float)m_Recorder.Time));
                m_CurrentTechnicalAction.RangeLine = null;
            }
        }

        /// <summary>Begins a label. </summary>
        /// <param name="name">Name of the label.</param>
        public void BeginLabel(string name)
        {
            if (m_Recorder.Recording)
            {
                // The name is normalized before EndLabel, so restarting a label closes its open
                // range instead of causing a duplicate key in Add.
                name = AbstractRangeLine.IsValidName(name) ? name : LabelLine.DEFAULT_NAME;

                EndLabel(name);

                if (!m_RecordLabels.TryGetValue(name, out RecordLabelSerializable recordLabel))
                {
                    recordLabel = new RecordLabelSerializable() {
                        Name = name,
                        Locked = false,
                        Shown = true,
                        Assessment = (int)(MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar?.Assessment.AssessmentType ?? RapidAssessment.None),
                        Measures = LabelParameters.GetSerializableMeasures().ToArray()
                    };

                    m_RecordLabels.Add(name, recordLabel);
                }

                // Several labels with different names can be open at the same time, each with its
                // own start time.
                m_CurrentLabels.Add(name, new StampedRangeLine<RecordLabelSerializable>(recordLabel, (float)m_Recorder.Time));
            }
        }

        /// <summary>Ends a label. </summary>
        /// <param name="name">Name of the label.</param>
        public void EndLabel(string name)
        {
            name = AbstractRangeLine.IsValidName(name) ? name : LabelLine.DEFAULT_NAME;

            if (IsLabelStarted(name))
            {
                // If the label was stamped we can add a time range.
                var label = m_CurrentLabels[name];

                label.RangeLine.RangesList.Add(new TimeRangeSerializable(label.TimeStamp, (float)m_Recorder.Time));

                // Remove the finished label
                m_CurrentLabels.Remove(name);
            }
        }

        /// <summary> Ends all on going labels. </summary>
        public void EndAllLabels()
        {
            // The keys are copied first because EndLabel removes entries while the loop runs.
            foreach (var labelName in m_CurrentLabels.Keys.ToArray())
                EndLabel(labelName);
        }

        /// <summary>
        /// Check if a Label is started.
        /// </summary>
        /// <param name="name"> The label name.</param>
        /// <returns>True if the label is started; false otherwise.</returns>
        public bool IsLabelStarted(string name) => m_CurrentLabels.ContainsKey(name);

    }
}
