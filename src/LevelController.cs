/*
 * Keeps a back stack of scene names for navigation, shared through one lazily created instance.
 * Every load moves the target scene to the top of the stack, and backLastLevel pops the top and
 * loads the one below it. Some loads go through the "loading" scene, handing the target to
 * LoadingScenLogic. The clear variants reset the history first. The static nextMission passes a
 * mission to the next scene exactly once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class LevelController {

    private static LevelController levelController = null;

    public object transmitObject;
    private static StaticMissionContent.Mission _nextMission;

    /// <summary>
    /// Reading nextMission returns the stored mission and clears it, so a second read gets null
    /// until it is set again.
    /// </summary>
    public static StaticMissionContent.Mission nextMission
    {
        get
        {
            StaticMissionContent.Mission ret = _nextMission;
            _nextMission = null;
            return ret;
        }
        set
        {
            _nextMission = value;
        }
    }

    private List<string> levelStack;

    /// <summary>
    /// "Equip" sits at the bottom of a new stack, so going back ends there.
    /// </summary>
    public LevelController()
    {
        levelStack = new List<string>();
        levelStack.Add("Equip");
    }
    
    /// <summary>
    /// The instance is made on first call, and every caller then shares the same stack.
    /// </summary>
    public static LevelController GetInstance()
    {
        if (levelController == null)
        {
            levelController = new LevelController();
        }

        return levelController;
    }

    public AsyncOperation loadLevelAsync(String level)
    {

        // JalranoShop and JalranoWeapon replace each other, so [Equip, JalranoShop] becomes
        // [Equip, JalranoWeapon], and going back skips the other one.
        if (level == "JalranoShop")
        {
            levelStack.Remove("JalranoWeapon");
        }
        if (level == "JalranoWeapon")
        {
            levelStack.Remove("JalranoShop");
        }


        // Removing before adding moves a scene already in the stack to the top instead of adding a
        // copy, so loading A turns [Equip, A, B] into [Equip, B, A].
        levelStack.Remove(level);
        levelStack.Add(level);

     

        AsyncOperation async = Application.LoadLevelAsync(level);
        async.allowSceneActivation = true;
        return async;        
    }


    public void loadLevel(String level)
    {

        Debug.Log("loadLevel:" + level);
        

        if (level == "JalranoShop")
        {
            levelStack.Remove("JalranoWeapon");
        }
        if (level == "JalranoWeapon")
        {
            levelStack.Remove("JalranoShop");
        }

        levelStack.Remove(level);
        levelStack.Add(level);
        Application.LoadLevel(level);
    }

    public void loadLevelWithLoadingScen(String level)
    {

        if (level == "JalranoShop")
        {
            levelStack.Remove("JalranoWeapon");
        }
        if (level == "JalranoWeapon")
        {
            levelStack.Remove("JalranoShop");
        }

        levelStack.Remove(level);
        levelStack.Add(level);

        // The loading scene reads this name to know which scene to load next.
        LoadingScenLogic.levelName = level;
        Application.LoadLevel("loading");
    }

    public void loadLevelWithClearStack(String level)
    {
        // The history is reset to just "Equip", and loadLevel then pushes the target on top.
        levelStack.Clear();
        levelStack.Add("Equip");

        loadLevel(level);
    }

    public void loadLevelWithClearAndLoadingScen(String level)
    {
        // Unlike loadLevelWithClearStack, "Equip" is not kept, so the stack becomes only [level]
        // and going back stays on that scene.
        levelStack.Clear();

        levelStack.Add(level);

        LoadingScenLogic.levelName = level;
        Application.LoadLevel("loading");
    }

    public void backLastLevel()
    {
        // From [Equip, Map, Shop], Shop is popped and Map is loaded, leaving [Equip, Map].
        if (levelStack.Count >= 2)
        {

            string targetLevel = levelStack[levelStack.Count - 2];
            string currLevel = levelStack[levelStack.Count - 1];
            levelStack.RemoveAt(levelStack.Count - 1);

            AsyncOperation sync = Application.LoadLevelAsync(targetLevel);
            sync.allowSceneActivation = true;
        }
        else
        {
            // Here the stack holds one entry, so that scene stays and is loaded again.
            string targetLevel = levelStack[0];
            if (levelStack.Count > 1)
            {
                levelStack.RemoveRange(1, levelStack.Count - 1);
            }
            AsyncOperation sync = Application.LoadLevelAsync(targetLevel);
            sync.allowSceneActivation = true;
        }
    }
}
