/*
 * Pairs a stored take with its motion-capture animation. The range configuration is built once in
 * the constructor and spans the animation's full duration. The checklists configuration is built
 * from the stored take only when it is first read. Save writes the range configuration into the
 * take file whose name the storage singleton derives from the take ID.
 */
using CYTATOR.Syverio.Animation;
using CYTATOR.Syverio.Checklist;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Storage;

namespace CYTATOR.Syverio.Core
{
    public class Take
    {
        private ChecklistsConfiguration m_ChecklistsConfiguration;

        public ITake StorageTake { get; }
        public MocapAnimation Mocap { get; }
        public RangeConfiguration RangeConfiguration { get; }

        public ChecklistsConfiguration ChecklistsConfiguration
        {
            get
            {
                // Built lazily, so a take whose checklists are never read never constructs one.
                if (m_ChecklistsConfiguration == null)
                {
                    m_ChecklistsConfiguration = new ChecklistsConfiguration(StorageTake);
                }
                return m_ChecklistsConfiguration;
            }
        }

        public Take(ITake storageTake, MocapAnimation mocap)
        {
            StorageTake = storageTake;
            Mocap = mocap;
            RangeConfiguration = new RangeConfiguration(storageTake, new RangeData(mocap.Duration));
        }

        public void RefreshChecklistsData()
        {
            // Only rebuilds a configuration that already exists. If none has been built yet, the
            // getter builds a current one on its next read anyway.
            if (m_ChecklistsConfiguration != null)
            {
                m_ChecklistsConfiguration = new ChecklistsConfiguration(StorageTake);
            }
        }

        public void Save()
        {
            RangeConfiguration.Serialize(StorageTake.TakeFile(MonoBehaviourSingleton<AbstractTakeStorage>.Instance.GetConfigurationFilename(StorageTake.ID)));
        }
    }
}
