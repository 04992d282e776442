/*
 * Drives a wave action through the ActionState cycle. In Requested, it launches a wave toward a
 * required target, from an optional source position and in an optional direction. In Running, it
 * waits until the wave object's data list empties and then returns to Idle. startCount and
 * finishCount go up once per launch and once per completion.
 */
using Unity.Mathematics;
using UnityEngine;

[RequireComponent(typeof(ActionState))]
public class Action_CreateWave : AutoSystemData<Action_CreateWave>
{
  public GameObject waveObject;

  public class Sys : SimpleSystem<Action_CreateWave>
  {
    protected override void OnUpdateInstance(Action_CreateWave obj)
    {
      var actionState = obj.GetComponent<ActionState>();
      var waveComponent = obj.waveObject.GetComponent<WaveComponent>();

      switch (actionState.state)
      {
        case ActionState.State.Requested:
          // Origin stays at the zero vector when the chosen object has no Position2D.
          var origin = Vector2.zero;

          var positionSource = obj.GetComponent<ActionPositionSource>();

          // With an ActionPositionSource, the position comes from its sourceObject; otherwise it
          // comes from the action's own object.
          var sourcePosition = (positionSource ? positionSource.sourceObject : obj.gameObject).GetComponent<Position2D>();
          if (sourcePosition)
          {
            origin = sourcePosition.position;
          }

          GameObject target = null;

          var targetComponent = obj.GetComponent<ActionTarget>();
          if (targetComponent)
          {
            target = targetComponent.targetObject;
          }

          // Direction stays at angle 0 when no Direction2D is attached.
          var direction = 0f;

          var directionComponent = obj.GetComponent<Direction2D>();
          if (directionComponent)
          {
            direction = mathutils.vectorToAngle(directionComponent.direction);
          }

          // Without a target the state stays Requested, so the launch is retried on every later
          // update.
          if (target)
          {
            WaveUtils.CreateWave(waveComponent, target, origin, direction);

            actionState.state = ActionState.State.Running;
            actionState.startCount++;
          }

          break;

        case ActionState.State.Running:
          // An empty actionWaveData list on the wave object counts as completion.
          if (waveComponent.actionWaveData.Count == 0)
          {
            actionState.finishCount++;

            actionState.state = ActionState.State.Idle;
          }

          break;

        default:
          break;
      }
    }
  }
}
