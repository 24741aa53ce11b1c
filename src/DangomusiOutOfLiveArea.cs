/*
 * Ends the game with the OutOfScreen cause when this object leaves the live area.
 */
using UnityEngine;

public class DangomusiOutOfLiveArea : OutOfLiveAreaDetecter
{
    public override void OutOfLiveArea(GameObject live_area)
    {
        MainModeController main_mode_controller = FindObjectOfType<MainModeController>();
        main_mode_controller.Dead(MainModeController.CauseOfDie.OutOfScreen);
    }
};
