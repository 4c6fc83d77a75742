/*
 * Runs a repeating five-step reward countdown whose state is static, shared by every instance and
 * kept across scenes. Each DoStart, including the one in Awake, moves to the next step and
 * restarts the countdown. Update then ticks it down in whole seconds until it reaches zero. IsEnd
 * reports a finished countdown once the player reaches unlockLevel, and GetResource gives the
 * current step's reward.
 */
using UnityEngine;

public class CountdownTimer : MonoBehaviour
{
    /// <summary>
    /// Countdown lengths in seconds, which are 1.5, 3.5, 7.5, 13.5 and 20 minutes.
    /// </summary>
    private const int TIME_STEP1 = 90;
    private const int TIME_STEP2 = 210;
    private const int TIME_STEP3 = 450;
    private const int TIME_STEP4 = 810;
    private const int TIME_STEP5 = 1200;

    private static float timer;
    private static bool isStart;
    private static bool isCompleted;
    private static int step;
    private static float frame;

    public static int unlockLevel = 5;
    private static CountdownTimer instance;

    void Awake(){
        // The scene loaded again brings a second copy; only the first is kept.
        if (instance != null){
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        DoStart();
    }

    void Update(){
        if (isStart){
            frame += Time.deltaTime;
            // Only whole seconds are taken off, and any time past one second in the frame that
            // crosses the mark is dropped.
            if (frame >= 1.0f) {
                frame = 0.0f;
                timer -= 1.0f;
            }
            if (timer <= 0.0f){
                timer = 0.0f;
                isStart = false;
                isCompleted = true;
            }
        }
    }

    /// <summary>
    /// Step runs from 1 to 5 and wraps, since 5 goes to 6 and is reset to 1. A new countdown begins
    /// only when DoStart is called again.
    /// </summary>
    public static void DoStart() {
        step++;
        if (step >= 6){
            step = 1;
        }
        frame = 0.0f;
        isStart = true;
        isCompleted = false;
        switch (step){
            case 1:
                timer = TIME_STEP1;
                break;
            case 2:
                timer = TIME_STEP2;
                break;
            case 3:
                timer = TIME_STEP3;
                break;
            case 4:
                timer = TIME_STEP4;
                break;
            case 5:
                timer = TIME_STEP5;
                break;
        }
    }

    public static bool IsEnd() {
        return isCompleted && GameSetting.GetInstance().playerConfiguration.GetLevel() >= unlockLevel;
    }

    public static int StepNum(){
        return step;
    }

    public static float GetTime(){
        return timer;
    }

    public static Resource GetResource(){
        switch (step){
            case 1:
                return new Resource(0,200);
            case 2:
                return new Resource(1,200);
            case 3:
                return new Resource(1,800);
            case 4:
                return new Resource(2,1500);
            case 5:
                return new Resource(5,3000);
        }
        // Reached only when step is outside 1 to 5, such as 0 before any DoStart; the step-5
        // reward is returned.
        Debug.Log("Step:" + step);
        return new Resource(5,3000);
    }
}
