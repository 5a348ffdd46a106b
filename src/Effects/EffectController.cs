/*
 * Runs effect requests received on the EFFECTS_REQUEST topic, holding back a non-parallel request
 * while a non-parallel effect is still running. Each request is queued, and kickQueue starts
 * whatever it can. Each effect's completion callback removes it from the in-progress list and
 * calls kickQueue again. Controls and UI are disabled when effects start and re-enabled, with
 * EFFECTS_COMPLETE published, once the queue and in-progress list are both empty.
 */
using System.Collections.Generic;

namespace Effects
{
  class EffectController : MessageBus.Subscriber
  {
    private readonly Board board;
    private readonly MessageBus messageBus;

    private readonly List<Impl.Effect> inProgress = new List<Impl.Effect>();
    private readonly Queue<EffectRequest> requests = new Queue<EffectRequest>();

    private bool disabled;

    public EffectController(Board board, MessageBus messageBus)
    {
      this.board = board;
      this.messageBus = messageBus;
      this.messageBus.Subscribe(MessageBus.Topic.EFFECTS_REQUEST, this);
    }

    public void OnEvent(MessageBus.Event anEvent)
    {
      if (anEvent.topic == MessageBus.Topic.EFFECTS_REQUEST)
      {
        EffectRequest request = (EffectRequest)anEvent.data["request"];
        processRequest(request);
      }
    }

    public bool IsInProgress()
    {
      return inProgress.Count != 0;
    }

    private bool isAllParallel()
    {
      bool allParallel = true;
      foreach (Impl.Effect effect in inProgress)
      {
        allParallel = allParallel && effect.request.IsParallel;
      }
      return allParallel;
    }

    private void processRequest(EffectRequest req)
    {
      requests.Enqueue(req);
      kickQueue();
    }

    private void kickQueue()
    {
      bool didEffectStart = true;
      if (requests.Count > 0)
      {
        bool effectStart = inProgress.Count > 0;
        // The queue is copied and cleared first, so requests put back below wait for the next kick
        // instead of being retried in this pass.
        EffectRequest[] queue = requests.ToArray();
        requests.Clear();
        for (int i = 0; i < queue.Length; i++)
        {
          EffectRequest req = queue[i];
          // inProgress grows inside this loop. With nothing running, serial requests A then B
          // start A and put B back until A completes.
          if (inProgress.Count == 0 || IsAllInProgressParallel() || req.IsParallel)
          {
            effectStart ^= didEffectStart;
            Impl.Effect effect = EffectFactory.CreateEffect(this, req, (completedEffect) =>
            {
              inProgress.Remove(completedEffect);
              kickQueue();
            });
            effect.request = req;
            inProgress.Add(effect);
            effect.Run();
          } else {
            requests.Enqueue(req);
          }
        }
        if (effectStart)
        {
          EffectStart();
        }
      }
      else if (inProgress.Count == 0)
      {
        effectComplete();
      }
    }

    private bool IsAllInProgressParallel()
    {
      foreach( Impl.Effect effect in inProgress ){
        if( !effect.IsParallel ){
          return false;
        }
      }
      return true;
    }

    private void EffectStart()
    {
      // The flag makes the disable and the EFFECTS_INPROGRESS publish happen once, until
      // effectComplete clears it.
      if (!disabled)
      {
        disabled = true;
        board.DisableControls();
        UICom.NotifyUI(GameEvent.DISABLE_UI, null);
        messageBus.Publish(new MessageBus.Event(MessageBus.Topic.EFFECTS_INPROGRESS, this, null));
      }
    }

    private void effectComplete()
    {
      disabled = false;
      board.EnableControls();
      UICom.NotifyUI(GameEvent.ENABLE_UI, null);
      messageBus.Publish(new MessageBus.Event(MessageBus.Topic.EFFECTS_COMPLETE, this, null));
    }
  }
}
