/*
 * When enabled, picks the entry-point child that UIScrollMoveToTarget should center on and
 * requests a jump to it. With an active scene, the pick is the child whose address matches. With
 * no active scene, it is the child whose local id equals the saved progress setting. The first
 * child is the fallback whenever no target is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScrollTargetFromActiveScene : AutoSystemData<UIScrollTargetFromActiveScene>
{
  public class Sys : UpdateSystem
  {
    /// <summary>
    /// This static list is refilled by GetComponentsInChildren for each object, including inactive
    /// children.
    /// </summary>
    static List<EntryPointAddressComponent> entryPointAddresses = new();

    public override void OnUpdate()
    {
      ForEach<UIScrollTargetFromActiveScene, UIScrollMoveToTarget, EnableDisableCheck>((obj, scrollTarget,
        enableDisableCheck) =>
      {
        if (!enableDisableCheck.wasEnabled)
        {
          return;
        }

        var sceneManager = FirstInstance<GameSceneManager>.Object;

        var activeSceneEntryPointAddress = GameSceneManagerUtils.GetActiveSceneEntryPointAddress(sceneManager);

        obj.GetComponentsInChildren(true, entryPointAddresses);

        if (activeSceneEntryPointAddress == EntryPointAddress.NoAddress)
        {
          var progressLocalId = GameSettingsUtils.GetInt(FirstInstance<GameSettings>.Object.progress);

          // Progress equal to the last child's local id leaves the current target as it is; only a
          // null target then falls back to the first child.
          if (progressLocalId != entryPointAddresses[^1].address.localId)
          {
            for (var i = 0; i < entryPointAddresses.Count; i++)
            {
              if (entryPointAddresses[i].address.localId == progressLocalId)
              {
                scrollTarget.targetObject = entryPointAddresses[i].gameObject;
                break;
              }
            }
          }
        }
        else
        {
          for (var i = 0; i < entryPointAddresses.Count; i++)
          {
            if (entryPointAddresses[i].address == activeSceneEntryPointAddress)
            {
              scrollTarget.targetObject = entryPointAddresses[i].gameObject;
              break;
            }
          }
        }

        if (scrollTarget.targetObject == null)
        {
          scrollTarget.targetObject = entryPointAddresses[0].gameObject;
        }
        // requireReset makes UIScrollMoveToTarget jump to the new target instead of springing.
        scrollTarget.requireReset = true;
      });
    }
  }
}
