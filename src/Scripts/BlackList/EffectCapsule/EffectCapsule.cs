/*
 * Runs lists of command groups in sequence, advancing one OnUpdate call at a time: every
 * unfinished command in the current group is updated side by side, and the group is left only
 * after all of its commands report finished. Groups are filled through CommandAdd or
 * CommandGenerator_Add. Entering a group first fires and removes its TriggerEvent commands, then
 * begins the rest and gives any command without a positive play time the longest play time in that
 * group. currentCommandGroupIndex is the shared cursor: it is -1 before the first update and at or
 * past the group count once everything is done. Callers can watch each command update through
 * systemEventHandler, and can look up or destroy the objects the commands touch.
 */
using UnityEngine;
using System.Collections.Generic;
/// 
/// BlackList 이펙트 캡슐.
/// 
public class EffectCapsule
{
    /// 
    /// 이펙트 캡슐 시스템 이벤트.
    /// 
    public enum SystemEvent
    {
        /// 
        /// 커멘드 업데이트 전에...
        /// 
        OnCommandPreUpdate,
        /// 
        /// 커멘드 업데이트 후에...
        /// 
        OnCommandPostUpdate,
        /// 
        /// 연관된 오브젝트가 삭제되어 커맨드가 실행 불가능하므로 취소됨.
        /// 
        OnCommandCanceledBecauseOneOfRelatedObjectDestroyed,
    }

    /// 
    /// 시스템 이벤트 핸들러.
    /// 
    /// 
    /// OnCommandPostUpdate: [EffectCapsuleCommand].
    /// 
    public delegate void SystemEventHandler(EffectCapsule sender, EffectCapsule.SystemEvent eventType, params object[] valueArray);

    /// <summary>
    /// Initialize clears this, so subscribers must be added after calling it; on pre and post
    /// update events the command being updated arrives as valueArray[0].
    /// </summary>
    public SystemEventHandler systemEventHandler;

    /// <summary>
    /// The outer index is the order in which groups run; each inner list holds commands that run
    /// together.
    /// </summary>
    List<List<EffectCapsuleCommand>> commandGroupList = new List<List<EffectCapsuleCommand>>();

    /// <summary>
    /// -1 means nothing has started yet; CommandOnUpdate moves it to 0 on its first call.
    /// </summary>
    int currentCommandGroupIndex = -1;

    /// <summary>
    /// Latched true the first time CommandOnUpdate finds nothing left to run; only
    /// CommandInitialize clears it.
    /// </summary>
    bool allCommandFinished;
    
    /// <summary>
    /// Rebuilt on each CommandOnUpdate from the receivers of TriggerEvent commands still waiting in
    /// any group.
    /// </summary>
    List<MonoBehaviour> relatedMonobehaviourObjectList = new List<MonoBehaviour>();
  
    object[] _userData;

    /// <summary>
    /// Also resets the run position so the groups play again from the start on the next OnUpdate;
    /// TriggerEvent commands that already fired were removed and do not fire again.
    /// </summary>
    public void Initialize()
    {
        systemEventHandler = null;
        this.CommandInitialize();
    }

    public void OnUpdate()
    {
        this.CommandOnUpdate();
    }

    List<EffectCapsuleCommand> CommandAddGroup()
    {
        List<EffectCapsuleCommand> commandGroup = new List<EffectCapsuleCommand>();
        commandGroupList.Add(commandGroup);

        return commandGroup;
    }

    /// 
    /// 커맨드 추가.
    /// 
    /// 새로운 커맨드를 추가한다.
    /// 커맨드 그룹 식별자.
    public EffectCapsuleCommand CommandAdd(int commandGroupIdentifier)
    {
        List<EffectCapsuleCommand> commandGroup;

        // An identifier past the last group appends one new group at index Count, not at the
        // identifier: with two groups, CommandAdd(5) creates group 2.
        if (commandGroupIdentifier > commandGroupList.Count - 1)
        {
            commandGroup = CommandAddGroup();
        }
        else
        {
            commandGroup = CommandGroup(commandGroupIdentifier);
        }

        if (commandGroup == null)
        {
            commandGroup = CommandAddGroup();
        }

        // commandType starts as ControlEffect and no action is attached; an action must be
        // attached before the group begins, since OnBegin calls into it.
        EffectCapsuleCommand command = new EffectCapsuleCommand();
        command.owner = this; //커맨드의 주인을 지정한다.
        commandGroup.Add(command); //커맨드를 추가한다.

        return command;
    }
    
