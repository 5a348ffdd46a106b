/*
 * Runs the first-time tutorial as a state machine driven by game events. TutorialEngine holds the
 * current Step and its TutorialState; NotifyTutorial passes each event to that state, which may
 * call setStep to advance, and setStep gets the new state from TutorialStateFactory and tells
 * every step listener. Start restores the step saved in the DB. Only some states save progress, so
 * a restart resumes from INITIAL, TUT1_COMPLETE, TUT4_COMPLETE or TUT7_COMPLETE.
 */
using System;
using System.Collections.Generic;
using com.brataren.analytics;

internal static class TutorialStateFactory
{
    /// <summary>
    /// Builds a fresh state object for a step and hands it stepFunction, the engine's setStep,
    /// which is how a state moves the tutorial on.
    /// </summary>
    public static TutorialState GetStateForStep(Action<Step> stepFunction, Step step)
    {
        TutorialState state = null;

        switch (step)
        {
            case Step.INITIAL:
                state = new Tut1Initial();
                break;
            case Step.TUT1_PLACE_PIECE_MESSAGE:
                state = new Tut1PlacePieceMessage();
                break;
            case Step.TUT1_HOLDING_PIECE:
                state = new Tut1HoldingPiece();
                break;
            case Step.TUT1_COMPLETE:
                state = new Tut1Complete();
                break;
            case Step.TUT4_LEVELLOADED:
                state = new Tut4LevelLoaded();
                break;
            case Step.TUT4_COMPLETE:
                state = new Tut4Complete();
                break;
            case Step.TUT7_LEVELLOADED:
                state = new Tut7LevelLoaded();
                break;
            case Step.TUT7_COMPLETE:
                // The last step maps to DisabledState, which ignores every event, so the tutorial
                // stops reacting once TUT7_COMPLETE is reached.
                state = new DisabledState();
                break;
            default:
                // Any step without a case, INVALID included, is logged and also gets DisabledState
                // instead of being left without a state.
                UnityEngine.Debug.LogError("Invalid state in tutorial engine: " + step);
                state = new DisabledState();
                break;
        }

        if (state != null)
        {
            state.Initialize(stepFunction);
        }

        return state;
    }
}

internal class TutorialEngine : Provider, Tutorial
{
    public const string TUTORIAL_STEP_KEY = "tutorial_step";

    /// <summary>
    /// Step listeners; AddStepListener refuses duplicates, compared by delegate equality.
    /// </summary>
    private List<Action<Step>> callbacks = new List<Action<Step>>();
    private Step currentStep;
    private TutorialState currentState;
    
    public TutorialEngine()
    {
        
    }

    public void Start()
    {
        loadStep();
    }

    public void NotifyTutorial(TutorialEvent anEvent)
    {
        // Events that arrive before Start has set a state are dropped.
        if(currentState != null)
        {
            currentState.OnEvent(anEvent);
        }
    }

    public void AddStepListener(Action<Step> callback)
    {
        if(!callbacks.Contains(callback))
        {
            callbacks.Add(callback);
            // A new listener is called at once with the current step, so it does not wait for the
            // next change.
            callback(currentStep);
        }
    }

    public void RemoveStepListener(Action<Step> callback)
    {
        if(callbacks.Contains(callback))
        {
            callbacks.Remove(callback);
        }
    }
    
    public void Destroy()
    {
        
    }
    
    private void setStep(Step step)
    {
        setStep(step, true);
    }

    /// <summary>
    /// sendEvent is false only when loadStep restores a saved step, so a reload does not report
    /// that step again. The Upsight label is the lowercased enum name, e.g. TUT1_COMPLETE becomes
    /// tut1_complete.
    /// </summary>
    private void setStep(Step step, bool sendEvent)
    {
        if (sendEvent)
        {
            Locator.GetAnalytics().TrackTutorialStep(step);
            Locator.GetUpsight().TrackEvent("player", "tutorial", string.Empty, step.ToString().ToLower(), string.Empty);
        }

        currentStep  = step;
        // When a state's OnEvent calls setStep, the new state replaces it here while that OnEvent
        // is still running, and listeners are notified before it returns.
        currentState = TutorialStateFactory.GetStateForStep(setStep, currentStep);
        notifyCallbacks();
    }
    
    private void notifyCallbacks()
    { 
        List<Action<Step>> callbackCopy = new List<Action<Step>>();
        callbackCopy.AddRange(callbacks); //prevents callbacks from altering the iterated list during the foreach loop below
        // A listener removed during this pass is still called in it; one added during it gets its
        // call from AddStepListener instead.
        foreach(Action<Step> callback in callbackCopy)
        {
            callback(currentStep);
        }
    }

    private void loadStep()
    {
        // With nothing stored, the default is the name of INITIAL, so a new player starts at the
        // beginning.
        string   stepString = Locator.GetDB().GetString(TUTORIAL_STEP_KEY, Step.INITIAL.ToString());
        Step step = parseStepString(stepString);
        if(step == Step.INVALID)
        {
            step = Step.INITIAL;
        }
        
        setStep(step, false);
    }
    
    private static Step parseStepString(string stepString)
    {
        Step[] enums = (Step[]) Enum.GetValues(typeof(Step));
        foreach(Step step in enums)
        {
            // Matching is by exact, case-sensitive enum name; a stored string that matches no Step
            // gives INVALID, which loadStep turns into INITIAL.
            if(step.ToString().Equals(stepString))
            {
                return step;
            }
        }
        
        return Step.INVALID;
    }
}

