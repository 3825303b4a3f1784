/*
 * Runs game states as a stack. Each state is a GameState subclass created by reflection from
 * StatesRoot plus the state name and cached per name. ChangeState replaces the top state, and
 * PushState covers it after calling OnOverlap. PopState and PopToState unwind with OnExit and call
 * OnResume on the new top. Update runs every stacked state from top to bottom each frame and stops
 * once one of them changes the stack. Awake allows a single instance and sets the static Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Reflection;

// a game state machine
public class StateManager : MonoBehaviour {
    public static StateManager Instance=null;
    private Stack<GameState> _currentStates;
    private Dictionary<string, GameState> _stateCache;
    private string _statesRoot;
    
    /// <summary>
    /// Name given to the last ChangeState or PushState. It is separate from CurrentStateName, which
    /// reads the state on top.
    /// </summary>
    public string currentStateName { get; private set;}
    void Awake() {
        if (Instance != null)
        {
            throw new Exception("Duplicated StateManager instance.");
        }
        Instance = this;
        Initialize();
    }
    
    public string StatesRoot
    {
        get { return _statesRoot; }
        // Stored with a trailing dot so CreateState can append the class name. For example,
        // "Game.States" plus "UpdateState" gives "Game.States.UpdateState".
        set { _statesRoot = value + "."; }
    }
	
    public string CurrentStateName
    {
        get
        {
            GameState state = CurrentState;
            if (state == null)
                 return string.Empty;

            return state.Name();
        }
    }

    public GameState CurrentState
    {
        get
        {
            GameState state = null;
            if (_currentStates.Count == 0)
                return state;

            state = _currentStates.Peek();

            return state;
        }
    }
	
    // Public methods
    public void Initialize() {

        _stateCache = new Dictionary<string, GameState>();
        _currentStates = new Stack<GameState>();
    }

    public void OnDestroy()
    {
        foreach (var state in _currentStates)
        {
            state.OnExit();
        }

        _currentStates.Clear();
        _stateCache.Clear();
    }
    
    /// <summary>
    /// Throws for a name already cached, including one cached on demand by GetState.
    /// </summary>
    public void CacheState(string name) {
        if (_stateCache.ContainsKey(name))
            throw new Exception("state:" + name + " repeat registed");

        GameState state = CreateState(name);
        _stateCache[name] = state;
    }
    
    /// <summary>
    /// Removing an entry leaves a state that is on the stack untouched.
    /// </summary>
    public void UncacheState(string name) {
        _stateCache.Remove(name);
    }
    
    public bool ContainState(string name)
    {
        foreach (var state in _currentStates)
		{
            if(state.IsState(name))
                return true;
        }

        return false;
    }

    public void ChangeState(string name) {

        GameState state = CurrentState;

        GameState newstate = GetState(name);
        if (state != null)
        {
            // Cached instances make the same name yield the same object, so changing to the state
            // already on top does nothing.
            if (state == newstate)
                return;

            state.OnExit();
            _currentStates.Pop();
        }
        _currentStates.Push(newstate);
        currentStateName = name;

        // If the new state's OnEnter throws, it is popped and the old state is entered again and
        // pushed back, so the stack ends as it began.
        try
        {
            newstate.OnEnter();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            _currentStates.Pop();

            if (state != null)
            {
                state.OnEnter();
                _currentStates.Push(state);
            }

            Debug.LogError("Change State Error." + name + " with: " + e.Message);
        }

        mChangeState = true;
    }
    
    public void PushState(string name) {
                GameState state = CurrentState;

        GameState newstate = GetState(name);
        if (state != null)
        {
            // Pushing the state already on top throws.
            if (state == newstate)
                throw new Exception("push a same state with top: " + name);

            state.OnOverlap();
        }

        _currentStates.Push(newstate);
        currentStateName = name;

        try
        {
            newstate.OnEnter();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            _currentStates.Pop();

            // On a failed enter the covered state gets OnResume rather than OnEnter, matching the
            // OnOverlap it received.
            if (state != null)
                state.OnResume();

            Debug.LogError("Change State Error."+name+" with: "+e.Message);
        }

        mChangeState = true;
    }

    int mPopAllStateCount = -1;
    public void PopState()
    {
        GameState state = CurrentState;
        if (state == null)
            throw new Exception("pop a empty stack");

        state.OnExit();
        _currentStates.Pop();

        state = CurrentState;
        if (state != null)
            state.OnResume();

        mChangeState = true;
    }
    
    /// <summary>
    /// Pops down to the named state and resumes it.
    /// </summary>
    public void PopToState(string name)
    {
        PopToState(name, true);
    }

    public void PopAllState()
    {
        // Runs at most once per frame, so a second call in the same frame returns at once. Unlike
        // the other stack changes it leaves mChangeState unset.
        if (mPopAllStateCount == Time.frameCount)
            return;

        mPopAllStateCount = Time.frameCount;

        while (_currentStates.Count > 0)
        {
            GameState state = _currentStates.Peek();
            state.OnExit();
            _currentStates.Pop();
        }
    }
    
    // update current state machine
    bool mChangeState = false;
    /// <summary>
    /// Iterates from top to bottom. Foreach over the stack would throw if a state changed it, hence
    /// the early return after ChangeState, PushState or PopState.
    /// </summary>
    public void Update() {

        // Reset before iterating, so only changes made by states during this Update end the loop.
        mChangeState = false;

        foreach (var state in _currentStates)
        {
            state.Update();

            if (mChangeState)
                return;
        }
    }
    
    // Private methods
    private GameState CreateState(String name) {

        string fullName = StatesRoot + name;

        Assembly allAssembly = Assembly.GetExecutingAssembly();    //获取当前执行的程序集
        // With ignoreCase true the type is found in this assembly regardless of case, and it needs
        // a public parameterless constructor. A missing type gives null and the exception below.
        GameState state = allAssembly.CreateInstance(fullName, true) as GameState;       //初始化对应类的实例
        if (state == null)
            throw new Exception("Unknown State Type: " + fullName);

        return state;
    }

    GameState GetState(string name)
    {
        if (_stateCache.ContainsKey(name))
            return _stateCache[name];

        GameState state = CreateState(name);
        _stateCache[name] = state;

        return state;
    }
    
    private void PopToState(string name, bool resume)
    {
        // Pops from the top until a state whose IsState matches name is on top, calling OnExit on
        // each popped state. If nothing matches, the whole stack is emptied. A match already on
        // top gets nothing; otherwise it gets OnResume when resume is true. For example, with A,
        // B, C and C on top, asking for A exits C and B and resumes A.
        int prestateCount = _currentStates.Count;
        // find the state which need to return to up and pop all state above it
        while (_currentStates.Count > 0)
        {
            GameState topState = _currentStates.Peek();
            if (topState.IsState(name))
            {
                if (prestateCount == _currentStates.Count)//没发生弹栈
                    break;

                if (resume)
                {
                    topState.OnResume();
                }
                return;
            }
            else
            {                
                topState.OnExit();
                _currentStates.Pop();
            }
        }
    }
}
