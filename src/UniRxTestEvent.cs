/// <summary>
/// Empty event type whose name keys the startup steps' subscriber list.
/// </summary>
public class UniRxTestEvent : CustomEventQueue.EventParam
{
    public UniRxTestEvent()
    {
    }
}
