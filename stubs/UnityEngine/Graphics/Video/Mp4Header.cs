// Helper of the VideoPlayer stand-in (UnityEngine.Video): reads duration, frame count and size from the header of an MP4 / QuickTime file; there is no video decoder here.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Video
{
    /// <summary>
    /// What the "moov" box of an ISO base media file (MP4, MOV) says about its first video track:
    /// duration, number of frames, frame rate and picture size.
    /// </summary>
    internal sealed class Mp4Header
    {
        private Mp4Header()
        {
        }

        /// <summary>Duration of the video track in seconds.</summary>
        public double Length { get; private set; }

        public ulong FrameCount { get; private set; }

        /// <summary>Frames per second (frame count divided by duration).</summary>
        public float FrameRate { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        /// <summary>Reads the header of a file; null when it is not a readable MP4 / MOV with a video track.</summary>
        public static Mp4Header Read(string path)
        {
            try
            {
                // Only the "moov" header is parsed here, and no frames are decoded, unlike the
                // engine's VideoPlayer, which opens the file with the platform's video decoder;
                // the length, frame count, frame rate and size then come only from the header
                // boxes, and a file without a "moov" box or a video track gives null.
                byte[] moov = FindMovieBox(path);
                return moov == null ? null : Parse(moov);
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is IndexOutOfRangeException || exception is ArgumentException)
            {
                return null;
            }
        }

        // Walks the top-level boxes and returns the content of "moov".
        private static byte[] FindMovieBox(string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                byte[] header = new byte[16];
                long position = 0;
                while (position + 8 <= stream.Length)
                {
                    stream.Position = position;
                    if (stream.Read(header, 0, 8) != 8)
                    {
                        return null;
                    }
                    long size = ReadUInt32(header, 0);
                    string type = Encoding.ASCII.GetString(header, 4, 4);
                    int headerSize = 8;
                    if (size == 1)
                    {
                        if (stream.Read(header, 8, 8) != 8)
                        {
                            return null;
                        }
                        size = (long)ReadUInt64(header, 8);
                        headerSize = 16;
                    }
                    else if (size == 0)
                    {
                        size = stream.Length - position;
                    }
                    if (size < headerSize || position + size > stream.Length)
                    {
                        return null;
                    }
                    if (position == 0 && !IsKnownTopLevelBox(type))
                    {
                        // Not an ISO base media file.
                        return null;
                    }
                    if (type == "moov")
                    {
                        long contentSize = size - headerSize;
                        if (contentSize > int.MaxValue)
                        {
                            return null;
                        }
                        byte[] content = new byte[contentSize];
                        stream.Position = position + headerSize;
                        int read = 0;
                        while (read < content.Length)
                        {
                            int count = stream.Read(content, read, content.Length - read);
                            if (count <= 0)
                            {
                                return null;
                            }
                            read += count;
                        }
                        return content;
                    }
                    position += size;
                }
            }
            return null;
        }

        private static bool IsKnownTopLevelBox(string type)
        {
            switch (type)
            {
                case "ftyp":
                case "moov":
                case "mdat":
                case "free":
                case "skip":
                case "wide":
                case "pnot":
                case "uuid":
                    return true;
                default:
                    return false;
            }
        }

        private static Mp4Header Parse(byte[] moov)
        {
            double movieLength = 0;
            Mp4Header video = null;
            foreach (Box box in Children(moov, 0, moov.Length))
            {
                if (box.Type == "mvhd")
                {
                    ReadDuration(moov, box.Start, out uint timescale, out ulong duration);
                    movieLength = timescale > 0 ? (double)duration / timescale : 0;
                }
                else if (box.Type == "trak" && video == null)
                {
                    video = ParseTrack(moov, box);
                }
            }
            if (video == null || video.FrameCount == 0)
            {
                return null;
            }
            if (video.Length <= 0)
            {
                video.Length = movieLength;
            }
            if (video.Length <= 0)
            {
                return null;
            }
            video.FrameRate = (float)(video.FrameCount / video.Length);
            return video;
        }

        // A track's header when it is a video track, otherwise null.
        private static Mp4Header ParseTrack(byte[] data, Box track)
        {
            Box? trackHeader = Find(data, track, "tkhd");
            Box? media = Find(data, track, "mdia");
            if (media == null)
            {
                return null;
            }
            Box? handler = Find(data, media.Value, "hdlr");
            if (handler == null || Encoding.ASCII.GetString(data, handler.Value.Start + 8, 4) != "vide")
            {
                return null;
            }

            Mp4Header header = new Mp4Header();
            Box? mediaHeader = Find(data, media.Value, "mdhd");
            if (mediaHeader != null)
            {
                ReadDuration(data, mediaHeader.Value.Start, out uint timescale, out ulong duration);
                header.Length = timescale > 0 ? (double)duration / timescale : 0;
            }

            if (trackHeader != null)
            {
                // The track header ends with the width and height as 16.16 fixed-point numbers.
                int end = trackHeader.Value.End;
                header.Width = (int)(ReadUInt32(data, end - 8) >> 16);
                header.Height = (int)(ReadUInt32(data, end - 4) >> 16);
            }

            Box? mediaInformation = Find(data, media.Value, "minf");
            Box? sampleTable = mediaInformation == null ? null : Find(data, mediaInformation.Value, "stbl");
            if (sampleTable != null)
            {
                Box? timeToSample = Find(data, sampleTable.Value, "stts");
                if (timeToSample != null)
                {
                    int start = timeToSample.Value.Start;
                    uint entries = ReadUInt32(data, start + 4);
                    ulong frames = 0;
                    for (uint i = 0; i < entries; i++)
                    {
                        frames += ReadUInt32(data, start + 8 + (int)(i * 8));
                    }
                    header.FrameCount = frames;
                }

                Box? sampleDescription = Find(data, sampleTable.Value, "stsd");
                if ((header.Width == 0 || header.Height == 0) && sampleDescription != null && sampleDescription.Value.End - sampleDescription.Value.Start >= 44)
                {
                    // First visual sample entry: its width and height follow 24 bytes of fields.
                    int entry = sampleDescription.Value.Start + 8;
                    header.Width = (data[entry + 32] << 8) | data[entry + 33];
                    header.Height = (data[entry + 34] << 8) | data[entry + 35];
                }
            }
            return header;
        }

        // Reads timescale and duration of a "mvhd" or "mdhd" box (version 0 or 1).
        private static void ReadDuration(byte[] data, int start, out uint timescale, out ulong duration)
        {
            if (data[start] == 1)
            {
                timescale = ReadUInt32(data, start + 20);
                duration = ReadUInt64(data, start + 24);
            }
            else
            {
                timescale = ReadUInt32(data, start + 12);
                duration = ReadUInt32(data, start + 16);
            }
        }

        private static Box? Find(byte[] data, Box parent, string type)
        {
            foreach (Box box in Children(data, parent.Start, parent.End))
            {
                if (box.Type == type)
                {
                    return box;
                }
            }
            return null;
        }

        private static System.Collections.Generic.IEnumerable<Box> Children(byte[] data, int start, int end)
        {
            int position = start;
            while (position + 8 <= end)
            {
                long size = ReadUInt32(data, position);
                string type = Encoding.ASCII.GetString(data, position + 4, 4);
                int headerSize = 8;
                if (size == 1)
                {
                    size = (long)ReadUInt64(data, position + 8);
                    headerSize = 16;
                }
                else if (size == 0)
                {
                    size = end - position;
                }
                if (size < headerSize || position + size > end)
                {
                    yield break;
                }
                yield return new Box(type, position + headerSize, (int)(position + size));
                position += (int)size;
            }
        }

        private static uint ReadUInt32(byte[] data, int offset)
        {
            return ((uint)data[offset] << 24) | ((uint)data[offset + 1] << 16) | ((uint)data[offset + 2] << 8) | data[offset + 3];
        }

        private static ulong ReadUInt64(byte[] data, int offset)
        {
            return ((ulong)ReadUInt32(data, offset) << 32) | ReadUInt32(data, offset + 4);
        }

        /// <summary>A box: its type and the range of its content.</summary>
        private readonly struct Box
        {
            public Box(string type, int start, int end)
            {
                Type = type;
                Start = start;
                End = end;
            }

            public string Type { get; }

            public int Start { get; }

            public int End { get; }
        }
    }
}
