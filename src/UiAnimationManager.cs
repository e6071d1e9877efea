/*
 * Forwards UI events to Animator bool parameters: MouseEnter for hover and on for switches. The
 * two static flags keep each switch's state across all instances; each toggle sends the flipped
 * value to the animator and then stores it, so the flag always matches the last value set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Windows;

public class UiAnimationManager : MonoBehaviour
{
    public static bool ToggleFullscreen_Switch_is_on = false;
    public static bool ToggleAutostart_is_on = false;

    public void MouseEnter(Animator animator)
    {
        animator.SetBool("MouseEnter", true);
    }

    public void MouseExit(Animator animator)
    {
        animator.SetBool("MouseEnter", false);
    }

    public void ToggleFullscren_SwitchOn(Animator animator)
    {
        ToggleSwitchOn(animator, !ToggleFullscreen_Switch_is_on);
        ToggleFullscreen_Switch_is_on = !ToggleFullscreen_Switch_is_on;
    }

    public void ToggleAutostart_SwitchOn(Animator animator)
    {
        ToggleSwitchOn(animator, !ToggleAutostart_is_on);
        ToggleAutostart_is_on = !ToggleAutostart_is_on;
    }

    public static void ToggleSwitchOn(Animator animator, bool set_on)
    {
        animator.SetBool("on", set_on);
    }
}
