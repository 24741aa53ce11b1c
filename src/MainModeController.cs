/*
 * Drives one run of the main scene. Start turns combo_bonus_base into a reduced fraction and
 * starts StartDirectionProc, which counts down, then starts the pill bug, the louse generator, the
 * first lice and the life time. AddScore raises the combo and multiplies the bonus fraction.
 * Update runs down the life time, which curls the pill bug into a dango at zero, and the combo
 * time. Dead acts once: it stops everything, saves records to PlayerPrefs, fills the game over
 * panel and waits for Space to return to the title. is_dead_ also stops AddScore and
 * StartLifeTimeDecrease.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Numerics;

/// <summary>
/// Runs the main scene: the start presentation, score and combo, the life time, items shown to
/// the player, and the game over with its saved records.
/// </summary>
public class MainModeController : MonoBehaviour
{
    public enum CauseOfDie
    {
        OutOfScreen,
        Nuge,
        TooRounded,
        TooUnrounded,
        TooDirectionNoChanged,
        Hage,
        TooFaceRotated,
        TooGunyongunyoned,
        TooButtonPushed,
        TooChangeRoundState,
        TooDirectionChanged,
        TooBig,
        TooSmall,
        TooLong,
        TooShort,
        TooTall,
        TooFlat,
        TooWide,
        TooSlender,
        TooFast,
        TooSlow,
        Dango,
    }

    // Positions in StartDirectionCanvas.effectTexts.
    const int countdown_text_index = 0;
    const int item_name_text_index = 1;
    /// <summary>
    /// A bonus whose integer part has 50 or more digits is shown in exponent notation with 10
    /// significant figures.
    /// </summary>
    const int bonus_exp_notation_digit_count = 50;
    const int bonus_exp_notation_significant_figures = 10;

    public DangomusiController dangomusi;
    public WarajimushiGenerator warajimushi_generator;
    public ScorePanel score_panel;
    public ComboPanel combo_panel;
    public GameOverPanel game_over_panel;
    public StartDirectionCanvas start_direction_canvas;
    public Shuchusen shuchusen;
    // SoundManager is internal, so this field cannot be public.
    internal SoundManager sound_manager;
    public AudioSource bgm;
    public Text life_time_text;

    public float combo_time = 2.0f;
    // The bonus is combo_bonus_base to the power of (combo - 1), kept to three decimals.
    public double combo_bonus_base = 1.1;
    public float max_life_time = 30.0f;
    public int first_warajimusi_count = 50;
    public int countdown_seconds = 3;
    public float item_name_show_time = 1.0f;
    /// <summary>
    /// These are indexes into SoundManager.sounds.
    /// </summary>
    public int destroy_sound_index = 0;
    public int item_sound_index = 1;
    public int dead_sound_index = 2;

    // While the pill bug is curled the combo time does not run down.
    public bool stop_combo_continueable_time_flag = false;

    /// <summary>
    /// Worked example with base 1.1 = 11/10 and a score of 100. The first kill gives combo 1, bonus
    /// 1/1 and 100 points. The second within combo_time gives 11/10 and 110. The third gives
    /// 121/100 and 121.
    /// </summary>
    public void AddScore(int score)
    {
        // After death, kills add no score, no count and no combo.
        if (is_dead_)
        {
            return;
        }
        ++destroy_count_;
        if (combo_ > 0)
        {
            ++combo_;
            bonus_numerator_ *= base_numerator_;
            bonus_denominator_ *= base_denominator_;
        }
        else
        {
            combo_ = 1;
            bonus_numerator_ = 1;
            bonus_denominator_ = 1;
        }
        // Every kill refills the combo timer to the full combo_time.
        combo_time_left_ = combo_time;
        if (combo_ > max_combo_)
        {
            max_combo_ = combo_;
        }

        // BigInteger division truncates: 100 x 1331 / 1000 gives 133, not 133.1.
        score_panel.AddScore(score * bonus_numerator_ / bonus_denominator_);
        // The combo panel appears only from the second kill in a row.
        if (combo_ >= 2)
        {
            combo_panel.SetCombo(combo_, GetBonusString());
        }
        sound_manager.Play(destroy_sound_index);
    }

    public void IncreaseLifeTime(float seconds)
    {
        // Capped at max_life_time: 29 plus 3 with a cap of 30 gives 30.
        life_time_ = Mathf.Min(life_time_ + seconds, max_life_time);
    }

    /// <summary>
    /// After the life time has run out, it is full again when the count restarts.
    /// </summary>
    public void StartLifeTimeDecrease()
    {
        if (is_dead_)
        {
            return;
        }
        // A life time that reached zero is refilled in full when counting resumes. A count that
        // was only stopped keeps its value.
        if (is_life_time_ran_out_)
        {
            life_time_ = max_life_time;
            is_life_time_ran_out_ = false;
        }
        is_life_time_decreasing_ = true;
    }

    public void StopLifeTimeDecrease()
    {
        is_life_time_decreasing_ = false;
    }

    public void PauseBGM()
    {
        bgm.Pause();
    }

    public void ResumeBGM()
    {
        bgm.UnPause();
    }

    public void GotItem(string item_name)
    {
        sound_manager.Play(item_sound_index);
        start_direction_canvas.ShowTextEffect(item_name_text_index, item_name, true);
        shuchusen.Play(item_name_show_time);
        // The eraser is restarted so the name stays item_name_show_time after the latest item;
        // otherwise an earlier coroutine could erase it too soon.
        StopCoroutine("EraseItemNameProc");
        StartCoroutine("EraseItemNameProc");
    }

    /// <summary>
    /// Only the first call counts; the records are saved here.
    /// </summary>
    public void Dead(CauseOfDie cause)
    {
        // A second call returns here, so records are saved and the panel shown only once.
        if (is_dead_)
        {
            return;
        }
        is_dead_ = true;

        // Death during the countdown stops it before it can start the pill bug and the generator.
        StopCoroutine("StartDirectionProc");
        dangomusi.StopActivityEternally();
        // The generator is stopped only if the countdown already started it.
        if (is_started_)
        {
            warajimushi_generator.StopGenerate();
        }
        StopLifeTimeDecrease();
        // The combo is closed so the combo panel stops.
        if (combo_ > 0)
        {
            EndCombo();
        }
        sound_manager.Play(dead_sound_index);

        // A death before the start counts as 0 seconds survived.
        float survived_time = is_started_ ? Time.time - start_time_ : 0.0f;
        BigInteger score = score_panel.current_score;
        BigInteger saved_high_score = PlayerPrefExtend.GetBigInteger(GameConstant.highScoreSaveKey, 0);
        // A strictly higher score is needed; a tie is not a new record.
        bool is_high_score = score > saved_high_score;
        if (is_high_score)
        {
            PlayerPrefExtend.SetBigInteger(GameConstant.highScoreSaveKey, score);
        }
        // Each best record is written only when this run beats the saved value.
        if (max_combo_ > PlayerPrefExtend.GetULong(GameConstant.maxComboSaveKey, 0))
        {
            PlayerPrefExtend.SetULong(GameConstant.maxComboSaveKey, max_combo_);
        }
        if (destroy_count_ > PlayerPrefs.GetInt(GameConstant.maxDestroyCountSaveKey, 0))
        {
            PlayerPrefs.SetInt(GameConstant.maxDestroyCountSaveKey, destroy_count_);
        }
        if (survived_time > PlayerPrefs.GetFloat(GameConstant.maxSurviveTimeSaveKey, 0f))
        {
            PlayerPrefs.SetFloat(GameConstant.maxSurviveTimeSaveKey, survived_time);
        }
        // Totals always grow: this run's kills and one more dead pill bug are added.
        PlayerPrefs.SetInt(GameConstant.totalDestroyCountSaveKey, PlayerPrefs.GetInt(GameConstant.totalDestroyCountSaveKey, 0) + destroy_count_);
        PlayerPrefs.SetInt(GameConstant.totalDeadDangomusiCountSaveKey, PlayerPrefs.GetInt(GameConstant.totalDeadDangomusiCountSaveKey, 0) + 1);

        // The panel's high score is the new score on a record and the saved one otherwise.
        game_over_panel.Show(
            GetCauseOfDieString(cause),
            is_high_score ? score : saved_high_score,
            score,
            is_high_score,
            max_combo_,
            destroy_count_,
            survived_time);

        StartCoroutine("ReturnToTitleProc");
    }

    void Start()
    {
        // The base is rounded to three decimals and reduced. 1.1 x 1000 rounds to 1100, and
        // gcd(1100, 1000) = 100 gives 11/10. 1.25 gives 1250/1000 and then 5/4.
        base_numerator_ = new BigInteger(System.Math.Round(combo_bonus_base * 1000));
        base_denominator_ = 1000;
        BigInteger gcd = BigInteger.GreatestCommonDivisor(base_numerator_, base_denominator_);
        if (gcd > 1)
        {
            base_numerator_ /= gcd;
            base_denominator_ /= gcd;
        }

        // The life time starts full, but it does not run down until the countdown ends.
        life_time_ = max_life_time;
        score_panel.SetHighScore(PlayerPrefExtend.GetBigInteger(GameConstant.highScoreSaveKey, 0));
        StartCoroutine("StartDirectionProc");
    }

    void Update()
    {
        if (is_life_time_decreasing_)
        {
            // At zero the value is clamped and counting stops. The run-out flag tells
            // StartLifeTimeDecrease to refill it later.
            life_time_ -= Time.deltaTime;
            if (life_time_ <= 0)
            {
                life_time_ = 0;
                is_life_time_decreasing_ = false;
                is_life_time_ran_out_ = true;
                dangomusi.Dangolize();
            }
        }
        // Written every frame with one decimal, as in 寿命:29.5秒.
        life_time_text.text = "寿命:" + life_time_.ToString("0.0") + "秒";

        // The combo timer is paused while stop_combo_continueable_time_flag is set.
        if (combo_ > 0 && !stop_combo_continueable_time_flag)
        {
            combo_time_left_ -= Time.deltaTime;
            if (combo_time_left_ <= 0)
            {
                EndCombo();
            }
        }
    }

    IEnumerator StartDirectionProc()
    {
        // Waits a frame so the other objects have run their Start.
        yield return null;
        start_direction_canvas.ShowBlackPanel();
        // With countdown_seconds 3 this shows 3, 2 and 1 for one second each; zero or less shows
        // no numbers.
        for (int i = countdown_seconds; i > 0; --i)
        {
            start_direction_canvas.ShowTextEffect(countdown_text_index, i.ToString(), true);
            yield return new WaitForSeconds(1.0f);
        }
        start_direction_canvas.CloseBlackPanel();
        start_direction_canvas.ShowTextEffect(countdown_text_index, "スタート！", true);

        // The BGM plays before StartActivity, whose Unround resumes it.
        bgm.Play();
        dangomusi.StartActivity();
        warajimushi_generator.StartGenerate();
        // The generator starts, and first_warajimusi_count lice are spawned at once.
        warajimushi_generator.GenerateWarajimusiImmediately(first_warajimusi_count);
        StartLifeTimeDecrease();
        // start_time_ is set together with is_started_, so Dead measures survival from here.
        start_time_ = Time.time;
        is_started_ = true;

        // "スタート！" stays for one second before it is erased.
        yield return new WaitForSeconds(1.0f);
        start_direction_canvas.EraseTextEffect(countdown_text_index);
    }

    IEnumerator EraseItemNameProc()
    {
        yield return new WaitForSeconds(item_name_show_time);
        start_direction_canvas.EraseTextEffect(item_name_text_index);
    }

    /// <summary>
    /// The loop polls Space once per frame until it is pressed, then loads the title scene.
    /// </summary>
    IEnumerator ReturnToTitleProc()
    {
        // A Space press in the frame of death does not count.
        yield return null;
        while (!Input.GetKeyDown(KeyCode.Space))
        {
            yield return null;
        }
        SceneChanger.ChangeScene("title");
    }

    /// <summary>
    /// The next AddScore starts again at combo 1 with a bonus of 1/1.
    /// </summary>
    void EndCombo()
    {
        combo_panel.StopCombo();
        combo_ = 0;
        combo_time_left_ = 0;
    }

    string GetBonusString()
    {
        // 121/100 gives 121, shown as "1.21". 1331/1000 gives 133, shown as "1.33", since the
        // hundredths are truncated.
        BigInteger hundredfold = bonus_numerator_ * 100 / bonus_denominator_;
        BigInteger integer_part = hundredfold / 100;
        string integer_str = integer_part.ToString();
        if (integer_str.Length >= bonus_exp_notation_digit_count)
        {
            return integer_part.ToExponentNotationStringJP(bonus_exp_notation_significant_figures);
        }
        // The remainder is below 100, so the cast to int is safe and "00" pads it to two digits.
        return integer_str + "." + ((int)(hundredfold % 100)).ToString("00");
    }

    /// <summary>
    /// The default message covers any value the switch does not list.
    /// </summary>
    string GetCauseOfDieString(CauseOfDie cause)
    {
        switch (cause)
        {
            case CauseOfDie.OutOfScreen:
                return "画面の外に出てしまって死んでしまった。";
            case CauseOfDie.Nuge:
                return "脱皮しすぎて死んでしまった。";
            case CauseOfDie.TooRounded:
                return "丸まりすぎて死んでしまった。";
            case CauseOfDie.TooUnrounded:
                return "丸まらなさすぎて死んでしまった。";
            case CauseOfDie.TooDirectionNoChanged:
                return "向きを変えなさすぎて死んでしまった。";
            case CauseOfDie.Hage:
                return "ハゲすぎて死んでしまった。";
            case CauseOfDie.TooFaceRotated:
                return "顔を回しすぎて死んでしまった。";
            case CauseOfDie.TooGunyongunyoned:
                return "ぐにょんぐにょんしすぎて死んでしまった。";
            case CauseOfDie.TooButtonPushed:
                return "ボタンを押しすぎて死んでしまった。";
            case CauseOfDie.TooChangeRoundState:
                return "丸まったり起きたりしすぎて死んでしまった。";
            case CauseOfDie.TooDirectionChanged:
                return "向きを変えすぎて死んでしまった。";
            case CauseOfDie.TooBig:
                return "大きくなりすぎて死んでしまった。";
            case CauseOfDie.TooSmall:
                return "小さくなりすぎて死んでしまった。";
            case CauseOfDie.TooLong:
                return "長くなりすぎて死んでしまった。";
            case CauseOfDie.TooShort:
                return "短くなりすぎて死んでしまった。";
            case CauseOfDie.TooTall:
                return "背が高くなりすぎて死んでしまった。";
            case CauseOfDie.TooFlat:
                return "平たくなりすぎて死んでしまった。";
            case CauseOfDie.TooWide:
                return "太くなりすぎて死んでしまった。";
            case CauseOfDie.TooSlender:
                return "細くなりすぎて死んでしまった。";
            case CauseOfDie.TooFast:
                return "速くなりすぎて死んでしまった。";
            case CauseOfDie.TooSlow:
                return "遅くなりすぎて死んでしまった。";
            case CauseOfDie.Dango:
                return "だんごのまま動けなくなって死んでしまった。";
            default:
                return "死んでしまった。";
        }
    }

    private bool is_started_ = false;
    private bool is_dead_ = false;
    private float start_time_ = 0.0f;
    private float life_time_ = 0.0f;
    private bool is_life_time_decreasing_ = false;
    private bool is_life_time_ran_out_ = false;
    private int destroy_count_ = 0;
    /// <summary>
    /// Combo counts are ulong, which is also the type saved to PlayerPrefExtend for the best combo.
    /// </summary>
    private ulong combo_ = 0;
    private ulong max_combo_ = 0;
    private float combo_time_left_ = 0.0f;
    private BigInteger base_numerator_ = 1;
    private BigInteger base_denominator_ = 1;
    /// <summary>
    /// The bonus fraction is base^(combo - 1), never reduced. After n kills the denominator is
    /// 10^(n-1) for base 11/10, so it is kept as BigInteger.
    /// </summary>
    private BigInteger bonus_numerator_ = 1;
    private BigInteger bonus_denominator_ = 1;
}
