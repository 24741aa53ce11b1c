/*
 * Turns a picked-up item into a change on the pill bug. ApplyItemEffect gets the ItemReceiver and
 * acts only when that object has a DangomusiController; any other receiver is ignored. The four
 * axis effects multiply one part of current_scale or max_speed by item_information.effect.
 * Gunyogunyo and RotateFace pass that amount on, and the rest call one method on the pill bug with
 * no amount.
 */
using UnityEngine;

/// <summary>
/// Applies the chosen effect to the pill bug; item_information.effect is its amount or time.
/// </summary>
public class EffectItem : Item
{
    public enum Effect
    {
        Length,
        Width,
        Height,
        Speed,
        Hageru,
        Nugeru,
        Gunyogunyo,
        RotateFace,
        FireBeam,
        Dangolize,
        ChangeFaceAngry,
        SeparateFace,
    }

    public Effect effect = Effect.Length;

    protected override void ApplyItemEffect(ItemReceiver receiver)
    {
        var dangomusi = receiver.GetComponent<DangomusiController>();
        if (dangomusi == null)
        {
            return;
        }
        // The amount is a factor for the axes: 1.5 on Length turns x = 1 into 1.5, and 0.4 then
        // gives 0.6.
        float amount = item_information.effect;
        var scale = dangomusi.current_scale;
        switch (effect)
        {
            case Effect.Length:
                scale.x *= amount;
                dangomusi.current_scale = scale;
                break;
            case Effect.Width:
                scale.y *= amount;
                dangomusi.current_scale = scale;
                break;
            case Effect.Height:
                scale.z *= amount;
                dangomusi.current_scale = scale;
                break;
            case Effect.Speed:
                dangomusi.max_speed *= amount;
                break;
            case Effect.Hageru:
                dangomusi.Hageru();
                break;
            case Effect.Nugeru:
                dangomusi.Nugeru();
                break;
            case Effect.Gunyogunyo:
                dangomusi.Gunyogunyo(amount);
                break;
            case Effect.RotateFace:
                dangomusi.RotateFace(amount);
                break;
            case Effect.FireBeam:
                dangomusi.FireBeam();
                break;
            case Effect.Dangolize:
                dangomusi.Dangolize();
                break;
            case Effect.ChangeFaceAngry:
                dangomusi.ChangeFaceAngry();
                break;
            case Effect.SeparateFace:
                dangomusi.SeparateFace();
                break;
            default:
                break;
        }
    }
}