    /// <summary>
    /// Creates a command in the given group, attaches a new action of type T and returns that
    /// action; the action's owner is set here, so the action's own Initialize may use owner on the
    /// result.
    /// </summary>
    public T CommandGenerator_Add<T>(int commandGroupIdentifier) where T : EffectCapsuleAction, new()
    {
        EffectCapsuleCommand command = CommandAdd(commandGroupIdentifier);
        return command.AttachActionData<T>();
    }

    /// 
    /// 커맨드 진행 상태를 초기화한다.
    /// 
    public void CommandInitialize()
    {
        // The commands are not touched here; their timing is cleared when CommandPrepareNextGroup
        // calls OnBegin on each group.
        currentCommandGroupIndex = -1;
        allCommandFinished = false;
    }

    public int CommandGroupIndexCurrent()
    {
        return currentCommandGroupIndex;
    }

    /// 
    /// 실행중인 커맨드 그룹 인덱스를 수동으로 설정합니다.
    /// 
    public void CommandGroupIndexCurrent(int commandGroupIndexToSet)
    {
        // Clears the timing of every command in the target group and all later groups so they can
        // run again, leaving earlier groups as they are; the target group is entered without
        // CommandPrepareNextGroup, so its TriggerEvent commands do not fire and OnBegin is not
        // called for it.
        for (int i = commandGroupList.Count, ii = commandGroupIndexToSet; ii < i; ++ii)
        {
            List<EffectCapsuleCommand> commandGroup = CommandGroup(ii);

            for (int j = commandGroup.Count, jj = 0; jj < j; ++jj)
            {
                commandGroup[jj].Reset();
            }
        }

        currentCommandGroupIndex = commandGroupIndexToSet;
    }

    public int CommandGroupCount()
    {
        return commandGroupList.Count;
    }

    /// 
    /// 해당 커맨드 그룹의 커맨드 개수를 반환한다.
    /// 
    /// 커맨드 개수.
    /// 커맨드 그룹 인덱스.
    public int CommandCount(int commandGroupIndex)
    {
        return commandGroupList[commandGroupIndex].Count;
    }

    /// 
    /// 모든 커맨드가 완료되었으면 true를 반환한다. 커맨드가 하나도 없는 상태라도 true를 반환한다.
    /// 
    /// <c>true</c> if all command finished; otherwise, <c>false</c>.
    public bool AllCommandFinished()
    {
        // Before any update this is true only when there are no groups; with three groups, index
        // -1 gives false and index 3 gives true.
        if (currentCommandGroupIndex >= CommandGroupCount() || CommandGroupCount() <= 0)
        {
            return true;
        }

        return false;
    }

    /// 
    /// 참조하는 커맨드 그룹을 반환한다. (Null이 반환 될 수 있다.)
    /// 
    /// 커맨드 그룹 식별자.
    List<EffectCapsuleCommand> CommandGroup(int commandGroupIdentifier)
    {
        // Returns null for any identifier at or past the group count.
        if (commandGroupList.Count <= commandGroupIdentifier)
        {
            return null;
        }

        return commandGroupList[commandGroupIdentifier];
    }

    public void OnUpdatePause()
    {
        // Before the first update the index is -1, so pausing then reaches group 0; once all
        // groups are done there is nothing to pause.
        int loopCommandGroupIndex = currentCommandGroupIndex;

        if (loopCommandGroupIndex < 0)
            loopCommandGroupIndex = 0;

        if (loopCommandGroupIndex >= commandGroupList.Count)
            return;

        List<EffectCapsuleCommand> commandGroup = commandGroupList[loopCommandGroupIndex];

        for (int i = commandGroup.Count, ii = 0; ii < i; ++ii)
        {
            if (commandGroup[ii].finished == false)
            {
                commandGroup[ii].OnUpdatePause();
            }
        }
    }

    /// <summary>
    /// Mirrors OnUpdatePause, reaching the same group through the same -1 to 0 clamp.
    /// </summary>
    public void OnUpdateResume()
    {
        int loopCommandGroupIndex = currentCommandGroupIndex;

        if (loopCommandGroupIndex < 0)
            loopCommandGroupIndex = 0;

        if (loopCommandGroupIndex >= commandGroupList.Count)
            return;

        List<EffectCapsuleCommand> commandGroup = commandGroupList[loopCommandGroupIndex];

        for (int i = commandGroup.Count, ii = 0; ii < i; ++ii)
        {
            if (commandGroup[ii].finished == false)
            {
                commandGroup[ii].OnUpdateResume();
            }
        }
    }

