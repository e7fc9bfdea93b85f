/*
 * Maps video rows that tie a take to one video file with its length and weight. The IVideo
 * properties read the stored columns, and each setter saves the whole row by v_id right away.
 * Delete drops the row, then the file in the take folder.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Storage;
using SQLite;
using System.IO;

namespace CYTATOR.Syverio.Database
{
    public class Video : TableModel, IVideo
    {
        [PrimaryKey, AutoIncrement]
        public int v_id { get; set; }

        [Indexed]
        public int v_take_id { get; set; }

        public string v_filename { get; set; }
        public long v_length { get; set; }
        public long v_weight { get; set; }

        /// <summary>
        /// Ignore keeps these wrapper properties out of the mapping, so only the v_ columns are
        /// stored.
        /// </summary>
        [Ignore]
        public long Length
        {
            get => v_length;
            set
            {
                v_length = value;
                // Update saves every column of this row, matched by v_id, on each assignment.
                Update(this);
            }
        }

        [Ignore]
        public long Weight
        {
            get => v_weight;
            set
            {
                v_weight = value;
                Update(this);
            }
        }

        [Ignore]
        public string Filename
        {
            get => v_filename;
            set
            {
                v_filename = value;
                Update(this);
            }
        }

        /// <summary>
        /// The row goes first, then the file at takePath combined with v_filename.
        /// </summary>
        public void Delete(string takePath)
        {
            TableModel.Delete<Video>(v_id);

            FileUtil.DeleteFile(Path.Combine(takePath, v_filename));
        }

        /// <summary>
        /// Returns the count of rows added; the new v_id is set on the local object only.
        /// </summary>
        public static int Insert(int take_id, string filename, long length, long weight)
        {
            var v = new Video
            {
                v_take_id = take_id,
                v_filename = filename,
                v_length = length,
                v_weight = weight
            };

            return SQL.Insert(v);
        }

        /// <summary>
        /// Returns the first video row for the take, or null when it has none.
        /// </summary>
        public static Video SelectFromTakeId(int take_id)
        {
            return SQL.Table<Video>().Where(x => x.v_take_id == take_id).FirstOrDefault();
        }

        public static int DeleteFromTakeId(int take_id)
        {
            // Deletes nothing when the take has no video row.
            var video = Video.SelectFromTakeId(take_id);
            return video == null ? 0 : Delete<Video>(video.v_id);
        }
    }
}
