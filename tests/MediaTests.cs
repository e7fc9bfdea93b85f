/*
 * Checks which media player a replay uses: the take's video when one is stored, a first-person
 * camera on the focused avatar when none is, and NoPlayer once replay stops, each shown on the
 * VideoScreen image. Box and BigEndian assemble a minimal MP4 header for the stored video, and
 * time advances through EngineHost steps of 0.02 s.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Media;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Storage;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MediaTests : EngineScene
    {
        /// <summary>
        /// Builds an MP4 box: a big-endian 32-bit size that counts its own 8 header bytes, the
        /// four-letter type, then the content joined; Box("ftyp", 4 bytes, 4 bytes) is 16 bytes
        /// long.
        /// </summary>
        private static byte[] Box(string type, params byte[][] content)
        {
            var body = content.SelectMany(c => c).ToArray();
            return BigEndian(8 + body.Length).Concat(Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();
        }

        /// <summary>
        /// Reverses the bytes BitConverter gives for each int, so on a little-endian machine each
        /// value comes out in the big-endian order MP4 uses.
        /// </summary>
        private static byte[] BigEndian(params int[] values) => values.SelectMany(v => BitConverter.GetBytes(v).Reverse()).ToArray();

        /// <summary>
        /// The header of an MP4 file holding one video track of the given frames at 30 fps.
        /// </summary>
        private static byte[] Mp4(int frames)
        {
            var tkhd = new byte[84];
            // tkhd's width and height are its last 8 bytes, in 16.16 fixed point: 64 by 48, the
            // size the test gives the screen.
            BigEndian(64 << 16, 48 << 16).CopyTo(tkhd, 76);
            // mvhd and mdhd use a timescale of 30 with a duration of frames units; stts gives
            // frames samples of delta 1, so each frame lasts 1/30 s and Mp4(300) runs ten seconds.
            return Box("ftyp", Encoding.ASCII.GetBytes("isom"), BigEndian(0)).Concat(Box("moov",
                Box("mvhd", BigEndian(0, 0, 0, 30, frames), new byte[80]),
                Box("trak", Box("tkhd", tkhd), Box("mdia",
                    Box("mdhd", BigEndian(0, 0, 0, 30, frames, 0)),
                    Box("hdlr", BigEndian(0, 0), Encoding.ASCII.GetBytes("vide"), new byte[13]),
                    Box("minf", Box("stbl", Box("stts", BigEndian(0, 1, frames, 1)))))))).ToArray();
        }

        [Fact]
        public void ReplayPlaysTheVideoInStepOrTheFirstPersonViewThenNoPlayer()
        {
            LoadScene();
            var media = MediaPlatform.Instance;
            var screen = TakeJobsTests.Control<RawImage>("VideoScreen");
            // Sets the screen to 64 by 48; the first-person camera's texture is later checked
            // against that size.
            screen.rectTransform.sizeDelta = new Vector2(64f, 48f);
            var filmed = TakeJobsTests.Record(10);
            var storage = AbstractTakeStorage.Instance;
            storage.InsertVideo(filmed.ID, 10, 100);
            // The header is written under the file name the storage gives the take's video.
            File.WriteAllBytes(filmed.TakeFile(storage.GetVideo(filmed.ID).Filename), Mp4(300));
            var plain = TakeJobsTests.Record(10);
            var replay = TakeManager.Instance.Replayer;

            TakeJobsTests.Replay(filmed);
            var video = Assert.IsType<VideoPlayerWrapper>(media.Player);
            EngineHost.Step(0.02f);
            // After one frame the video's texture is the one shown on the screen.
            Assert.Same(video.Player.texture, screen.texture);
            replay.Resume();
            EngineHost.Run(3, 0.02f);
            Assert.True(video.Player.isPlaying);
            // At speed 1 the video's time matches the replay timer to three decimals.
            Assert.Equal(replay.Timer, video.Player.time, 3);
            replay.Speed = 2f;
            EngineHost.Run(3, 0.02f);
            Assert.Equal(2f, video.Player.playbackSpeed);
            // Away from speed 1 the video seeks at each update: a seek lands a frame or two later.
            Assert.InRange(video.Player.time, replay.Timer - 0.081, replay.Timer);
            replay.Pause();
            EngineHost.Run(4, 0.02f);
            Assert.False(video.Player.isPlaying);
            Assert.Equal(replay.Timer, video.Player.time, 3);

            TakeJobsTests.Replay(plain);
            var firstPerson = Assert.IsType<FirstPersonPlayer>(media.Player);
            // With no video stored, the first-person camera sits under the focused avatar's head
            // bone.
            var head = ErgoController.Instance.FocusedAvatar.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Head);
            var camera = head.GetComponentInChildren<Camera>();
            Assert.Same(camera.targetTexture, screen.texture);
            Assert.Equal((64, 48), (camera.targetTexture.width, camera.targetTexture.height));

            TakeManager.Instance.StopReplay();
            EngineHost.Step();
            Assert.IsType<NoPlayer>(media.Player);
            Assert.Same(media.Player.PlayerTexture, screen.texture);
            // Unity's == treats a destroyed object as null, so this shows the camera was destroyed
            // when replay stopped.
            Assert.True(camera == null);
            // No exception was logged during the whole run.
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
