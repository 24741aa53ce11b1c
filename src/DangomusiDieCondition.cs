/*
 * Declares an event signature that passes a found GameObject, and a serializable struct of limits.
 * The struct holds paired max_ and min_ bounds for length, width, height and speed, plus counts
 * and durations. It only stores these values and does no checking itself.
 */
using UnityEngine;

public delegate void FindDangomusiEventHandler(GameObject dangomusi);


[System.Serializable]
public struct DangomusiDieCondition
{
    /// <summary>
    /// Being a const, this value belongs to the type rather than to each instance and is not
    /// serialized with the fields below.
    /// </summary>
    public const int button_hit_frequency_limit = 16;

    public float max_length;
    public float max_width;
    public float max_height;
    public float max_speed;
    public float min_length;
    public float min_width;
    public float min_height;
    public float min_speed;
    public int hage_limit;
    public int nuge_limit;

    //だんご状態での回転の方向が変わる数の上限
    public int rotate_face_limit;

    //立て続けに立ったりうなったりされると死ぬ条件の抜け道
    public int guyongunyon_limit;

    //だんご状態を保持できる長さ
    public float round_state_time_limit;

    //丸まったり起きたりする機能の頻度の上限
    public float round_unround_frequency_limit;

    //非だんご状態を保持できる長さ
    public float nonround_state_time_limit;

    //方向転換の期間の下限
    public float direction_nochange_time_limit;

    //わらじむしに検知されてる時の方向転換の頻度の上限
    public float change_direction_frequency_limit;

    //カメラの動きが設定した速度の上限を超えるか
    public float change_camera_frequency_limit;

}
