/*
 * Maps mocap rows that tie a take to one motion-capture file, with its tracking system, frame
 * count and weight. The interface properties read the stored columns, and each setter writes the
 * whole row back by m_id at once. Delete removes the row first and then the file in the take
 * folder.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Storage;
using SQLite;
using System.IO;

namespace CYTATOR.Syverio.Database
{
    public class Mocap : TableModel, IMocap
    {
        [PrimaryKey, AutoIncrement]
        public int m_id { get; set; }

        [Indexed]
        public int m_take_id { get; set; }

        public string m_filename { get; set; }

        public string m_tracking { get; set; }
        public int m_frameCount { get; set; }
        public long m_weight { get; set; }

        /// <summary>
        /// Ignore keeps these wrapper properties out of the column mapping, so only the m_ columns
        /// are stored.
        /// </summary>
        [Ignore]
        public string Tracking
        {
            get => m_tracking;
            set
            {
                m_tracking = value;
                // Update saves every column of this row, matched by m_id, on each assignment.
                Update(this);
            }
        }

        [Ignore]
        public int FrameCount
        {
            get => m_frameCount;
            set
            {
                m_frameCount = value;
                Update(this);
            }
        }

        [Ignore]
        public long Weight
        {
            get => m_weight;
            set
            {
                m_weight = value;
                Update(this);
            }
        }

        [Ignore]
        public string Filename
        {
            get => m_filename;
            set
            {
                m_filename = value;
                Update(this);
            }
        }

        /// <summary>
        /// The row goes first, then the file at takePath combined with m_filename.
        /// </summary>
        public void Delete(string takePath)
        {
            TableModel.Delete<Mocap>(m_id);

            FileUtil.DeleteFile(Path.Combine(takePath, m_filename));
        }

        /// <summary>
        /// The returned int is the count of rows added; the new m_id is set on the local object
        /// only and is not returned.
        /// </summary>
        public static int Insert(int take_id, string filename, string tracking, int frameCount, long weight)
        {
            var mocap = new Mocap
            {
                m_take_id = take_id,
                m_filename = filename,
                m_tracking = tracking,
                m_frameCount = frameCount,
                m_weight = weight
            };

            return SQL.Insert(mocap);
        }

        /// <summary>
        /// Returns the first mocap row for the take, or null when it has none.
        /// </summary>
        public static Mocap SelectFromTakeId(int take_id)
        {
            return SQL.Table<Mocap>().Where(x => x.m_take_id == take_id).FirstOrDefault();
        }

        public static int DeleteFromTakeId(int take_id)
        {
            // Deletes nothing when the take has no mocap row.
            var mocap = Mocap.SelectFromTakeId(take_id);
            return mocap == null ? 0 : Delete<Mocap>(mocap.m_id);
        }
    }
}
