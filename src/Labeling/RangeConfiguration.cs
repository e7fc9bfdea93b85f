/*
 * Loads and saves the label lines and technical actions of one take. The constructor reads the
 * take's configuration file, or starts empty when none exists. It then builds the live lines
 * around one shared RangeData and keeps the loaded snapshot. IsDirty builds a fresh snapshot from
 * the live state and compares it with the last one loaded or saved; Serialize replaces that
 * snapshot before writing it.
 */
using CYTATOR.Syverio.IO;
using CYTATOR.Syverio.Storage;
using System.IO;
using CYTATOR.Syverio.Common;

namespace CYTATOR.Syverio.Labeling
{
    public class RangeConfiguration
    {
        public readonly RangeData RangeData;

        public readonly System.Collections.Generic.List<LabelLine> Labels;
        public readonly TechnicalActionComposite TechnicalActions;

        private RangeConfigurationSerializable m_SavedConfiguration;

        /// <summary>
        /// Builds a full snapshot on every read, so its cost grows with the number of lines and
        /// ranges.
        /// </summary>
        public bool IsDirty => !new RangeConfigurationSerializable(this).Equals(m_SavedConfiguration);

        public RangeConfiguration(ITake take, RangeData rangeData)
        {
            var configuration = Deserialize(take);

            RangeData = rangeData;

            Labels = configuration.Labels.ConvertAllToList(
                labelSerializable => new LabelLine(labelSerializable, rangeData));
            TechnicalActions = new TechnicalActionComposite(configuration.TechnicalActions, rangeData);

            m_SavedConfiguration = configuration;
        }

        public void Serialize(string path)
        {
            m_SavedConfiguration = new RangeConfigurationSerializable(this);
            Serializer.Serialize(m_SavedConfiguration, path);
        }

        private RangeConfigurationSerializable Deserialize(ITake take)
        {
            // A take with no registered file name gets one generated and recorded in storage
            // first, so later loads and saves use the same name.
            var filename = MonoBehaviourSingleton<AbstractTakeStorage>.Instance.GetConfigurationFilename(take.ID);
            if (filename == null)
            {
                filename = take.GenerateTakeFileName("Configuration", "bin");
                MonoBehaviourSingleton<AbstractTakeStorage>.Instance.InsertConfiguration(take.ID, filename);
            }

            var path = take.TakeFile(filename);

            RangeConfigurationSerializable configuration = null;
            if (File.Exists(path))
            {
                configuration = Serializer.Deserialize<RangeConfigurationSerializable>(path);
            }

            // A missing file or a null result yields an empty configuration.
            return configuration ?? new RangeConfigurationSerializable();
        }
    }
}
