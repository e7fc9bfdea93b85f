/*
 * Builds a live panel of per-limb posture stamps for the avatar that the ergonomics controller has
 * in focus. Awake creates one header per StatsBone and places stamps for the trunk, neck, legs and
 * each arm's posture slots under those headers. Each stamp holds a Func<int> that selects its
 * sprite and grade every frame. When an assessment loads, the panel switches between RULA and REBA
 * sets of sprites, grades and angle callbacks, swaps in a separate ErgoSquare panel, or hides the
 * headers. While assessing, Update copies the focused avatar's score results into the limb
 * headers.
 */
using System;
using UnityEngine;
using CYTATOR.Syverio;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Storage;
using CYTATOR.Syverio.Maths;
using CYTATOR.Syverio.Statistics;

namespace CYTATOR.Syverio.UI {
  public class RapidStampAssessmentScoreGui : MonoBehaviour {
    #region Prefabs
    [Header("Prefabs")]
    public RealTimeStampGUI          StampPrefab;
    public RealTimeBoneAssessmentGUI BoneAssessmentPrefab;
    public GameObject                ErgoSquareGUI;
    #endregion
    #region Rapid Assessments Stickers
    /// <summary>
    /// Each array is indexed by the integer its stamp callback returns; a value at or beyond the
    /// array length leaves the previous sprite on screen.
    /// </summary>
    [Header("Rapid Assessments Stickers")]
    public Sprite[] LowerArmLeftForward;
    public Sprite[] LowerArmRightForward;
    public Sprite[] LowerArmLeftLateral;
    public Sprite[] LowerArmRightLateral;
    public Sprite[] HeadForward;
    public Sprite[] HeadLateral;
    public Sprite[] HeadTwist;
    public Sprite[] TrunkForward;
    public Sprite[] TrunkLateral;
    public Sprite[] TrunkTwist;
    public Sprite[] UpperArmLeftForward;
    public Sprite[] UpperArmRightForward;
    public Sprite[] WristLeftForward;
    public Sprite[] WristLeftLateral;
    public Sprite[] WristLeftTwist;
    public Sprite[] WristRightForward;
    public Sprite[] WristRightLateral;
    public Sprite[] WristRightTwist;

    /// <summary>
    /// The neck, trunk and wrist arrays here replace the general ones when REBA loads. The legs
    /// arrays feed the leg stamps, whose header is visible only under REBA.
    /// </summary>
    [Header("Specific REBA Stickers")]
    public Sprite[] RebaNeck;
    public Sprite[] RebaTrunk;
    public Sprite[] RebaLeftWrist;
    public Sprite[] RebaRightWrist;
    public Sprite[] RebaLegs;
    public Sprite[] RebaLegsBending;
    #endregion

    private SideAssessmentScore     m_Score;
    /// <summary>
    /// Sized from the enum's member count so a slot can be addressed as (int) enum value. This
    /// assumes the members are numbered from zero without gaps.
    /// </summary>
    private readonly RealTimeStampGUI[] rapidMiddleStamps    = new RealTimeStampGUI[Enum
       .GetNames(typeof(RapidMiddle)).Length];
    private readonly RealTimeStampGUI[] rapidLeftSideStamps  = new RealTimeStampGUI[Enum
       .GetNames(typeof(RapidSide)).Length];
    private readonly RealTimeStampGUI[] rapidRightSideStamps = new RealTimeStampGUI[Enum
       .GetNames(typeof(RapidSide)).Length];
    /// <summary>
    /// Holds one header per StatsBone, indexed by (int) StatsBone; every stamp is parented to one
    /// header's Content.
    /// </summary>
    private RealTimeBoneAssessmentGUI[] bonesHeaders;
    private ErgoController          m_Ergo;

    private GameObject    m_ErgoSquareInstance;
    #region Helper properties
    /// <summary>
    /// These read the cached m_Score, so they need LoadScore to have found a score; only stamp
    /// callbacks and UpdateLimbsHeaders evaluate them.
    /// </summary>
    private int[] LeftSide   => m_Score.LeftSideTab;
    private int[] RightSide  => m_Score.RightSideTab;
    private int[] MiddleSide => m_Score.MiddleSideTab;
    private int[] Results    => m_Score.Result;
    #endregion