    /// 
    /// 커맨드 처리를 업데이트한다.
    /// 
    void CommandOnUpdate()
    {
        // There is nothing to do when there are no groups or the cursor has passed the last one.
        if (AllCommandFinished())
        {
            if (allCommandFinished == false)
            {
                allCommandFinished = true;
            }

            return;
        }

        // On the first call this enters group 0, firing its TriggerEvent commands and beginning
        // the rest; the AllCommandFinished check above guarantees that at least one group exists.
        if (currentCommandGroupIndex < 0)
        {
            CommandPrepareNextGroup();
        }

        // Refreshed before updating, so CommandRelatedMonobehaviourObjectExists sees the receivers
        // of TriggerEvent commands that are still pending.
        CommandRelatedMonobehaviourObjectUpdate();

        List<EffectCapsuleCommand> commandGroup = commandGroupList[currentCommandGroupIndex];
        // A group left empty after its TriggerEvent commands were removed counts as finished at
        // once, because 0 >= 0 moves on to the next group within the same call.
        int loopCommandFinishedCount = 0;

        // Finished commands are only counted, not updated; a command that finishes during this
        // pass is counted on the next call, so a one-command group that finishes on update N
        // advances on update N+1.
        for (int loopCommand = 0, loopCommandCount = commandGroup.Count; loopCommand < loopCommandCount; ++loopCommand)
        {
            //커멘드의 처리가 완료된 경우...
            if (commandGroup[loopCommand].finished == true)
            {
                //로컬 변수 loopCommandFinishedCount 값을 증가시켜준다.
                ++loopCommandFinishedCount;
                continue;
            }

            // The pre and post events fire for each unfinished command on every update, including
            // the update where it becomes finished.
            if (systemEventHandler != null)
            {
                systemEventHandler(this, EffectCapsule.SystemEvent.OnCommandPreUpdate, commandGroup[loopCommand]);
            }

            commandGroup[loopCommand].OnUpdate(); //커멘드를 업데이트한다.

            if (systemEventHandler != null)
            {
                systemEventHandler(this, EffectCapsule.SystemEvent.OnCommandPostUpdate, commandGroup[loopCommand]);
            }
        }

        //모든 커멘드가 완료 된 경우...
        if (loopCommandFinishedCount >= commandGroup.Count)
        {
            // 다음 커멘드 그룹을 준비한다.
            CommandPrepareNextGroup();
        }
    }

    /// 
    /// 다음 커멘드 그룹을 수행하기 위해 준비합니다.
    /// 
    void CommandPrepareNextGroup()
    {
        // Skipped on the first entry, when the index is -1; otherwise OnEnd runs on every command
        // of the group being left, including commands that finished earlier.
        if (currentCommandGroupIndex >= 0)
        {
            List<EffectCapsuleCommand> commandGroup = CommandGroup(currentCommandGroupIndex);

            for (int loopCommand = 0, loopCommandCount = commandGroup.Count; loopCommand < loopCommandCount; ++loopCommand)
            {
                commandGroup[loopCommand].OnEnd();
            }
        }

        // The cursor can move one past the last group, which AllCommandFinished then reports as
        // done.
        currentCommandGroupIndex++;

        if (currentCommandGroupIndex <= commandGroupList.Count - 1)
        {
            // Runs first so that TriggerEvent commands are fired and removed before play times are
            // measured and OnBegin is called; the group may be empty afterwards.
            CommandTriggerEvent(currentCommandGroupIndex);

            if (CommandGroup(currentCommandGroupIndex).Count > 0)
            {
                List<EffectCapsuleCommand> commandGroup = CommandGroup(currentCommandGroupIndex);
                // Example: play times of 2, 0 and 0.5 give a maximum of 2, so the 0 command also
                // runs for 2; if all are 0 the maximum stays 0 and PlayRate reports 1.
                float maxTotalPlayTime = 0;

                for (int loopCommand = 0, loopCommandCount = commandGroup.Count; loopCommand < loopCommandCount; ++loopCommand)
                {
                    if (maxTotalPlayTime < commandGroup[loopCommand].totalPlayTime)
                    {
                        maxTotalPlayTime = commandGroup[loopCommand].totalPlayTime;
                    }
                }

                for (int loopCommand = 0, loopCommandCount = commandGroup.Count; loopCommand < loopCommandCount; ++loopCommand)
                {
                    // OnBegin runs before the play time is filled in; it resets the command's
                    // progress and calls the action's OnBegin.
                    commandGroup[loopCommand].OnBegin();

                    if (commandGroup[loopCommand].totalPlayTime <= 0)
                    {
                        commandGroup[loopCommand].totalPlayTime = maxTotalPlayTime;
                    }
                }
            }
        }
    }

