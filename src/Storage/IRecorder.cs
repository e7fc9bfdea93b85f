/*
 * Storage contracts for projects, takes and their recorded media. A take links back to one
 * project, and video and mocap entries each carry a filename and a weight.
 */
using UnityEngine;
namespace CYTATOR.Syverio.Storage {
    public interface IProject {
        int ID { get; }
        string Name { get; set; }
        string Comment { get; set; }
        string Path { get; set; }
        /// <summary>
        /// Projects expose their own Delete, while takes and media entries declare no removal of
        /// their own.
        /// </summary>
        void Delete();
    }
    public interface ITake
    {
        /// <summary>
        /// A take's Folder, ID and Date are read-only; only its Name and Comment can be changed
        /// through this contract.
        /// </summary>
        string Folder { get; }
        int ID { get; }
        System.DateTime Date { get; }
        string Name { get; set; }
        string Comment { get; set; }
        /// <summary>
        /// Each take refers to its owning project, and it cannot reassign that project through this
        /// contract.
        /// </summary>
        IProject Project { get; }
    }
    public interface IVideo {
        long Length { get; set; }
        long Weight { get; set; }
        string Filename { get; set; }
    }
    public interface IMocap {
        string Tracking { get; set; }
        int FrameCount { get; set; }
        long Weight { get; set; }
        string Filename { get; set; }
    }
}
