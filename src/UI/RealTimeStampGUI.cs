/*
 * Provides a stamp that calls its callback every frame and uses the returned integer as an index
 * into both Grades and Sprites. A value at or past either length leaves the previous grade or
 * sprite shown. Start only logs missing setup and does not stop Update from running.
 */
using System;
using UnityEngine;

namespace CYTATOR.Syverio.UI {
  public class RealTimeStampGUI : AbstractStampGUI {
    #region Properties
    public Func<int>      StampValueCallback { get; set; }
    public Sprite[]       Sprites            { get; set; }
    public int[]          Grades             { get; set; }
    #endregion

    #region MonoBehaviour messages
    private void Start() {
      if (StampValueCallback == null) {
        Debug.LogError("No StampValueCallback");
      }

      if (Sprites == null) {
        Debug.LogError("No Sprites");
      }

      if (Grades == null) {
        Debug.LogError("No Grades");
      }
    }
    private void Update() {
      var value = StampValueCallback();

      if (Grades != null && value < Grades.Length)
        Value = Grades[value].ToString();

      if (Sprites != null && value < Sprites.Length)
        Stamp = Sprites[value];
    }
    #endregion
  }
}