internal class DisabledState : TutorialState
{
    public DisabledState()
    {
    }

    public void Initialize(Action<Step> stepFunction)
    {
    }

    public void OnEvent(TutorialEvent anEvent)
    {
    }
}

internal class Tut1Initial : TutorialState
{
    private Action<Step> stepFunction;

    public Tut1Initial()
    {
    }

    public void Initialize(Action<Step> stepFunction)
    {
        this.stepFunction = stepFunction;
    }

    public void OnEvent(TutorialEvent anEvent)
    {
        switch (anEvent)
        {
            case TutorialEvent.LEVEL1_LOADED:
                // Advances once level 1 has loaded; every other event is ignored in this step.
                stepFunction(Step.TUT1_PLACE_PIECE_MESSAGE);
                break;
        }
    }
}

internal class Tut1PlacePieceMessage : TutorialState
{
    private Action<Step> stepFunction;

    public Tut1PlacePieceMessage()
    {
    }

    public void Initialize(Action<Step> stepFunction)
    {
        this.stepFunction = stepFunction;
    }

    public void OnEvent(TutorialEvent anEvent)
    {
        switch (anEvent)
        {
            case TutorialEvent.PIECE_HOLD:
                stepFunction(Step.TUT1_HOLDING_PIECE);
                break;
        }
    }
}

internal class Tut1HoldingPiece : TutorialState
{
    private Action<Step> stepFunction;

    public Tut1HoldingPiece()
    {
    }

    public void Initialize(Action<Step> stepFunction)
    {
        this.stepFunction = stepFunction;
    }

    public void OnEvent(TutorialEvent anEvent)
    {
        switch (anEvent)
        {
            case TutorialEvent.PIECE_PLACE:
                stepFunction(Step.TUT1_COMPLETE);
                // This is set after stepFunction returns, so the TUT1_COMPLETE state and all
                // listeners have already run when the value changes.
                SocialMap.Map.lastProgressLevel = 1;
                break;
            case TutorialEvent.PIECE_CANCEL:
                // Cancelling the held piece goes back one step to TUT1_PLACE_PIECE_MESSAGE.
                stepFunction(Step.TUT1_PLACE_PIECE_MESSAGE);
                break;
        }
    }
}

internal class Tut1Complete : TutorialState
{
    private Action<Step> stepFunction;

    public Tut1Complete()
    {
    }

    public void Initialize(Action<Step> stepFunction)
    {
        this.stepFunction = stepFunction;
        // TUT1_COMPLETE is saved as soon as this state is created, also when it is restored at
        // startup; the earlier Tut1 steps are never saved, so quitting before this point restarts
        // at INITIAL.
        Locator.GetDB().SetString(TutorialEngine.TUTORIAL_STEP_KEY, Step.TUT1_COMPLETE.ToString(), false);
    }

    public void OnEvent(TutorialEvent anEvent)
    {
        switch (anEvent)
        {
            case TutorialEvent.LEVEL4_LOADED:
                stepFunction(Step.TUT4_LEVELLOADED);
                break;
        }
    }
}

internal class Tut4LevelLoaded : TutorialState
{
    private Action<Step> stepFunction;

    public Tut4LevelLoaded()
    {
    }

    public void Initialize(Action<Step> stepFunction)
    {
        this.stepFunction = stepFunction;
    }

    public void OnEvent(TutorialEvent anEvent)
    {
        switch (anEvent)
        {
            case TutorialEvent.MESSAGE_READ:
                // Tut4Complete does not save itself, so this write is what lets a restart resume
                // after tutorial 4; it runs before stepFunction, so the step is already saved when
                // the new state and listeners run.
                Locator.GetDB().SetString(TutorialEngine.TUTORIAL_STEP_KEY, Step.TUT4_COMPLETE.ToString(), true);
                stepFunction(Step.TUT4_COMPLETE);
                break;
        }
    }
}

internal class Tut4Complete : TutorialState
{
    private Action<Step> stepFunction;

    public Tut4Complete()
    {
    }

    public void Initialize(Action<Step> stepFunction)
    {
        this.stepFunction = stepFunction;
    }

    public void OnEvent(TutorialEvent anEvent)
    {
        switch (anEvent)
        {
            case TutorialEvent.LEVEL7_LOADED:
                stepFunction(Step.TUT7_LEVELLOADED);
                break;
        }
    }
}

internal class Tut7LevelLoaded : TutorialState
{
    private Action<Step> stepFunction;

    public Tut7LevelLoaded()
    {
    }

    public void Initialize(Action<Step> stepFunction)
    {
        this.stepFunction = stepFunction;
    }

    public void OnEvent(TutorialEvent anEvent)
    {
        switch (anEvent)
        {
            case TutorialEvent.MESSAGE_READ:
                // As with tutorial 4, progress is saved on MESSAGE_READ; a restart with
                // TUT7_COMPLETE stored loads DisabledState.
                Locator.GetDB().SetString(TutorialEngine.TUTORIAL_STEP_KEY, Step.TUT7_COMPLETE.ToString(), true);
                stepFunction(Step.TUT7_COMPLETE);
                break;
        }
    }
}