    #region MonoBehaviour messages
    /// <summary>
    /// Headers must exist before CreateStamps runs, since every stamp is parented to a header and
    /// ClearAllStamps walks the header array.
    /// </summary>
    private void Awake() {
      if (!StampPrefab) {
        Debug.LogError("RapidStampAssessmentScoreGui: missing StampPrefab reference.");
      }

      if (!ErgoSquareGUI) {
        Debug.LogError("RapidStampAssessmentScoreGui: missing ErgoSquareGUI reference.");
      }

      m_Ergo = MonoBehaviourSingleton<ErgoController>.Instance;
      CreateBoneHeaders();
      CreateStamps();
    }

    /// <summary>
    /// Handlers are registered for assessment loads, avatar focus changes and the avatar list
    /// emptying; the last only hides the headers.
    /// </summary>
    private void OnEnable() {
      m_Ergo.AddAssessmentLoadedCallback(OnAssessmentChanged);
      m_Ergo.OnAvatarFocused += OnAvatarChanged;
      m_Ergo.OnAvatarsEmpty += Clear;
    }

    /// <summary>
    /// Headers are refreshed only while an assessment runs; each stamp updates itself in its own
    /// Update.
    /// </summary>
    private void Update() {
      if (m_Ergo.Assessing) {
        UpdateLimbsHeaders();
      }
    }

    private void OnDisable() {
      // If the controller singleton is already destroyed, unsubscribing is skipped.
      if (!MonoBehaviourSingleton<ErgoController>.Instance) {
        return;
      }
      
      m_Ergo.OnAssessmentLoaded -= OnAssessmentChanged;
      m_Ergo.OnAvatarFocused -= OnAvatarChanged;
      m_Ergo.OnAvatarsEmpty -= Clear;
    }
    #endregion