    /// 
    /// 주어진 그룹의 TriggerEvent 커맨드가 존재하는 경우 이벤트를 발생시킨 후 커맨드를 삭제한다.
    /// 
    /// 커맨드 그룹 식별자.
    void CommandTriggerEvent(int commandGroupIdentifier)
    {
        List<EffectCapsuleCommand> commandGroup = CommandGroup(commandGroupIdentifier);

        // Uses the live Count because items are removed inside the loop.
        for (int j = 0; j < commandGroup.Count; ++j)
        {
            EffectCapsuleCommand loopCommand = commandGroup[j];

            if (loopCommand.commandType == EffectCapsuleCommand.CommandType.TriggerEvent)
            {
                //이벤트를 발생한다.
                commandGroup[j].eventData.EventReceiver_Send(this);
                //실행한 TriggerEvent 커맨드를 목록에서 제외시킨다. (1회용)
                commandGroup.Remove(loopCommand);
                // Removal shifts later commands down by one, so the index steps back to visit the
                // command now at j; with [trigger, A], A is reached at j = 0 on the next pass.
                --j;
            }
        }
    }

    void CommandRelatedMonobehaviourObjectUpdate()
    {
        // Cleared and refilled on every call, so receivers of TriggerEvent commands that already
        // fired and were removed drop out.
        relatedMonobehaviourObjectList.Clear();

        for (int i = 0, ii = commandGroupList.Count; i < ii; ++i)
        {
            List<EffectCapsuleCommand> commandGroup = commandGroupList[i];

            for (int j = 0, jj = commandGroup.Count; j < jj; ++j)
            {
                if (commandGroup[j].commandType == EffectCapsuleCommand.CommandType.TriggerEvent)
                {
                    relatedMonobehaviourObjectList.AddIfDoesNotContain(commandGroup[j].eventData.receiverUserData.user);
                }
            }
        }
    }

    public bool CommandRelatedMonobehaviourObjectExists(MonoBehaviour findingObject)
    {
        // The cached list reflects the last CommandOnUpdate; the scan below checks each command's
        // related transforms against the object's transform.
        if (relatedMonobehaviourObjectList.Contains(findingObject))
        {
            return true;
        }

        for (int i = 0, ii = commandGroupList.Count; i < ii; ++i)
        {
            List<EffectCapsuleCommand> commandGroup = commandGroupList[i];

            for (int j = 0, jj = commandGroup.Count; j < jj; ++j)
            {
                // ReleatedTransformList reads the command's action, so every command needs an
                // attached action here.
                if (commandGroup[j].ReleatedTransformList().Contains(findingObject.transform))
                {
                    return true;
                }
            }
        }

        return false;
    }

    public List<GameObject> CommandRelatedObjectListWithTag(string objectTag)
    {
        // Stays null when nothing matches, so callers get null instead of an empty list.
        List<GameObject> findedGameObjectList = null;

        for (int i = 0, ii = commandGroupList.Count; i < ii; ++i)
        {
            List<EffectCapsuleCommand> commandGroup = commandGroupList[i];

            for (int j = 0, jj = commandGroup.Count; j < jj; ++j)
            {
                List<Transform> transformList = commandGroup[j].ReleatedTransformList();

                for (int k = 0, kk = transformList.Count; k < kk; ++k)
                {
                    // Tags must match exactly; a GameObject shared by several commands is listed
                    // once.
                    if (transformList[k].gameObject.tag.Equals(objectTag) == true)
                    {
                        if (findedGameObjectList == null)
                            findedGameObjectList = new List<GameObject>();
                        if (findedGameObjectList.Contains(transformList[k].gameObject) == false)
                            findedGameObjectList.Add(transformList[k].gameObject);
                    }
                }
            }
        }

        return findedGameObjectList;
    }

    /// 
    /// 주어진 태그에 해당하는 오브젝트를 찾아 삭제한다. (삭제는 Delay된다.)
    /// 
    /// 오브젝트 태그.
    public void CommandRelatedGameObjectRemove(string tag)
    {
        List<GameObject> findedGameObjectList = CommandRelatedObjectListWithTag(tag);

        if (findedGameObjectList != null)
        {
            for (int i = 0, ii = findedGameObjectList.Count; i < ii; ++i)
            {
                // Unity delays the actual destruction until the end of the current frame; the
                // transforms stay in the commands' related lists.
                GameObject.Destroy(findedGameObjectList[i]);
            }
        }
    }

    public object[] UserData()
    {
        return this._userData;
    }

    /// <summary>
    /// Calling UserData() with no arguments binds to the getter overload above, not to this one
    /// with an empty array.
    /// </summary>
    public void UserData(params object[] valueArray)
    {
        this._userData = valueArray;
    }
}
