/*
 * Drives the player creature: it reads keyboard input each frame, steers and moves the
 * Rigidbody2D, and switches between the running, rounded and dango bodies. PlayerControll turns
 * the heading and calls Round or Unround, and FixedUpdate then sets the velocity from the heading
 * and the running flag. StartActivity must be called to leave the starting idle state. It also
 * starts DetectDie, a coroutine that checks time limits, counters, press rates, body scale and
 * speed, and calls MainModeController.Dead on the first breach it finds. Items and destroyed
 * objects arrive through ItemReceiver and Destroyer, and effects arrive through public methods
 * such as Gunyogunyo, Nugeru and Dangolize.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(ItemReceiver))]
public class DangomusiController : MonoBehaviour
{
    /// <summary>
    /// Idol is the state until StartActivity runs, and PlayerControll handles input only in Normal
    /// and Round.
    /// </summary>
    private enum State
    {
        Normal,
        Round,
        Dango,
        Idol,
    }

    // UI系のフィールドはprivateにしない
    public ItemEffect item_effect;
    public Beam beam;
    public GameObject face = null;
    public GameObject normal_body = null;
    public GameObject round_body = null;
    public GameObject dango_body = null;
    public ParticleSystem sunabokori = null;
    public AudioSource run_sound = null;
    public GameObject kara_prefab = null;
    public Material nokara_material = null;

    private Rigidbody2D my_rigidbody_ = null;

    public bool is_rounded
    {
        get { return is_rounded_; }
    }
    /// <summary>
    /// This is true while rounded and also in the idle state, and DetectDie uses it to choose
    /// between the rounded and unrounded time limits.
    /// </summary>
    private bool is_rounded_ = false;

    /// <summary>
    /// This is the logical body scale used by the shape checks. It reaches transform.localScale
    /// only while scale_synchronise_flag is on, so the wobble and dango effects can change the
    /// visible scale without losing this value.
    /// </summary>
    public Vector3 current_scale
    {
        get { return current_scale_; }
        set
        {
            current_scale_ = value;
            if (scale_synchronise_flag)
            {
                transform.localScale = current_scale_;
            }
        }
    }
    /// <summary>
    /// The heading in degrees. Setting it also rotates the transform about z and keeps the x and y
    /// Euler angles.
    /// </summary>
    private double current_dir_deg
    {
        get { return current_dir_deg_; }
        set
        {
            current_dir_deg_ = value;
            var euler = transform.localRotation.eulerAngles;
            transform.localRotation = Quaternion.Euler(euler.x, euler.y, (float)value);
        }
    }

    /// <summary>
    /// Degrees per second that the heading turns toward the input direction.
    /// </summary>
    public double rotate_power = 1.0;
    public float default_speed = 1.0f;
    public float face_rotate_velocity = 10.0f;
    public float gunyon_power = 1.0f;
    /// <summary>
    /// Length in seconds of each window over which DetectDie measures press rates.
    /// </summary>
    public float measure_button_hit_frequency_interval_ = 2.0f;
    /// <summary>
    /// Seconds the dango state lasts before it ends the game, unless enough presses are made first.
    /// </summary>
    public float dangolize_die_moratorium = 5.0f;
    public int recover_from_dango_button_hit_count = 70;
    /// <summary>
    /// Fraction per second of the gap between 1 and each die limit that RecoverBodyStatus closes
    /// while rounded.
    /// </summary>
    public float body_recover_rate_per_second = 0.1f;

    public DangomusiDieCondition die_condition = new DangomusiDieCondition();

    public float max_speed
    {
        get { return max_speed_; }
        set { max_speed_ = value; }
    }
    private bool scale_synchronise_flag
    {
        get { return scale_synchronise_flag_; }
        set
        {
            scale_synchronise_flag_ = value;
            // Turning the flag on reapplies the stored scale to the transform at once, so changes
            // made while it was off show up immediately.
            if (scale_synchronise_flag_)
            {
                current_scale = current_scale_;
            }
        }
    }
    public void ChangeFaceAngry()
    {
        face.GetComponent<Animator>().SetBool("Angry", true);
        // is_angry_ is kept so that ResumeFaceAnimator can restore the flag after Unround.
        is_angry_ = true;
    }
    /// <summary>
    /// Items are refused while the beam fires. Each call adds a handler to OnBeamFinished that
    /// removes itself when it runs.
    /// </summary>
    public void FireBeam()
    {
        GetComponent<ItemReceiver>().reject_item = true;
        // It is declared as null first so the lambda can refer to itself when it unsubscribes.
        VoidEventHandler on_beam_finished = null;
        on_beam_finished = () =>
        {
            GetComponent<ItemReceiver>().reject_item = false;
            beam.OnBeamFinished -= on_beam_finished;
        };
        beam.OnBeamFinished += on_beam_finished;
        beam.Fire();
    }
    public void SeparateFace()
    {
        face.transform.parent = null;
    }
    // gunyogunyoしているとき以外gunyogunyoをすると重なってぶっ壊れる
    public void Gunyogunyo(float t)
    {
        // The counter rises on every call, even when a wobble is already running and the call
        // starts nothing, so repeated calls still count toward the die limit.
        ++gunyon_count_;
        if (!is_gunyoning_)
        {
            StopCoroutine("GunyogunyoProc");
            StartCoroutine("GunyogunyoProc", t);
        }
    }
    public void RotateFace(float t)
    {
        // Restarting the coroutine makes the spin last t seconds from the latest call, while each
        // call adds to the count that DetectDie checks.
        ++face_rotate_count_;
        StopCoroutine("RotateFaceProc");
        StartCoroutine("RotateFaceProc", t);
    }
    public void Nugeru()
    {
        // Leaves a shell copy behind at the current pose and scale before the body scale is reset
        // to 1.
        var kara_instance = (GameObject)Instantiate(kara_prefab, transform.position, transform.rotation);
        kara_instance.transform.localScale = transform.localScale;

        ResetBodyStatus();

        ++nuge_count_;
        // This fires only once the count exceeds the limit: with a limit of 3, the fourth call
        // moves the body material onto the shell, gives both bodies nokara_material and ends the
        // game.
        if (nuge_count_ > die_condition.nuge_limit)
        {
            var body = normal_body.GetComponentInChildren<Renderer>();
            kara_instance.GetComponentInChildren<Renderer>().material = body.material;
            body.material = nokara_material;
            round_body.GetComponentInChildren<Renderer>().material = nokara_material;
            main_mode_controller_.Dead(MainModeController.CauseOfDie.Nuge);
        }
    }
    public void Hageru()
    {
        // This method only counts and sets the animator flag; DetectDie ends the game once the
        // count exceeds hage_limit.
        ++hage_count_;

        // hageのAnimationはclipが一本しかない。正直簡単なんだが、方向転換に応じて目を動かしたい。
        face.GetComponent<Animator>().SetBool("Hage", true);
    }

    public void Dangolize()
    {
        StartCoroutine("DangolizeProc");
    }

    public void StartActivity()
    {
        // Counters and both timestamps are reset so DetectDie's limits start from now rather than
        // from load time.
        ResetButtonHitCount();
        last_change_direction_time_ = Time.time;
        last_change_round_state_time_ = Time.time;
        StartCoroutine("DetectDie");
        Unround();
    }

    public void StopActivityEternally()
    {
        GetComponent<ItemReceiver>().reject_item = true;
        GetComponent<Destroyer>().no_destroy = true;

        // The coroutines are stopped by name, and disabling the component stops Update and
        // FixedUpdate; OnRounded is then raised as it is when the body rounds.
        StopCoroutine("DangolizeProc");
        StopCoroutine("DetectDie");

        is_running_ = false;
        this.enabled = false;
        sunabokori.Stop();
        run_sound.Stop();
        face.GetComponent<Animator>().SetBool("Dead", true);
        if (OnRounded != null)
        {
            OnRounded();
        }
    }

    private void Awake()
    {
        my_rigidbody_ = GetComponent<Rigidbody2D>();

        GetComponent<ItemReceiver>().OnItemReceived += OnItemReceived;
        // newもFindObjectOfTypeも削除コストを上げて、更なるリスクを生む気がする
        main_mode_controller_ = FindObjectOfType<MainModeController>();

        // Objects this creature destroys are reported here, so their score and life-time bonuses
        // reach MainModeController.
        Utility.GetComponentInAll<Destroyer>(gameObject).OnSomethingDestroyed += OnSomethigDestroyed;

        // Round, Unround, Idol and DangolizeProc call Switch with these keys.
        body_selector_.Add("Normal", normal_body);
        body_selector_.Add("Round", round_body);
        body_selector_.Add("Dango", dango_body);

        // Speed starts at default_speed, and the speed checks in DetectDie divide max_speed by
        // default_speed.
        max_speed = default_speed;

        // The backing field is set directly, so the transform rotation is left as placed.
        current_dir_deg_ = transform.eulerAngles.z;
    }

    // Use this for initialization
    void Start()
    {
        Idol(); // Start()ないとinspectorで設定したscale値になる
    }

    // Update is called once per frame
    void Update()
    {
        PlayerControll();
    }

    private void FixedUpdate()
    {
        // The velocity points along the heading: at 90 degrees with max_speed 2 it is (0, 2). It
        // is zero whenever is_running_ is false.
        float current_dir_rad = (float)current_dir_deg_ * Mathf.Deg2Rad;
        float current_speed = is_running_ ? max_speed : 0.0f;
        my_rigidbody_.velocity = new Vector2(Mathf.Cos(current_dir_rad), Mathf.Sin(current_dir_rad)) * current_speed;

        // FixedUpdate()でやることが無くなったのでこの関数を削除したくなったが、なぜか描画が止まるのでAngularVelocityを変更。
        // VelocityやaddForceの値を設定しているので結果的に回転しない。回転値を外部から与えないので、ずっと0は理にかなっている。
        my_rigidbody_.angularVelocity = 0;
    }

    private void PlayerControll()
    {
        // Every key press counts toward the overall press rate, and arrow keys also count toward
        // the direction rate.
        if (Input.anyKeyDown)
        {
            ++some_button_hit_count_;
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            ++direction_button_hit_count_;
        }
        switch (state_)
        {
            case State.Normal:

                ChangeDirectionProc();

                if (Input.GetKeyDown(KeyCode.Z))
                {
                    // Pressing Z rounds the body and releasing it unrounds it; both reset the
                    // round timer that DetectDie checks.
                    last_change_round_state_time_ = Time.time;
                    ++round_button_hit_count_;
                    Round();
                }
                break;

            case State.Round:
                ChangeDirectionProc();
                // The scale drifts back toward 1 only while rounded.
                RecoverBodyStatus();

                if (Input.GetKeyUp(KeyCode.Z))
                {
                    last_change_round_state_time_ = Time.time;
                    Unround();
                }
                break;

            case State.Dango:
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Turns the heading toward the Horizontal and Vertical axes by at most rotate_power times
    /// deltaTime per frame, taking the shorter way round.
    /// </summary>
    private void ChangeDirectionProc()
    {
        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");
        bool no_input = horizontal == 0 && vertical == 0;
        // Atan2 gives -180 to 180 degrees; for example, left plus down gives -135.
        float next_dir_deg = no_input ? 0.0f : Mathf.Atan2(vertical, horizontal) * Mathf.Rad2Deg;
        if (!no_input)
        {
            double present_dir_deg = current_dir_deg;
            double dir_difference = next_dir_deg - present_dir_deg;

            // Wraps the gap into 0 to 360 and then into -180 to 180. With heading 170 and target
            // -170, -340 becomes 20, so it turns +20 degrees instead of -340.
            while (dir_difference < 0)
            {
                dir_difference += 360;
            }
            dir_difference = dir_difference % 360; // 多分差は0以上360未満になっているはず
            if (dir_difference >= 180)
            {
                dir_difference -= 360;
            }

            bool rotates_right = dir_difference > 0;
            double adjustment_roll = rotate_power * (rotates_right ? 1 : -1) * Time.deltaTime;
            // Snaps to the target when within one step, so the heading does not overshoot and
            // swing back.
            if (System.Math.Abs(dir_difference) <= System.Math.Abs(adjustment_roll))
            {
                current_dir_deg = next_dir_deg;
            }
            else
            {
                current_dir_deg += adjustment_roll;
            }

            // Any non-zero input resets the direction timer, even when the heading already matches
            // the target.
            last_change_direction_time_ = Time.time;
        }
    }

    private void Round()
    {
        // While rounded the creature stops, refuses items and has its Destroyer switched off.
        // Unround undoes the BGM pause and the combo timer stop.
        body_selector_.Switch("Round");

        main_mode_controller_.PauseBGM();
        sunabokori.Stop();
        run_sound.Stop();
        GetComponent<ItemReceiver>().reject_item = true;
        GetComponent<Destroyer>().no_destroy = true;

        round_body.GetComponent<AudioSource>().Play();
        is_running_ = false;
        is_rounded_ = true;
        scale_synchronise_flag = true;
        main_mode_controller_.stop_combo_continueable_time_flag = true;
        if (OnRounded != null)
        {
            OnRounded();
        }
        state_ = State.Round;
    }

    private void Unround()
    {
        body_selector_.Switch("Normal");

        main_mode_controller_.ResumeBGM();
        sunabokori.Play();
        run_sound.Play();
        GetComponent<ItemReceiver>().reject_item = false;
        GetComponent<Destroyer>().no_destroy = false;

        normal_body.GetComponent<AudioSource>().Play();
        is_running_ = true;
        is_rounded_ = false;
        scale_synchronise_flag = true;
        if (OnUnrounded != null)
        {
            OnUnrounded();
        }
        // Restores the Angry and Hage flags on the face animator.
        ResumeFaceAnimator();
        main_mode_controller_.stop_combo_continueable_time_flag = false;
        state_ = State.Normal;
    }

    private void Idol()
    {
        // The starting pose before StartActivity: stopped, Normal body shown, items refused and
        // the Destroyer off. is_rounded_ is true here even though the Normal body is shown.
        body_selector_.Switch("Normal");

        sunabokori.Stop();
        run_sound.Stop();
        GetComponent<ItemReceiver>().reject_item = true;
        GetComponent<Destroyer>().no_destroy = true;

        is_running_ = false;
        is_rounded_ = true;
        scale_synchronise_flag = true;
        if (OnUnrounded != null)
        {
            OnUnrounded();
        }
        state_ = State.Idol;
    }

    private void OnItemReceived(ItemInformation item_information)
    {
        main_mode_controller_.GotItem(item_information.item_name);
    }

    private System.Collections.IEnumerator DetectDie()
    {
        // One pass of the loop spans four frames: time limits and counters first, then press
        // rates, then body shape, then speed. Each death cause calls Dead and ends the coroutine,
        // so it reports at most one cause.
        float last_button_count_reset_time = Time.time;
        while (true)
        {
            if (is_rounded)
            {
                // last_change_round_state_time_ is reset on each Z press or release, so staying in
                // either state too long ends the game.
                if (Time.time - last_change_round_state_time_ >= die_condition.round_state_time_limit)
                {
                    main_mode_controller_.Dead(MainModeController.CauseOfDie.TooRounded);
                    yield break;
                }
            }
            else
            {
                if (Time.time - last_change_round_state_time_ >= die_condition.nonround_state_time_limit)
                {
                    main_mode_controller_.Dead(MainModeController.CauseOfDie.TooUnrounded);
                    yield break;
                }
            }
            // Any direction input refreshes last_change_direction_time_.
            if (Time.time - last_change_direction_time_ >= die_condition.direction_nochange_time_limit)
            {
                main_mode_controller_.Dead(MainModeController.CauseOfDie.TooDirectionNoChanged);
                yield break;
            }
            if (hage_count_ > die_condition.hage_limit)
            {
                main_mode_controller_.Dead(MainModeController.CauseOfDie.Hage);
                yield break;
            }
            if (face_rotate_count_ > die_condition.rotate_face_limit)
            {
                main_mode_controller_.Dead(MainModeController.CauseOfDie.TooFaceRotated);
                yield break;
            }
            if (gunyon_count_ > die_condition.guyongunyon_limit)
            {
                main_mode_controller_.Dead(MainModeController.CauseOfDie.TooGunyongunyoned);
                yield break;
            }
            yield return null; // ここから、ボタンを押す頻度を計測していく。

            // Rates are presses per second over at least measure_button_hit_frequency_interval_
            // seconds; for example, 12 presses in 2.0 seconds gives 6.
            float measure_time = Time.time - last_button_count_reset_time;
            if (measure_time >= measure_button_hit_frequency_interval_)
            {
                if (some_button_hit_count_ / measure_time > DangomusiDieCondition.button_hit_frequency_limit)
                {
                    main_mode_controller_.Dead(MainModeController.CauseOfDie.TooButtonPushed);
                    yield break;
                }
                // Each counter is cleared only after its own check passes, and the window restarts
                // once all three have passed.
                some_button_hit_count_ = 0;

                if (round_button_hit_count_ / measure_time > die_condition.round_unround_frequency_limit)
                {
                    main_mode_controller_.Dead(MainModeController.CauseOfDie.TooChangeRoundState);
                    yield break;
                }
                round_button_hit_count_ = 0;

                if (direction_button_hit_count_ / measure_time > die_condition.change_direction_frequency_limit)
                {
                    main_mode_controller_.Dead(MainModeController.CauseOfDie.TooDirectionChanged);
                    yield break;
                }
                direction_button_hit_count_ = 0;

                last_button_count_reset_time = Time.time;
            }
            yield return null;

            // The bits are 1 long (x), 2 short, 8 tall (z), 4 flat, 16 wide (y) and 32 slender.
            // Each axis sets at most one bit, because the too-big and too-small tests are
            // exclusive.
            uint body_condition = 0;

            if (current_scale.x > die_condition.max_length)
            {
                body_condition |= 1;
            }
            else if (current_scale.x < die_condition.min_length)
            {
                body_condition |= 2;
            }
            if (current_scale.z > die_condition.max_height)
            {
                body_condition |= 8;
            }
            else if (current_scale.z < die_condition.min_height)
            {
                body_condition |= 4;
            }
            if (current_scale.y > die_condition.max_width)
            {
                body_condition |= 16;
            }
            else if (current_scale.y < die_condition.min_width)
            {
                body_condition |= 32;
            }

            switch (body_condition)
            {
                case 0:
                    break;
                // Two or three oversize axes mean TooBig: 9 is long and tall, 17 is long and wide,
                // 24 is tall and wide, and 25 is all three.
                case 9:
                case 17:
                case 24:
                case 25:
                    main_mode_controller_.Dead(MainModeController.CauseOfDie.TooBig);
                    yield break;
                // Two or three undersize axes mean TooSmall: 6 is short and flat, 34 is short and
                // slender, 36 is flat and slender, and 38 is all three.
                case 6:
                case 34:
                case 36:
                case 38:
                    main_mode_controller_.Dead(MainModeController.CauseOfDie.TooSmall);
                    yield break;
                case 1:
                    main_mode_controller_.Dead(MainModeController.CauseOfDie.TooLong);
                    yield break;
                case 2:
                    main_mode_controller_.Dead(MainModeController.CauseOfDie.TooShort);
                    yield break;
                case 8:
                    main_mode_controller_.Dead(MainModeController.CauseOfDie.TooTall);
                    yield break;
                case 4:
                    main_mode_controller_.Dead(MainModeController.CauseOfDie.TooFlat);
                    yield break;
                case 16:
                    main_mode_controller_.Dead(MainModeController.CauseOfDie.TooWide);
                    yield break;
                case 32:
                    main_mode_controller_.Dead(MainModeController.CauseOfDie.TooSlender);
                    yield break;
                // Mixed cases such as 5 (long and flat) log an error and let the loop continue.
                default:
                    Debug.LogError("体の形状判定が異常");
                    break;
            }

            yield return null;

            // The limits are ratios to the starting speed: default_speed 1 and max_speed 2.5 give
            // 2.5.
            if (max_speed / default_speed > die_condition.max_speed)
            {
                main_mode_controller_.Dead(MainModeController.CauseOfDie.TooFast);
                yield break;
            }
            if (max_speed / default_speed < die_condition.min_speed)
            {
                main_mode_controller_.Dead(MainModeController.CauseOfDie.TooSlow);
                yield break;
            }

            yield return null;
        }
    }

    private System.Collections.IEnumerator RotateFaceProc(float t)
    {
        float st = Time.time;
        while (Time.time - st < t)
        {
            face.transform.Rotate(0, 0, face_rotate_velocity * Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Wobbles the visible scale for t seconds. Each axis follows a sine a third of a turn apart
    /// from the next, advancing 0.2 radians per frame, scaled by current_scale and gunyon_power and
    /// offset by 1.
    /// </summary>
    private System.Collections.IEnumerator GunyogunyoProc(float t)
    {
        float st = Time.time;
        float ctr = 0;
        is_gunyoning_ = true;
        // Turning sync off stops current_scale changes from overwriting the wobble; at the end,
        // current_scale is written back to the transform.
        scale_synchronise_flag = false;
        while (Time.time - st < t)
        {
            var ns = new Vector3();
            const float shift = Mathf.PI * 2 / 3;
            float rad = ctr / 5;
            // At frame 0 with power 1 and scale 1, this gives x = 1, y ≈ 1.87 and z ≈ 0.13.
            ns.x = current_scale.x * Mathf.Sin(rad) * gunyon_power + 1;
            ns.y = current_scale.y * Mathf.Sin(rad + shift) * gunyon_power + 1;
            ns.z = current_scale.z * Mathf.Sin(rad + shift * 2) * gunyon_power + 1;
            // Values within 0.01 of zero become 0.01, so no axis collapses to zero; larger
            // negative values are kept.
            if (Mathf.Abs(ns.x) < 0.01f)
            {
                ns.x = 0.01f;
            }
            if (Mathf.Abs(ns.y) < 0.01f)
            {
                ns.y = 0.01f;
            }
            if (Mathf.Abs(ns.z) < 0.01f)
            {
                ns.z = 0.01f;
            }
            transform.localScale = ns;
            ++ctr;
            yield return null;
        }
        transform.localScale = current_scale;
        is_gunyoning_ = false;
        scale_synchronise_flag = true;
    }

    private System.Collections.IEnumerator DangolizeProc()
    {
        // Rolls into a dango for dangolize_die_moratorium seconds.
        // recover_from_dango_button_hit_count key presses within that time bring it back to
        // Normal; otherwise the game ends.
        body_selector_.Switch("Dango");

        sunabokori.Stop();
        run_sound.Stop();
        is_running_ = false;
        state_ = State.Dango;
        scale_synchronise_flag = false;
        // The visible scale is forced to 1, while current_scale is kept for recovery.
        transform.localScale = new Vector3(1, 1, 1);
        if (OnRounded != null)
        {
            OnRounded();
        }

        // Life time stops draining during the dango and resumes only on recovery.
        main_mode_controller_.StopLifeTimeDecrease();
        int button_push_count = 0;
        float et = Time.time + dangolize_die_moratorium;
        while (et >= Time.time)
        {
            ResetButtonHitCount(); // dangoの時ボタンの計測をしない
            if (Input.anyKeyDown)
            {
                // Presses shake the body right and then left by 0.2, so after an even number of
                // presses it is back where it began.
                if (button_push_count % 2 == 0)
                {
                    transform.localPosition += new Vector3(0.2f, 0, 0);
                }
                else
                {
                    transform.localPosition += new Vector3(-0.2f, 0, 0);
                }
                ++button_push_count;
            }
            if (button_push_count >= recover_from_dango_button_hit_count)
            {
                // Sync is turned on before Unround so the stored scale reappears.
                scale_synchronise_flag = true;
                Unround();
                main_mode_controller_.StartLifeTimeDecrease();
                yield break;
            }
            yield return null;
        }
        main_mode_controller_.Dead(MainModeController.CauseOfDie.Dango);
    }

    private void OnSomethigDestroyed(GameObject game_object)
    {
        // Score and extra life time are taken from components on the destroyed object when
        // present; either one may be missing.
        var score_holder = game_object.GetComponent<ScoreHolder>();
        if (score_holder != null)
        {
            main_mode_controller_.AddScore(score_holder.score);
        };
        var life_time_extendeder = game_object.GetComponent<LifeTimeExtendeder>();
        if (life_time_extendeder != null)
        {
            main_mode_controller_.IncreaseLifeTime(life_time_extendeder.extend_life_time);
        }
    }

    private void ResetButtonHitCount()
    {
        some_button_hit_count_ = 0;
        round_button_hit_count_ = 0;
        direction_button_hit_count_ = 0;
    }

    private void RecoverBodyStatus()
    {
        // Moves each axis toward 1 by a step sized to the gap between 1 and that axis's limit.
        // With max_length 2, rate 0.1 and deltaTime 0.02 the step is 0.002, so a length of 2
        // returns to 1 in 10 seconds. Within one step, the axis snaps to 1.
        var present_scale = current_scale;
        float diff = 0;
        if (present_scale.x > 1)
        {
            diff = (die_condition.max_length - 1) * body_recover_rate_per_second * Time.deltaTime;
            present_scale.x = (present_scale.x - 1) <= diff ? 1 : present_scale.x - diff;
        }
        else
        {
            diff = (1 - die_condition.min_length) * body_recover_rate_per_second * Time.deltaTime;
            present_scale.x = (1 - present_scale.x) <= diff ? 1 : present_scale.x + diff;
        }

        if (present_scale.z > 1)
        {
            diff = (die_condition.max_height - 1) * body_recover_rate_per_second * Time.deltaTime;
            present_scale.z = (present_scale.z - 1) <= diff ? 1 : present_scale.z - diff;
        }
        else
        {
            diff = (1 - die_condition.min_height) * body_recover_rate_per_second * Time.deltaTime;
            present_scale.z = (1 - present_scale.z) <= diff ? 1 : present_scale.z + diff;
        }

        if (present_scale.y > 1)
        {
            diff = (die_condition.max_width - 1) * body_recover_rate_per_second * Time.deltaTime;
            present_scale.y = (present_scale.y - 1) <= diff ? 1 : present_scale.y - diff;
        }
        else
        {
            diff = (1 - die_condition.min_width) * body_recover_rate_per_second * Time.deltaTime;
            present_scale.y = (1 - present_scale.y) <= diff ? 1 : present_scale.y + diff;
        }

        current_scale = present_scale;
    }

    private void ResetBodyStatus()
    {
        current_scale = new Vector3(1, 1, 1);
    }

    private void ResumeFaceAnimator()
    {
        var animator = face.GetComponent<Animator>();
        animator.SetBool("Angry", is_angry_);
        animator.SetBool("Hage", hage_count_ > 0);
    }

    private bool is_running_ = false;
    private MainModeController main_mode_controller_ = null;
    private double current_dir_deg_ = 0.0;
    private float max_speed_ = 0.0f;
    private float last_warajimusi_destroy_time_ = 0.0f;
    private bool is_gunyoning_ = false;
    private bool is_angry_ = false;
    /// <summary>
    /// DetectDie reads these timestamps; direction input and Z presses refresh them.
    /// </summary>
    private float last_change_direction_time_ = 0.0f;
    private float last_change_round_state_time_ = 0.0f;
    private State state_ = State.Idol;
    private int hage_count_ = 0;
    private int nuge_count_ = 0;
    private int face_rotate_count_ = 0;
    private int gunyon_count_ = 0;
    /// <summary>
    /// Press counters for the current DetectDie window, cleared there and by ResetButtonHitCount.
    /// </summary>
    private int round_button_hit_count_ = 0;
    private int direction_button_hit_count_ = 0;
    private int some_button_hit_count_ = 0;
    private bool scale_synchronise_flag_ = true;

    private GameObjectSelector<string> body_selector_ = new GameObjectSelector<string>();
    private Vector3 current_scale_ = new Vector3(1, 1, 1);

    /// <summary>
    /// OnRounded is raised on entering Round, Dango and the stopped state; OnUnrounded is raised by
    /// Unround and Idol.
    /// </summary>
    public event VoidEventHandler OnRounded;
    public event VoidEventHandler OnUnrounded;
}
