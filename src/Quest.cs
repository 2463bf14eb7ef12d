using UnityEngine;

/// <summary>
/// Abstract class for class adventure quest
/// </summary>
public abstract class Quest
{
    #region Enum
    /// <summary>
    /// All the possiblE types of quest requirements
    /// </summary>
    public enum RequirementTypes { TALK, KILL, COLLECT, TIMER, COMPLETED, FAILED }

    public RequirementTypes requirementStart;
    public RequirementTypes requirementType;
    #endregion

    #region Variables
    protected int _ID;
    protected int _NPC;
    protected string _requirementName;
    protected int _reqID;
    protected int _completionMax;
    protected int _completionAmount;
    protected GameObject _trackerObject;
    #endregion

    #region Functions
    /// <summary>
    /// Set the tracker object of the quest
    /// </summary>
    /// <param name="obj">The game object of the quest tracker</param>
    public virtual void SetTracker(GameObject obj)
    {
        _trackerObject = obj;
    }

    /// <summary>
    /// Gets the tracker object of the quest
    /// </summary>
    /// <returns>returns the object of the tracker</returns>
    public virtual GameObject GetTracker()
    {
        return _trackerObject;
    }

    /// <summary>
    /// Set the quest requirement of current completion amount and updates if completed
    /// </summary>
    /// <param name="amount">The current progress of the quest</param>
    public virtual void SetRequirement(int amount)
    {
        _completionAmount = amount;
        CheckRequirement(_completionAmount);
    }

    /// <summary>
    /// Increase the completion amount
    /// </summary>
    /// <param name="amount">The amount to increase the completion by</param>
    public virtual void IncreaseRequirement(int amount)
    {
        _completionAmount += amount;
        CheckRequirement(_completionAmount);
    }

    /// <summary>
    /// Checks the quest progress
    /// </summary>
    /// <param name="current">The current progress for the quest</param>
    public virtual void CheckRequirement(int current)
    {
        // Progress at or past the maximum completes the quest; with a maximum of 0 any amount
        // completes it at once.
        if (_completionAmount >= _completionMax)
        {
            requirementType = RequirementTypes.COMPLETED;
        }
        else if (requirementType != requirementStart)
        {
            requirementType = requirementStart;
            // This recursion ends because requirementType now equals requirementStart, so the
            // second check stops at either branch.
            SetRequirement(current);
        }
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets the quest ID
    /// </summary>
    public int ID
    {
        get { return _ID; }
    }

    /// <summary>
    /// Gets the quest's NPC that for completion of quest
    /// </summary>
    public int NPC
    {
        get { return _NPC; }
    }

    /// <summary>
    /// Gets the requirement ID of the quest
    /// </summary>
    public int GetRequirementID
    {
        get { return _reqID; }
    }

    /// <summary>
    /// Gets the current quest progress
    /// </summary>
    public int GetCurrentCompletion
    {
        get { return _completionAmount; }
    }

    /// <summary>
    /// Gets the maximum points of the quest
    /// </summary>
    public int GetMaxCompletion
    {
        get { return _completionMax; }
    }

    /// <summary>
    /// Sets the name of the quest's requirement menu
    /// </summary>
    public string RequirementName
    {
        get { return _requirementName; }
        set { _requirementName = value; }
    }
    #endregion
}