    #region Initializations
    private void CreateBoneHeaders() {
      // The array length comes from the StatsBone count and is indexed by its values; each header
      // gets the translated bone name as its label.
      bonesHeaders = new RealTimeBoneAssessmentGUI[EnumExtension.Count<StatsBone>()];
      foreach (StatsBone type in EnumExtension.Values<StatsBone>()) {
        bonesHeaders[(int) type] = Instantiate(BoneAssessmentPrefab, transform, worldPositionStays : false);
        bonesHeaders[(int) type].LimbName = type.GetTranslation();
      }       
    }
    private void CreateStamps() {
      // Existing stamps under every header are destroyed first, so a second call does not leave
      // duplicates.
      ClearAllStamps();

      // Neck and trunk stamps start with RULA tables. The flexion angle first passes through
      // LevelDown with 6.3, so 5 becomes 0 while -8 stays -8. UpperNearIndex against
      // Rula.NeckLevels then gives the index used for both sprite and grade.
      rapidMiddleStamps[(int) RapidMiddle.Neck] = CreateStamp(
          bonesHeaders[(int) StatsBone.Head], 
          () => 
            MathMiscf.UpperNearIndex(Rula.NeckLevels,
            LevelDown(m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.NeckFlexionExtension, 6.3f)), 
          HeadForward,
          Rula.NeckNotes
      );

      // Lateral and twist stamps read a precomputed slot of the loaded score instead of a raw
      // angle. Without a notes table their grade equals their index.
      rapidMiddleStamps[(int) RapidMiddle.NeckBending] = CreateStamp
         (bonesHeaders[(int) StatsBone.Head], () => MiddleSide[(int) RapidMiddle.NeckBending],
          HeadLateral);
      
      rapidMiddleStamps[(int) RapidMiddle.NeckAxialRotation] = CreateStamp(bonesHeaders[(int) StatsBone.Head],
        () => MiddleSide[(int) RapidMiddle.NeckAxialRotation],
        HeadTwist);

      rapidMiddleStamps[(int) RapidMiddle.Trunk] = CreateStamp(
          bonesHeaders[(int) StatsBone.Trunk],
          () => MathMiscf.UpperNearIndex(Rula.TrunkLevels,
            LevelDown(m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.TrunkFlexionExtension, 6.3f)),
          TrunkForward, Rula.TrunkNotes);

      rapidMiddleStamps[(int) RapidMiddle.TrunkBending] =
        CreateStamp(bonesHeaders[(int) StatsBone.Trunk], () => MiddleSide[(int) RapidMiddle.TrunkBending],TrunkLateral);

      rapidMiddleStamps[(int) RapidMiddle.TrunkAxialRotation] = CreateStamp(bonesHeaders[(int) StatsBone.Trunk],
        () => MiddleSide[(int) RapidMiddle.TrunkAxialRotation],
        TrunkTwist);
      
      // Leg stamps live under the Legs header and therefore show only when that header is active.
      rapidMiddleStamps[(int) RapidMiddle.Legs] = CreateStamp(
          bonesHeaders[(int) StatsBone.Legs],
          () => MiddleSide[(int) RapidMiddle.Legs],
          RebaLegs);

      rapidMiddleStamps[(int) RapidMiddle.LegsBend] = CreateStamp(
          bonesHeaders[(int) StatsBone.Legs],
          () => MiddleSide[(int) RapidMiddle.LegsBend],
          RebaLegsBending);

      // Arm stamps pass the raw angle straight to UpperNearIndex, with no dead zone.
      rapidLeftSideStamps[(int) RapidSide.UpperArm] = CreateStamp(bonesHeaders[(int) StatsBone.LeftShoulder],
        () =>MathMiscf.UpperNearIndex(Rula.ShoulderLevels, m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.LeftShoulderFlexionExtension),
        UpperArmLeftForward, Rula.UpperArmNotes);

      rapidLeftSideStamps[(int) RapidSide.LowerArm] = CreateStamp(bonesHeaders[(int) StatsBone.LeftElbow],
        () =>
          MathMiscf.UpperNearIndex(Rula.ElbowLevels,m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.LeftElbowFlexion),
        LowerArmLeftForward,
        Rula.LowerArmNotes);

      rapidLeftSideStamps[(int) RapidSide.MiddleLine] =
        CreateStamp(bonesHeaders[(int) StatsBone.LeftElbow],() => LeftSide[(int) RapidSide.MiddleLine],LowerArmLeftLateral);

      // The absolute value makes flexion and extension of equal size give the same index, e.g. -30
      // and 30. Magnitudes under 20 are treated as 0.
      rapidLeftSideStamps[(int) RapidSide.Wrist] = CreateStamp(bonesHeaders[(int) StatsBone.LeftWrist],
        () => MathMiscf.UpperNearIndex(Rula.WristLevels,
          LevelDown(Math.Abs(m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.LeftWristFlexionExtension), 20)),
       WristLeftForward,
        Rula.WristNotes);

      rapidLeftSideStamps[(int) RapidSide.WristDeviation] = CreateStamp(
        bonesHeaders[(int) StatsBone.LeftWrist],
        () => LeftSide[(int) RapidSide.WristDeviation],
        WristLeftLateral);

      rapidLeftSideStamps[(int) RapidSide.ForearmPronoSupination] = CreateStamp(
        bonesHeaders[(int) StatsBone.LeftWrist],
        () => LeftSide[(int) RapidSide.ForearmPronoSupination],
        WristLeftTwist);


      // The right side mirrors the left, with the same tables and dead zones, reading the
      // right-hand angles and score slots.
      rapidRightSideStamps[(int) RapidSide.UpperArm] = CreateStamp(bonesHeaders[(int) StatsBone.RightShoulder],
        () =>MathMiscf.UpperNearIndex(Rula.ShoulderLevels, m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.RightShoulderFlexionExtension),
        UpperArmRightForward, 
        Rula.UpperArmNotes);

      rapidRightSideStamps[(int) RapidSide.LowerArm] = CreateStamp(bonesHeaders[(int) StatsBone.RightElbow],
        () =>
          MathMiscf.UpperNearIndex(Rula.ElbowLevels,m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.RightElbowFlexion),
        LowerArmRightForward,
        Rula.LowerArmNotes);

      rapidRightSideStamps[(int) RapidSide.MiddleLine] =
        CreateStamp(bonesHeaders[(int) StatsBone.RightElbow],
          () => RightSide[(int) RapidSide.MiddleLine],
          LowerArmRightLateral);

      rapidRightSideStamps[(int) RapidSide.Wrist] = CreateStamp(bonesHeaders[(int) StatsBone.RightWrist],
        () => MathMiscf.UpperNearIndex(Rula.WristLevels,
          LevelDown(Math.Abs(m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.RightWristFlexionExtension), 20)),
        WristRightForward,
        Rula.WristNotes);

      rapidRightSideStamps[(int) RapidSide.WristDeviation] = CreateStamp(
        bonesHeaders[(int) StatsBone.RightWrist],
        () => RightSide[(int) RapidSide.WristDeviation],
        WristRightLateral);

      rapidRightSideStamps[(int) RapidSide.ForearmPronoSupination] = CreateStamp(
        bonesHeaders[(int) StatsBone.RightWrist],
        () => RightSide[(int) RapidSide.ForearmPronoSupination],
        WristRightTwist);
    }
    #endregion
    /// <summary>
    /// Acts as a dead zone. A magnitude below the tolerance returns 0; anything else is returned
    /// unchanged with its sign. For example, LevelDown(-6, 6.3) is 0 and LevelDown(-7, 6.3) is -7.
    /// </summary>
    private float LevelDown(float level, float tolerance) {return Math.Abs(level) < tolerance ? 0 : level;}
    #region Stamps
    /// <summary>
    /// Passing null sprites keeps whatever the prefab provides. When notes is null but sprites
    /// exist, grades default to 0..n-1, so with four sprites a value of 2 shows grade 2. If both
    /// end up null, Grades stays null and the stamp logs it in Start.
    /// </summary>
    private RealTimeStampGUI CreateStamp(RealTimeBoneAssessmentGUI boneAssessment, Func<int> callback,
      Sprite[]                                                     sprites        = null, int[] notes = null) {
      var newStamp = Instantiate(StampPrefab, boneAssessment.Content, worldPositionStays : false);
      newStamp.StampValueCallback = callback;

      if (sprites != null) newStamp.Sprites = sprites;

      if (notes == null && newStamp.Sprites != null) {
        notes = new int[newStamp.Sprites.Length];
        for (var i = 0; i < notes.Length; ++i) { notes[i] = i; }
      }

      newStamp.Grades = notes;

      return newStamp;
    }
    #endregion
    private void LoadScore() {
      // Uses Unity's object truth test; with no focused avatar m_Score becomes null.
      m_Score = m_Ergo.FocusedAvatar ? m_Ergo.FocusedAvatar.Assessment.GetScore<SideAssessmentScore>() : null;
    }
    #region Ergo Callbacks
    private void OnAvatarChanged(SyverioAvatar avatar) {
      LoadScore();
    }

