/*
 * Shows the daily bonus popup: a row of day rewards, a word whose letters fill in as bonuses are
 * collected, and a countdown to local midnight with a bar for the part of the day already passed.
 * About once a second, DailyBonusPopup asks the manager whether the daily bonus changed. When it
 * has, or on start and in UpdateUI, it rebuilds the letters through DailyLettersArea and redraws
 * each reward slot. DailyLettersArea maps the current and collected words onto LettersItem cells.
 * Each cell loads its letter prefab from Resources asynchronously and applies the opened or closed
 * material.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class DailyLettersArea : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Scrollbar progress;
    [SerializeField]
    private Text timerLabel;
    [SerializeField]
    private Text taskDesc;

    [SerializeField]
    private List<LettersItem> tranLetters;

    /// <summary>
    /// Indexes past the configured cells are ignored. A collected letter gets openedMaterial and an
    /// uncollected one gets closedMaterial.
    /// </summary>
    public void SetLetters(int index, char letters, bool isActive) {
        if (index < tranLetters.Count) {
            tranLetters[index].gameObject.SetActive(true);
            tranLetters[index].SetLetters(letters, isActive, isActive ? openedMaterial : closedMaterial);
        }
    }


    /// <summary>
    /// Builds the task text only outside Olympic mode. The description is grey, and its
    /// %tag_target% placeholder becomes the first target value in green before the whole string is
    /// upper-cased.
    /// </summary>
    private void OnEnable() {
        if (taskDesc != null && !Profile.Instance.OlympicGames) {
            Mission currentAchive = MissionManager.Instance.CurrentMission;
            if (currentAchive != null) {
                var result = "<color=\"#666666FF\">" + LocalisationManager.Instance.GetTextByKey(currentAchive.Description) + "</color>";
                result = result.Replace("%tag_target%", "<color=\"#64B804FF\">" + currentAchive.TargetValues[0].FloatToString() + "</color>");
                taskDesc.text = result.ToUpper();
            }
        }
    }

    [SerializeField]
    private Material openedMaterial;

    [SerializeField]
    private Material closedMaterial;

    public string timerMsg {
        set {
            if (timerLabel) timerLabel.text = value;
        }
    }

    public float progressValue {
        set {
            if (progress) progress.size = value;
        }
    }

    /// <summary>
    /// Walks the longer of the word and the cell list; position i counts as collected when i is
    /// below the collected word's length. Example: a 5-letter word with 2 collected and 7 cells
    /// gives letters 0–1 opened, 2–4 closed and cells 5–6 hidden. Letters beyond the last cell are
    /// dropped by SetLetters.
    /// </summary>
    internal void RecreateLetters() {
        var fullWord = DailyBonusManager.Instance.CurrentWord;
        var collectedWord = DailyBonusManager.Instance.CollectedWord;

        int count = Mathf.Max(fullWord.Length, tranLetters.Count);
        int fulWordLength = fullWord.Length;
        for (int i = 0; i < count; i++) {
            if (i < fulWordLength) {
                SetLetters(i, fullWord[i], (i < collectedWord.Length));
            } else {
                tranLetters[i].gameObject.SetActive(false);
            }
        }
    }
}

public class LettersItem : MonoBehaviour
{
    private const string LettersPath = "Letters/BabyCube_";
    private bool isActive;

    private GameObject objLetters;

    /// <summary>
    /// Starts as '@', so the first SetLetters call loads a prefab unless '@' itself is requested.
    /// </summary>
    private char letters = '@';

    [SerializeField]
    private Transform tranLetters;

    private MeshRenderer latterMat;
    /// <summary>
    /// Without an assigned parent, loaded letters attach to this object's own transform.
    /// </summary>
    private void Awake() {
        if (tranLetters == null) {
            tranLetters = transform;
        }
    }

    /// <summary>
    /// A different letter destroys the old instance and starts an async load, and mat is applied
    /// once the load arrives. The same letter only swaps the material. The field is updated before
    /// loading, so repeating the same letter during a load starts no second load.
    /// </summary>
    internal void SetLetters(char _letters, bool _isActive, Material mat = null) {

        if (letters != _letters) {
            if (objLetters != null) {
                objLetters.SetActive(false);
                objLetters.transform.parent = null;
                Destroy(objLetters);
                objLetters = null;
            }

            var letterPath = GetLettersPath(letters = _letters);
            StartCoroutine(LoadAsync(letterPath, mat));
        } else {
            SetMaterial(mat);
        }
    }


    /// <summary>
    /// Polls the request every frame until it is done. It then places the instance under
    /// tranLetters at zero local position and unit scale, on the parent's layer.
    /// </summary>
    private IEnumerator LoadAsync(string letterPath, Material mat) {
        ResourceRequest req = Resources.LoadAsync(letterPath, typeof(GameObject));
        while (!req.isDone) {
            yield return null;
        }

        GameObject dailyLetter = req.asset as GameObject;
        objLetters = Instantiate(dailyLetter);
        objLetters.transform.parent = tranLetters;
        objLetters.transform.localPosition = Vector3.zero;
        objLetters.transform.localScale = Vector3.one;
        objLetters.transform.localEulerAngles = Vector3.one;
        objLetters.layer = tranLetters.gameObject.layer;
        SetMaterial(mat);
    }

    /// <summary>
    /// A null material leaves the current one. The renderer is looked up once and then cached.
    /// </summary>
    void SetMaterial(Material mat) {
        if (mat == null) {
            return;
        }

        if (latterMat == null && objLetters != null) {
            latterMat = objLetters.GetComponent<MeshRenderer>();
        }

        if (latterMat != null) {
            latterMat.material = mat;
        }
    }

    /// <summary>
    /// The path is the prefix followed by the letter, so 'A' gives Letters/BabyCube_A.
    /// </summary>
    private string GetLettersPath(char letters) {
        return LettersPath + letters.ToString()[0];
    }
}

public class DailyBonusPopup : BaseUI
{
    private const string DAILY_TIMER_TEMPLATE_KEY = "gui.daily.timerTemplate";
    protected const string NEXT_TIMER_TEMPLATE = "gui.daily.timerNextTemplate";
    /// <summary>
    /// Declared as float so that dividing by it gives a fraction of the day, not an integer
    /// division.
    /// </summary>
    private const float secondsInDay = 24 * 60 * 60;
    [SerializeField]
    private GameObject buttonDone;

    [SerializeField]
    private GUIDailyReward[] guiRepresentations;

    [SerializeField]
    private Transform rewardsFX;

    [SerializeField]
    private GUILettersCameraCell lettersCell;

    [SerializeField]
    private DailyLettersArea lettersArea;

    [SerializeField]
    private Text textTitle;
    [SerializeField]
    private Text textDaily;

    private float lastUpdateTime;
    protected string timerLabelTemplate;

    /// <summary>
    /// The timer key is chosen only here: the next-bonus template when today's bonus is done,
    /// otherwise the daily one.
    /// </summary>
    private void Awake() {
        timerLabelTemplate = DailyBonusManager.Instance.IsDailyBonusComplete
            ? NEXT_TIMER_TEMPLATE
            : DAILY_TIMER_TEMPLATE_KEY;

        if (tk2dSystem.IsRetina && rewardsFX != null) {
            rewardsFX.localScale = 2 * Vector3.one;
        }
    }

    // Use this for initialization
    void Start() {
        UIEventListener.Get(buttonDone).onClick += ClosePopup;

        HandleTimerChagedEvent(true);
    }



    /// <summary>
    /// After closing, asks the manager once more for changes and then redraws every reward slot
    /// from its state.
    /// </summary>
    public override void CloseAndNoOpenPreWind(bool isSetCurrent = true) {
        base.CloseAndNoOpenPreWind(isSetCurrent);

        DailyBonusManager.Instance.IsCurrentDailyBonusUpdated();
        UpdateDailyVisual();
    }

    private void ResetDailyStates() {
        for (int idx = 0; idx < guiRepresentations.Length; idx++) {
            var rep = guiRepresentations[idx];
            rep.SetDefaultState();
        }
    }

    /// <summary>
    /// Each slot index is compared with DailyBonusLevel. Earlier days are completed, and today is
    /// completed if the bonus is done, otherwise marked as today. Later days stay default. For
    /// level 2 with the bonus not done: slots 0–1 completed, 2 today, the rest default.
    /// </summary>
    private void UpdateDailyVisual() {
        for (int idx = 0; idx < guiRepresentations.Length; idx++) {
            var rep = guiRepresentations[idx];
            rep.SetRewardInfo(DailyBonusManager.Instance.GetRewardInfoForDay(idx));

            if ((idx < DailyBonusManager.Instance.DailyBonusLevel) ||
                (idx == DailyBonusManager.Instance.DailyBonusLevel && DailyBonusManager.Instance.IsDailyBonusComplete)) {
                rep.SetCompletedState();
            } else if (idx == DailyBonusManager.Instance.DailyBonusLevel) {
                rep.SetTodayState();
            } else {
                rep.SetDefaultState();
            }
        }
    }

    /// <summary>
    /// Refreshes once more than a second has passed since the last refresh, so the timer updates
    /// about once per second.
    /// </summary>
    void Update() {
        if (lastUpdateTime + 1 < Time.time) {
            HandleTimerChagedEvent();
        }
    }

    /// <summary>
    /// The full rebuild runs only on a reported change or on init, but the timer text and bar
    /// refresh on every call. Resetting lastUpdateTime here is what throttles Update.
    /// </summary>
    void HandleTimerChagedEvent(bool isInit = false) {
        if (DailyBonusManager.Instance.IsCurrentDailyBonusUpdated() || isInit) {
            lettersArea.RecreateLetters();
            ResetDailyStates();
            UpdateDailyVisual();
        }
        lettersArea.timerMsg = LocalisationManager.Instance.GetTextByKey(timerLabelTemplate) +  Format(DateTime.Now); 

        lastUpdateTime = Time.time;
        var timeOfDay = DateTime.Now;
        // Fraction of the local day elapsed: at 12:00:00, 43200 / 86400 gives 0.5.
        lettersArea.progressValue = (timeOfDay.Hour * 3600 + timeOfDay.Minute * 60 + timeOfDay.Second) / secondsInDay;

    }

    /// <summary>
    /// Time left until local midnight, each part padded to two digits; 14:30:15 gives 09h 29m 44s.
    /// </summary>
    String Format(DateTime time) {
        int hour = 23 - time.Hour;
        int minute = 59 - time.Minute;
        int second = 59 - time.Second;
        string hourS = (hour < 10 ? "0" : string.Empty) + hour;
        string minuteS = (minute < 10 ? "0" : string.Empty) + minute;
        string secondS = (second < 10 ? "0" : string.Empty) + second;

        return hourS + "h " + minuteS + "m " + secondS + "s";

    }

    private void ClosePopup(GameObject obj) {
        CloseAndNoOpenPreWind();
    }

    /// <summary>
    /// Olympic mode swaps the title and body keys; both paths then force a full rebuild.
    /// </summary>
    public override void UpdateUI() {
        if (Profile.Instance.OlympicGames) {
            textTitle.text = LocalisationManager.Instance.GetTextByKey("gui.daily.header.Olympic");
            textDaily.text = LocalisationManager.Instance.GetTextByKey("gui.daily.dailytext.Olympic");
        } else {
            textTitle.text = LocalisationManager.Instance.GetTextByKey("gui.daily.header");
            textDaily.text = LocalisationManager.Instance.GetTextByKey("gui.daily.dailytext");
        }

        HandleTimerChagedEvent(true);
    }
}
