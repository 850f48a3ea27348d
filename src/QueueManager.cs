/*
 * Moves an agent through a queue of InteractiveObjects one at a time. ProcessQueue pulls the front
 * object, sends the agent to its Target, waits for arrival and then runs the object's ProcessOrder
 * coroutine. A right click cancels this by clearing pointers and the queue, then restarting the
 * loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QueueManager : LocalSingletonBehaviour<QueueManager>
{
  public AgentController agentController;
  private InteractiveObject currentObject;
  private List<InteractiveObject> orderQueue = new List<InteractiveObject>();
  private bool processing;

  private void Start()
  {
    if (!GlobalSingletonBehaviour<TransitionManager>.I.CurrentSceneIsGame())
      return;
    this.StartCoroutine(this.ProcessQueue());
  }

  private void Update()
  {
    if (!GlobalSingletonBehaviour<TransitionManager>.I.CurrentSceneIsGame() || !Input.GetMouseButtonDown(1) || !(this.currentObject != null))
      return;
    this.agentController.Target = null;
    this.currentObject.CleanAllPointers();
    foreach (InteractiveObject order in this.orderQueue)
      order.CleanAllPointers();
    this.orderQueue.Clear();
    this.StopAllCoroutines();
    this.StartCoroutine(this.ProcessQueue());
  }

  public Vector3 GetAgentPos() => this.agentController.transform.position;

  public void AddTargetToQueue(InteractiveObject sender) => this.orderQueue.Add(sender);

  public void RemoveTargetsFromQueue(InteractiveObject sender) => this.orderQueue.RemoveAll(x => x == sender);

  /// <summary>
  /// Right after ProcessQueue dequeues an object, processing is true, so the first call only clears
  /// the flag. Later calls remove the front queued entry and throw on an empty queue.
  /// </summary>
  public void NextOrder()
  {
    if (this.processing)
      this.processing = false;
    else
      this.orderQueue.RemoveAt(0);
  }

  private IEnumerator ProcessQueue()
  {
    while (true)
    {
      if (this.orderQueue.Count > 0)
      {
        this.currentObject = this.orderQueue[0];
        this.orderQueue.RemoveAt(0);
        this.agentController.Target = this.currentObject.Target;
        this.processing = true;
        yield return this.WaitForArrival();
      }
      yield return null;
    }
  }

  private IEnumerator WaitForArrival()
  {
    // Arrival ignores height: a target at (100, 5, 0) and an agent at (30, 0, 0) are 70 apart in
    // XZ, which is not over 70, so the agent counts as arrived.
    while (Vector3.Distance(this.GetCorrectPosition(this.currentObject.Target.position), this.GetCorrectPosition(this.GetAgentPos())) > 70.0)
      yield return null;
    this.agentController.Target = null;
    yield return this.currentObject.StartCoroutine(this.currentObject.ProcessOrder());
  }

  public Vector3 GetCorrectPosition(Vector3 input) => new Vector3(input.x, 0.0f, input.z);
}