    /// <summary>
    /// When no assessment is running, the score is not reloaded and the None case hides the
    /// headers. Any ErgoSquare panel from an earlier load is destroyed first, so at most one
    /// exists.
    /// </summary>
    private void OnAssessmentChanged(RapidAssessment assessment) {
      if (m_Ergo.Assessing) LoadScore();
      else assessment = RapidAssessment.None;


      if (m_ErgoSquareInstance) {
        Destroy(m_ErgoSquareInstance);
      }

      InitializeStampsCallbacks(assessment);
    }
    /// <summary>
    /// RULA and REBA share the same stamp objects; only sprites, grades and the four angle-based
    /// callbacks change. The middle-line arm stamps are hidden in both modes. The call order sets
    /// sprites and grades before callbacks, then reads the limb maxima.
    /// </summary>
    private void InitializeStampsCallbacks(RapidAssessment assessment) {
      switch (assessment) {
        case RapidAssessment.Rula:
          ShowBoneHeaders(true);
          bonesHeaders[(int) StatsBone.Legs].gameObject.SetActive(false);
          RulaSprites();
          RulaGrades();
          RulaCallbacks();
          UpdateLimbMaxScore();
          break;
        case RapidAssessment.Reba:
          ShowBoneHeaders(true);
          bonesHeaders[(int) StatsBone.Legs].gameObject.SetActive(true);
          RebaSprites();
          RebaGrades();
          RebaCallbacks();
          UpdateLimbMaxScore();
          break;
        case RapidAssessment.ErgoSquare:
          // ErgoSquare hides the limb headers and shows its own panel in their place.
          Clear();
          m_ErgoSquareInstance = Instantiate(ErgoSquareGUI, transform, false);
          break;
        default:
          Clear();
          break;
      }
    }

    /// <summary>
    /// Rebinds the angle stamps to RULA level tables, since a previous REBA load may have pointed
    /// them at REBA tables.
    /// </summary>
    private void RulaCallbacks() {
      rapidMiddleStamps[(int) RapidMiddle.Neck].StampValueCallback = () =>
        MathMiscf.UpperNearIndex(Rula.NeckLevels,
          LevelDown(m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.NeckFlexionExtension, 6.3f));

      rapidMiddleStamps[(int) RapidMiddle.Trunk].StampValueCallback = () =>
        MathMiscf.UpperNearIndex(Rula.TrunkLevels,
          LevelDown(m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.TrunkFlexionExtension, 6.3f));

      rapidLeftSideStamps[(int) RapidSide.Wrist].StampValueCallback  =
        () => MathMiscf.UpperNearIndex(Rula.WristLevels, LevelDown(Math.Abs(m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.LeftWristFlexionExtension), 20));

      rapidRightSideStamps[(int) RapidSide.Wrist].StampValueCallback =
        () => MathMiscf.UpperNearIndex(Rula.WristLevels, LevelDown(Math.Abs(m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.RightWristFlexionExtension), 20));
    }
    /// <summary>
    /// Uses the same angles and dead zones as RULA, matched against the REBA level tables.
    /// </summary>
    private void RebaCallbacks() {
      rapidMiddleStamps[(int) RapidMiddle.Neck].StampValueCallback = () =>
        MathMiscf.UpperNearIndex(Reba.NeckLevels,
          LevelDown(m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.NeckFlexionExtension, 6.3f));

      rapidMiddleStamps[(int) RapidMiddle.Trunk].StampValueCallback = () =>
        MathMiscf.UpperNearIndex(Reba.TrunkLevels,
          LevelDown(m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.TrunkFlexionExtension, 6.3f));

      rapidLeftSideStamps[(int) RapidSide.Wrist].StampValueCallback =
        () => MathMiscf.UpperNearIndex(Reba.WristLevels, LevelDown(Math.Abs(m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.LeftWristFlexionExtension), 20));

      rapidRightSideStamps[(int) RapidSide.Wrist].StampValueCallback =
        () => MathMiscf.UpperNearIndex(Reba.WristLevels, LevelDown(Math.Abs(m_Ergo.FocusedAvatar.AssessmentAvatar.PostureParameters.RightWristFlexionExtension), 20));
    }

    private void RulaSprites() {
      rapidLeftSideStamps[(int) RapidSide.MiddleLine].gameObject.SetActive(false);
      rapidRightSideStamps[(int) RapidSide.MiddleLine].gameObject.SetActive(false);

      rapidMiddleStamps[(int) RapidMiddle.Neck].Sprites = HeadForward;
      rapidMiddleStamps[(int) RapidMiddle.Trunk].Sprites = TrunkForward;
      rapidLeftSideStamps[(int) RapidSide.Wrist].Sprites = WristLeftForward;
      rapidRightSideStamps[(int) RapidSide.Wrist].Sprites = WristRightForward;
    }
    /// <summary>
    /// The legs sprites are set only here, because the legs header is shown only under REBA.
    /// </summary>
    private void RebaSprites() {
      rapidLeftSideStamps[(int) RapidSide.MiddleLine].gameObject.SetActive(false);
      rapidRightSideStamps[(int) RapidSide.MiddleLine].gameObject.SetActive(false);

      rapidMiddleStamps[(int) RapidMiddle.Neck].Sprites = RebaNeck;
      rapidMiddleStamps[(int) RapidMiddle.Trunk].Sprites = RebaTrunk;
      rapidLeftSideStamps[(int) RapidSide.Wrist].Sprites = RebaLeftWrist;
      rapidRightSideStamps[(int) RapidSide.Wrist].Sprites = RebaRightWrist;

      rapidMiddleStamps[(int) RapidMiddle.Legs].Sprites = RebaLegs;
      rapidMiddleStamps[(int) RapidMiddle.LegsBend].Sprites = RebaLegsBending;
    }

    /// <summary>
    /// Only the level-based stamps get grade tables; the lateral and twist stamps keep the identity
    /// grades from CreateStamp.
    /// </summary>
    private void RulaGrades() {
      rapidMiddleStamps[(int) RapidMiddle.Neck].Grades = Rula.NeckNotes;
      rapidMiddleStamps[(int) RapidMiddle.Trunk].Grades = Rula.TrunkNotes;
      rapidLeftSideStamps[(int) RapidSide.UpperArm].Grades = Rula.UpperArmNotes;
      rapidLeftSideStamps[(int) RapidSide.LowerArm].Grades = Rula.LowerArmNotes;
      rapidLeftSideStamps[(int) RapidSide.Wrist].Grades = Rula.WristNotes;
      rapidRightSideStamps[(int) RapidSide.UpperArm].Grades = Rula.UpperArmNotes;
      rapidRightSideStamps[(int) RapidSide.LowerArm].Grades = Rula.LowerArmNotes;
      rapidRightSideStamps[(int) RapidSide.Wrist].Grades = Rula.WristNotes;
    }

    private void RebaGrades() {
      rapidMiddleStamps[(int) RapidMiddle.Neck].Grades          = Reba.NeckNotes;
      rapidMiddleStamps[(int) RapidMiddle.Trunk].Grades         = Reba.TrunkNotes;
      rapidLeftSideStamps[(int) RapidSide.UpperArm].Grades           = Reba.UpperArmNotes;
      rapidLeftSideStamps[(int) RapidSide.LowerArm].Grades        = Reba.LowerArmNotes;
      rapidLeftSideStamps[(int) RapidSide.Wrist].Grades         = Reba.WristNotes;
      rapidRightSideStamps[(int) RapidSide.UpperArm].Grades          = Reba.UpperArmNotes;
      rapidRightSideStamps[(int) RapidSide.LowerArm].Grades       = Reba.LowerArmNotes;
      rapidRightSideStamps[(int) RapidSide.Wrist].Grades        = Reba.WristNotes;
    }

    /// <summary>
    /// Skipped when the focused assessment is not scorable. LimbsMaxScores is indexed by (int)
    /// StatsBone and needs an entry for every bone.
    /// </summary>
    private void UpdateLimbMaxScore() {
      if (m_Ergo.FocusedAvatar?.Assessment is AbstractScorableRapidAssessment ra) {
        foreach (StatsBone type in EnumExtension.Values<StatsBone>()) {
          bonesHeaders[(int) type].LimbMaxScore = ra.LimbsMaxScores[(int) type];
        }
      }
    }

    private void ShowBoneHeaders(bool show) {
      foreach (var t in bonesHeaders) {
        t.gameObject.SetActive(show);
      }
    }

    /// <summary>
    /// RapidScore and StatsBone are separate orderings, so each header is mapped by name. Elbow
    /// headers show lower-arm scores and shoulder headers show upper-arm scores.
    /// </summary>
    private void UpdateLimbsHeaders() {
      if (m_Ergo.AssessmentType == RapidAssessment.Rula || m_Ergo.AssessmentType == RapidAssessment.Reba) {
        // Each limb header reads its RAPID score slot; legs are scored by REBA only.
        bonesHeaders[(int) StatsBone.Head].LimbScore            = Results[(int) RapidScore.Head];
        bonesHeaders[(int) StatsBone.Trunk].LimbScore           = Results[(int) RapidScore.Trunk];
        bonesHeaders[(int) StatsBone.LeftElbow].LimbScore    = Results[(int) RapidScore.LeftLowerArm];
        bonesHeaders[(int) StatsBone.LeftShoulder].LimbScore    = Results[(int) RapidScore.LeftUpperArm];

        bonesHeaders[(int) StatsBone.LeftWrist].LimbScore        = Results[(int) RapidScore.LeftWrist];
        bonesHeaders[(int) StatsBone.RightElbow].LimbScore   = Results[(int) RapidScore.RightLowerArm];
        bonesHeaders[(int) StatsBone.RightShoulder].LimbScore   = Results[(int) RapidScore.RightUpperArm];
        bonesHeaders[(int) StatsBone.RightWrist].LimbScore       = Results[(int) RapidScore.RightWrist];
        if (m_Ergo.AssessmentType == RapidAssessment.Reba) {
          bonesHeaders[(int) StatsBone.Legs].LimbScore = Results[(int) RapidScore.Legs];
        }
      }
    }
    #endregion
    /// <summary>
    /// Destroys the stamp objects under every header; the stamp arrays are refilled only by
    /// CreateStamps.
    /// </summary>
    private void ClearAllStamps() { foreach (var limb in bonesHeaders) limb.Content.DestroyChildren(); }
    /// <summary>
    /// Hiding a header also deactivates the stamps under its Content, so their callbacks stop being
    /// evaluated while the panel is cleared.
    /// </summary>
    private void Clear() {
      ShowBoneHeaders(false);
    }
  }
}
